/*
 * Applies the configured local scale once at Start; later changes to Value are not reapplied.
 */
using UnityEngine;

public class ScaleLocker : MonoBehaviour {

	public Vector3 Value = Vector3.one;
	void Start()
	{
		transform.localScale = Value;
	}

}
