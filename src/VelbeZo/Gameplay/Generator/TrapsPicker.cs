/*
 * Strategies that return a batch of trap prefabs from TrapsLibrary. Picker draws uniformly;
 * InfinityPicker also draws uniformly but tries to avoid repeating the previous prefab;
 * WeightPicker does the same using the library weights, and GameLevelPicker inherits it unchanged.
 * None of them sets end to true, and each returns null when the library is empty.
 */
using UnityEngine;
using VelbeZo.Gameplay.Generator;

namespace VelbeZo.Gameplay.Generator
{
	abstract public class TrapsPicker
	{
		public abstract GameObject[] Get(int count, out bool end);
	}

	public class Picker : TrapsPicker
	{
		public override GameObject[] Get(int count, out bool end)
		{
            end = false;
            var data = TrapsLibrary.Instance.Data;

			if (data.Count == 0)
			{
				Debug.LogError("TrapsLibrary err");
				return null;
			}

			var list = new System.Collections.Generic.List<GameObject>(count);
			for (int i = 0; i < count; i++)
			{
				// Repeats in a row are allowed here.
				int random = Help.Random.Next(data.Count);
				list.Add(data[random].Prefab);
			}

			return list.ToArray();
		}
	}

	public class InfinityPicker : TrapsPicker
	{
		public override GameObject[] Get(int count, out bool end)
		{
            end = false;
			var items = TrapsLibrary.Instance.Data;

			if (items.Count == 0)
			{
				Debug.LogError("TrapsLibrary err");
				return null;
			}

			var list = new System.Collections.Generic.List<GameObject>(count);

			// first
			{
				int random = Help.Random.Next(items.Count);
				list.Add(items[random].Prefab);
			}

			for (int i = 1; i < count; i++)
			{
				// Up to ten draws try to differ from the previous prefab; after that a repeat is
				// kept, and with one item every pick repeats.
				int attempt = 10;
				int random;
				do
				{
					random = Help.Random.Next(items.Count);
					attempt--;
				}
				while (list[list.Count - 1] == items[random].Prefab && attempt > 0);

				list.Add(items[random].Prefab);
			}

			return list.ToArray();
		}
	}

	public class WeightPicker : TrapsPicker
	{
		public override GameObject[] Get(int count, out bool end)
		{
            end = false;
			var items = TrapsLibrary.Instance.Data;

			if (items.Count == 0)
			{
				Debug.LogError("TrapsLibrary err");
				return null;
			}

			var list = new System.Collections.Generic.List<GameObject>(count);
			var rnd = (float)Help.Random.NextDouble();
			var lib = TrapsLibrary.Instance;

			// The first prefab has no previous one to avoid, so a single draw is taken.
			var prefab = lib.Get(rnd);
			list.Add(prefab);

			for (int i = 1; i < count; i++)
			{
				int attempt = 10;
				GameObject nextPrefab;
				do
				{
					rnd = (float)Help.Random.NextDouble();
					nextPrefab = lib.Get(rnd);
					attempt--;
				}
				while (list[list.Count - 1] == nextPrefab && attempt > 0);

				list.Add(nextPrefab);
			}

			return list.ToArray();
		}
	}

	public class GameLevelPicker : WeightPicker
	{
	}
}
