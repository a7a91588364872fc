/*
 * JointTo attaches this component to a GameObject and hands it a saved RectTransform state. Start
 * later applies that state through RectTransformSave.Set, and a null save leaves the object as it
 * is.
 */
using UnityEngine;
using static SavedBodyParts.Snapshots;
using VelbeZo;
using UnityEngine.UI;

namespace SavedBodyParts
{
	[RequireComponent(typeof(RectTransform))]
	public class RectTrmInitializer : MonoBehaviour
	{
		Snapshot.BodySave.RectTransformSave _save;

		public static void JointTo(GameObject go, Snapshot.BodySave.RectTransformSave save)
		{
			go.AddComponent<RectTrmInitializer>()._save = save;
		}

		private void Start()
		{
			if (_save != null)
			{
				Snapshot.BodySave.RectTransformSave.Set(gameObject, _save);
			}
		}
	}
}
