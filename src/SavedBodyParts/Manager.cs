/*
 * Keeps the most recently started Manager in a static field so AddSnapshot can store SnapshotTrm
 * in the player's snapshots; before any Start, AddSnapshot does nothing.
 */
using UnityEngine;
using VelbeZo;

namespace SavedBodyParts
{
	public class Manager : MonoBehaviour
	{
		public Transform SnapshotTrm;
		private static Manager _instance;

		private void Start()
		{
			_instance = this;		
			Player.Instance.Snapshots.Instanstiate(transform);
		}

		public static void AddSnapshot()
		{
			if (_instance != null)
			{
				Player.Instance.Snapshots.Add(_instance.SnapshotTrm);
			}
		}
	}
}
