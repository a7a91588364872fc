/*
 * Shows the photo only when there is no new record; Share passes the first child's texture to the
 * native share dialog.
 */
using UnityEngine;

public class FotoRoot : MonoBehaviour 
{

	public GameObject		FotoItemPrefab;

	public void Init(bool isNewRecord) {
		if (!isNewRecord) {
			FotoItem.ShowUI(transform, FotoItemPrefab);
		}
	}

	public void Share() {
		Texture2D texture = transform.GetChild(0).GetComponent<FotoItem>().TextureItem.Texture;
		Hive.NativeDialogs.ShareDialog.Show(null, texture);
	}
}
