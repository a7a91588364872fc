/*
 * Pulses the object's scale up to 1.06 and down to 0.95, about 0.8 seconds per cycle, and stops
 * all its tweens when the object is disabled.
 */
using Tween;
using UnityEngine;

namespace VelbeZo {
	public class LocationLimitStateUI : MonoBehaviour {
		public void Start () {
			transform.RunTween(
			new Repeat(
				new Sequence (
					new EaseSinOut(
						new ScaleTo (1.06f, 0.45f)
					),
					new EaseSinIn(
						new ScaleTo (0.95f, 0.35f)
					)
				), int.MaxValue
			)
		);
		}
		
		private void OnDisable() {
			transform.StopAllTweens();
		}
	}
}
