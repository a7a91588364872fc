using UnityEngine;

namespace VelbeZo.Gameplay
{
	/// <summary>
	/// A coin pickup from Resources "Prefabs/Coin". Touching it adds Value to the balance (twice
	/// that while double coins are active) and counts toward this run's coin achievements.
	/// </summary>
	public class Coin : BaseObstacle
	{
		private const string PREFAB = "Prefabs/Coin";

		public int Value = 1;

		bool _collected;

		static GameplayRoot _run;
		static int _runCoins;

		public static GameObject Instanstiate(Transform parent, int value)
		{
			var go = Instantiate(Resources.Load<GameObject>(PREFAB), parent);
			go.GetComponent<Coin>().Value = value;
			return go;
		}

		public override HitType Hit(PlayerControl player)
		{
			// The trigger reports every physics step until the destroy takes effect, so a coin
			// counts once.
			if(_collected)
			{
				return HitType.Miss;
			}
			_collected = true;

			var p = Player.Instance;
			var count = p.DoubleCoins.IsActive ? Value*2 : Value;
			p.Coins += count;

			// Each run has its own GameplayRoot, so a new one starts the run's count again.
			if(_run != GameplayRoot.Instance)
			{
				_run = GameplayRoot.Instance;
				_runCoins = 0;
			}
			_runCoins += count;
			Achievements.CollectSingleXCoins.Value = _runCoins;
			Achievements.UpdateCoinsByName(count);

			SoundManager.Instance.PlaySfx(Audio.Sfx.COLLECT_COIN);
			gameObject.SafeDestroy();
			return HitType.Miss;
		}
	}
}
