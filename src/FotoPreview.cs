/*
 * Spawns a photo preview here after a delay; FotoItem reads the first child, so it works only once
 * that child exists.
 */
using System.Collections;
using UnityEngine;

public class FotoPreview : MonoBehaviour
{

	public GameObject		FotoItemPrefab;

	public void Show(float delay) {
		StartCoroutine(Run(delay));
	}

	IEnumerator Run(float delay) {
		yield return new WaitForSeconds(delay);
		FotoItem.ShowPreview(transform, FotoItemPrefab);
	}

	public FotoItem FotoItem {
		get { return transform.GetChild(0).GetComponent<FotoItem>(); }
	}
}
