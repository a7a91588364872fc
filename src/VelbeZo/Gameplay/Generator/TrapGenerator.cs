/*
 * Builds the level as a column of trap children. Each Next call asks a weighted picker for
 * prefabs, instantiates them under this transform, gives each a level from TrapLevel, lets
 * CoinGenerator add a pickup, and keeps End as the last child. Start places four traps.
 */
using UnityEngine;
using VelbeZo.Gameplay.Generator;
using VelbeZo.Traps;

namespace VelbeZo.Gameplay.Generator
{
	[RequireComponent(typeof(CoinGenerator))]
	[RequireComponent(typeof(RectTransform))]
	public class TrapGenerator : MonoBehaviour
	{
		public RectTransform End;

		public bool EnabledInEditor = true;

        [Header("Level balance")]
        public float LevelMultiplier  = 0.5f;
        public LevelLimit[] LevelLimits;
        [System.Serializable]
        public class LevelLimit
        {
            public float Min;
            public float Max;
        }

        private TrapsPicker _picker;
        private CoinGenerator _coinGenerator;
        private int _trapIndex;

		private void Start()
		{
			Next(4);
		}

		private TrapsPicker Picker
		{
			get
			{
				if (_picker == null)
				{
					_picker = new WeightPicker();
				}

				return _picker;
			}
		}

		private CoinGenerator CoinGenerator
		{
			get
			{
				if (_coinGenerator == null)
				{
					_coinGenerator = GetComponent<CoinGenerator>();
				}

				return _coinGenerator;
			}
		}

		public void Next(int count)
		{
			GameObject[] prefabs = Picker.Get(count, out bool end);
			if( end )
			{
				// A picker reporting end disables this component, but the returned prefabs are
				// still placed.
				enabled = false;
			}
			if (prefabs != null)
			{
				foreach (var prefab in prefabs)
				{
					if (prefab == null)
					{
						continue;
					}

					var go = Instantiate(prefab, transform);
                    // TrapLevel is read before _trapIndex grows, so the first trap uses index 0
                    // and gets lim.Min.
                    go.GetComponent<Trap>().InitLevel(TrapLevel);

                    go.transform.SetAsLastSibling();
					CoinGenerator.Next(go.transform as RectTransform);
					_trapIndex++;
				}

				if (End != null)
				{
					End.SetAsLastSibling();
				}
			}
		}

        private float TrapLevel
        {
            get
            {
                // Locations above 3 share the fourth limit, so LevelLimits needs at least four
                // entries.
                int playedLocation = Mathf.Min(Player.Instance.PlayedLocation, 3);
                LevelLimit lim = LevelLimits[ playedLocation ];
                // The level grows by LevelMultiplier (0.5 by default) per placed trap, above the
                // location minimum, and is capped by lim.Max and by 10. For example, with Min 1,
                // Max 3 and 8 traps, it is 1 + 3 = 4.
                return lim.Min + Mathf.Min(_trapIndex * LevelMultiplier, lim.Max, 10f);
            }
        }
    }
}
