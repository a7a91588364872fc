/*
 * Moves a selection marker onto a collection cell, optionally with a scale bounce and a sound, and
 * remembers which cell is selected. When the marker leaves a made-bug cell, that cell's delete
 * button is shown again, and the newly selected cell's button is hidden. Restore re-snaps the
 * marker to its cell one frame later.
 */
using System.Collections;
using MeshTools;
using UnityEngine;
using Tween;
using Hive;

namespace Collection {

	public class SelectedMark : MonoBehaviour {

		public BaseSpriteMesh		Icon;

		Cell						_target;

		public void Move(Cell target, Vector2 position, bool animate = true) {
			// Cancels a pending Restore coroutine so it cannot snap the marker back to the
			// previous target after this move.
			StopAllCoroutines();
			// Re-enables the delete button on the cell being left; the newly selected cell's
			// button is hidden at the end.
			UpdateCellDeleteButton(_target, true);
			_target = target;
			transform.localPosition = new Vector3(position.x, position.y, transform.localPosition.z);
			if (animate && Icon != null) {
				Icon.StopAllTweens();
				Icon.RunTween(new Sequence (
					new EaseExponentialOut(new ScaleTo(1.2f, 0.3f, Axes.XY)),
					new EaseElasticOut(new ScaleTo(1.0f, 0.4f, Axes.XY), 45.0f * Mathf.Deg2Rad))
				);
				SoundManager.Instance.PlaySfx("Sound/Sfx/ui_bug_select");
			}
			UpdateCellDeleteButton(target, false);
		}

		/// <summary>
		/// Only made bug cells have a delete button; other cells and null are ignored.
		/// </summary>
		void UpdateCellDeleteButton(Cell target, bool active) {
			var beetle = target as MadeBeetleCell;
			if (beetle != null) {
				beetle.DeleteButton.gameObject.SetActive(active);
			}
		}

		public void Restore() {
			if (_target == null) {
				Debug.LogError("RestorePosition");
				return;
			}
			StartCoroutine(RestoreInNextFrame());
		}

		IEnumerator RestoreInNextFrame() {
			// Reads the target position one frame later, so position changes made in the current
			// frame are included.
			yield return null;
			Vector3  targetPos = _target.transform.localPosition;
			transform.localPosition = new Vector3(targetPos.x, targetPos.y, transform.localPosition.z);
		}

		#region Properties
		public Cell Target {
			get { return _target; }
		}
		#endregion Properties
	}
}
