/*
 * Fills its transform with copies of the trap prefabs. After one frame it sets force mode on every
 * TrapControl in the hierarchy and enables the conveyor and the width fitter.
 */
using System.Collections;
using System.Collections.Generic;
using Hive;
using VelbeZo.Traps.Controls;
using UnityEngine;

public class PreviewTrapList : MonoBehaviourWrapper {
	public List<GameObject> Traps = new List<GameObject>();

	public PreviewConveyor Conveyor;
	public WidthFitter Fitter;

	private void Start() {
		StartCoroutine(Init());
	}

	private IEnumerator Init() {
		foreach (var trapPrefab in Traps) {
			Instantiate(trapPrefab, transform);
		}

		yield return null;

		SetFocreTrmInControls(transform);

		Conveyor.enabled = true;
		Fitter.enabled = true;
	}

	/// <summary>
	/// Walks the whole hierarchy depth-first, starting with this transform.
	/// </summary>
	private void SetFocreTrmInControls(Transform t) {
		var control = t.GetComponent<TrapControl>();
		if (control != null) {
			control.SetForceTrm(true);
		}
		for (var i = 0; i < t.childCount; i++) {
			SetFocreTrmInControls(t.GetChild(i));
		}
	}
}
