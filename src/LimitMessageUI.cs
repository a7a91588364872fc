/*
 * Mirrors a bool onto the object's active state, applying it once in Start and after that only
 * when the value changes.
 */
using UnityEngine;

public class LimitMessageUI : MonoBehaviour {
	private bool _active;

	public bool Active {
		get { return _active; }
		set {
			if (_active == value) return;

			_active = value;
			UpdateState();
		}
	}

	private void Start() {
		UpdateState();
	}

	private void UpdateState() {
		gameObject.SetActive(_active);
	}
}
