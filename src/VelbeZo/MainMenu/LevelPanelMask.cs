/*
 * Covers a level panel with a mask that fades out to reveal the panel and fades back in to cover
 * it; the mask registers with PreviewMask on Start. _showed makes a repeated show or hide call do
 * nothing, and each call stops the previous fade before it starts its own.
 */
using Styles;
using Tween;
using UnityEngine;

namespace VelbeZo.MainMenu {
	[RequireComponent(typeof(MeshTools.BaseSpriteMesh))]
	public class LevelPanelMask : MonoBehaviour {
		public LevelPanel Panel;

		private bool _showed;
		private BaseTween _tween;
		private MeshTools.BaseSpriteMesh _spriteMesh;
		private const float DELAY_TIME = 0.3f;
		private const float TRANSITION_TIME = 0.8f;

		private void Start() {
			_spriteMesh = GetComponent<MeshTools.BaseSpriteMesh>();
			PreviewMask.Instance.Add(this);
		}

		public void ShowPreview( bool animate ) {
			if (_showed) {
				return;
			}

			_showed = true;

			_spriteMesh.StopTween(_tween);

			if (animate) {
				// After a 0.3 second delay the style switches to this panel's level, and then the
				// mask fades to transparent over 0.8 seconds. The instant path leaves the style
				// unchanged.
				_tween = new Tween.Sequence(
					new Delay(DELAY_TIME),
					new InvokeAction(
						() => {
							StyleLib.Instance.CurrentIndex = Panel.Level;
						}
					),
					new EaseExponentialIn(
						new OpacityTo(0f, TRANSITION_TIME)
					)
				);
			  
				_spriteMesh.RunTween(_tween);
			} else {
				_spriteMesh.Color = _spriteMesh.Color.SetOpacity(0f);
			}
		}

		public void HidePreview( bool animate ) {
			if (!_showed) {
				return;
			}

			_showed = false;

			_spriteMesh.StopTween(_tween);

			if (animate) {
				_tween = new Tween.Sequence(
					new Delay(DELAY_TIME),
					new EaseExponentialOut(
						new OpacityTo(1f, TRANSITION_TIME)
					)
				);

				_spriteMesh.RunTween(_tween);
			} else {
				_spriteMesh.Color = _spriteMesh.Color.SetOpacity(1f);
			}
		}
	}
}
