/*
 * Fades a dialog backdrop sprite between transparent and 0.7 alpha of its authored color, in
 * unscaled time so timeScale changes do not affect it.
 */
using Hive;
using MeshTools;
using Tween;
using UnityEngine;

public class SolidColorShade : DialogShade
{
	private const float TRANSITION_TIME = 0.4f;

	public BaseSpriteMesh	Shade;

	Color					_activeColor;
	Color					_hidedColor;
	BaseTween				_transition;

	void Awake() {
		_hidedColor = _activeColor = Shade.Color;
		_hidedColor.a = 0.0f;
		_activeColor.a = 0.7f;
		Shade.Color = _hidedColor;
	}

	public override bool Show() {
		// When the base refuses, nothing changes and false is passed on.
		if (!base.Show()) {
			return false;
		}
		// Stops a running fade so show and hide cannot overlap and fight over the color.
		if (_transition != null) {
			Shade.StopTween(_transition);
		}
		Shade.gameObject.SetActive(true);
		_transition = new EaseExponentialIn(new ColorTo(_activeColor, TRANSITION_TIME));
		Shade.RunTween(_transition, TimeMode.UNSCALED_TIME);
		return true;
	}

	public override bool Hide() {
		if (!base.Hide()) {
			return false;
		}
		if (_transition != null) {
			Shade.StopTween(_transition);
		}
		// Deactivates the shade object only after the fade-out has finished.
		_transition = new Sequence(
			new EaseExponentialIn(new ColorTo(_hidedColor, TRANSITION_TIME)),
			new InvokeAction(DeactivateShade)
		);
		Shade.RunTween(_transition, TimeMode.UNSCALED_TIME);
		return true;
	}

	void DeactivateShade() {
		Shade.gameObject.SetActive(false);
	}

}
