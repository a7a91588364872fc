using UnityEngine;

namespace VelbeZo.Gameplay
{
	/// <summary>
	/// A key pickup from Resources "Prefabs/Key". Touching it adds one key.
	/// </summary>
	public class Key : BaseObstacle
	{
		private const string PREFAB = "Prefabs/Key";

		bool _collected;

		public static GameObject Instanstiate(Transform parent)
		{
			return Instantiate(Resources.Load<GameObject>(PREFAB), parent);
		}

		public override HitType Hit(PlayerControl player)
		{
			if(!_collected)
			{
				_collected = true;
				Player.Instance.Keys++;
				gameObject.SafeDestroy();
			}
			return HitType.Miss;
		}
	}
}
