/*
 * Decides for each new trap whether a coin or a key appears at the trap's top center. In the
 * Default state one random roll sets both chances; in AlwaysGenerate a coin always appears.
 */
using UnityEngine;
using VelbeZo.Gameplay.Generator;

namespace VelbeZo.Gameplay.Generator
{
	public class CoinGenerator : MonoBehaviour
	{
		public enum State
		{
			Default,
			AlwaysGenerate,
        }

		public State ActiveState;

		const float COIN_DICE_KOEF = 0.5f;
		private static readonly float[] KEY_DICE_KOEF = new float[] { 0.07f, 0.15f, 0.2f, 0.25f };

		void Awake()
		{
			ActiveState = State.Default;
		}

		public void Next(RectTransform trapTrm)
		{
			bool spawn;
			bool spawnKey = false;

			switch (ActiveState)
			{
				case State.Default:
					{
						float rnd = (float)Help.Random.NextDouble();
						spawn = rnd <= COIN_DICE_KOEF;
                        // One roll serves both checks: at location 1 the key threshold is 0.15, so
                        // a roll of 0.1 passes both and the key wins below. Each key threshold is
                        // below 0.5, so a key roll is also a coin roll.
                        spawnKey = rnd <= KEY_DICE_KOEF[Player.Instance.PlayedLocation];
						break;
					}
				case State.AlwaysGenerate:
					{
                        spawn = true;
						break;
					}
                default:
                    spawn = false;
                    break;
			}
			
			if (spawn || spawnKey)
			{
				// A key takes priority over a coin; a coin gets PlayedLocation + 1.
				var pickup = spawnKey ? Key.Instanstiate(trapTrm) : Coin.Instanstiate(trapTrm, Player.Instance.PlayedLocation + 1);
				RectTransform pickupTrm = pickup.transform as RectTransform;
				pickupTrm.anchorMax = pickupTrm.anchorMin = new Vector2(0.5f, 1);
				pickupTrm.anchoredPosition = Vector3.zero;
			}
		}
    }
}
