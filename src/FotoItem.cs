/*
 * Instantiates a photo prefab under a parent and fills its texture from the scene's Screenshoter.
 * ShowUI places it instantly at full size. ShowPreview plays a sound and grows it from zero scale
 * while it rotates. MoveTo then tweens an existing item to another transform's world position and
 * local rotation.
 */
using MeshTools;
using UnityEngine;
using Tween;

public class FotoItem : MonoBehaviour {

	public RectMesh			TextureItem;
	const float				MOVE_TIME = 1.0f;

	public static void ShowPreview(Transform parent, GameObject prefab) {
		SoundManager.Instance.PlaySfx("Sound/Sfx/ui_photo");
		GameObject instance = Instantiate(prefab, parent);
		Transform t = instance.transform;
		t.localPosition = new Vector3(0, 0, 50);
		t.localRotation = Quaternion.Euler(Vector3.zero);
		FotoItem item = t.GetComponent<FotoItem>();
		item.Init();
		// Starts at zero on X and Y so the ScaleTo tween below grows it to full size, while Z
		// stays 1.
		t.localScale = new Vector3(0.0f, 0.0f, 1f);
		t.RunTween(new Sequence(
			new Union(
				new EaseExponentialOut(new RotationTo(0, 0, 6, 1, RotationDirection.CW, Space.Self)),
				new EaseCurve("ShowFotoPreview", new ScaleTo(1.0f, 0.5f, Axes.XY))
			)
		));
	}

	public void MoveTo(Transform t) {
		// Stops running tweens first so an unfinished preview animation does not fight this move.
		transform.StopAllTweens();
		transform.RunTween(new EaseExponentialOut(new Union(
			new ScaleTo(1.0f, MOVE_TIME, Axes.XYZ),
			new RotationTo(t.localRotation.eulerAngles, MOVE_TIME, RotationDirection.CW, Space.Self, Axes.XYZ),
			new PositionTo(t.position.x, t.position.y, transform.position.z, MOVE_TIME, Space.World, Axes.XYZ)
		)));
	}

	public static void ShowUI(Transform parent, GameObject prefab) {
		GameObject instance = Instantiate(prefab, parent);
		Transform t = instance.transform;
		t.localPosition = Vector3.zero;
		t.localScale = Vector3.one;
		t.localRotation = Quaternion.Euler(Vector3.zero);
		FotoItem item = t.GetComponent<FotoItem>();
		item.Init();
	}

	void Init() {
		Screenshoter screenshot = FindObjectOfType<Screenshoter>();
		// Without a Screenshoter in the scene, the texture stays as set in the prefab.
		if (TextureItem != null && screenshot != null) {
			TextureItem.Texture = screenshot.Texture;
		}
	}
}
