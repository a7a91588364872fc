/*
 * A ScriptableObject holding weighted trap prefabs. Instance loads the TrapsLib resource once, and
 * Get maps a random number in 0..1 to a prefab by cumulative weight.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TrapsLibrary : ScriptableObject
{
	private const string ASSET_NAME = "TrapsLib";
	private const string RESOURCES_PATCH = "";
	private const string RESOURCES_DIR = "Assets/VelbeZo/Resources/";
	private const string EXTENSION = ".asset";

	private static TrapsLibrary _instance;
	public static TrapsLibrary Instance
	{
		get
		{
			if (_instance == null)
			{
				// If no TrapsLib asset loads, an empty in-memory library is created and cached
				// instead.
				_instance = Resources.Load(ASSET_NAME) as TrapsLibrary;
				if (_instance == null)
				{
					_instance = CreateInstance<TrapsLibrary>();
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// Stored, not computed from _data. Get scales its input by it, so it has to equal the sum of
	/// the item weights for every item to be reachable.
	/// </summary>
	[SerializeField]
	private float _weightSum = 0;

	[System.Serializable]
	public class Item
	{
		public GameObject Prefab;
		public float Weight;
        public Item(GameObject prefab,float weight = 1)
        {
            Prefab = prefab;
            Weight = weight;
        }

	}

	[SerializeField]
	private List<Item> _data = new List<Item>();

	public IList<Item> Data { get { return _data; } }
	public float WeightSum { get { return _weightSum; } }

	public GameObject Get(float rnd)
	{
		// Example: weights 1 and 3 with sum 4; rnd 0.5 gives 2, which is not below 1 but is below
		// 4, so the second prefab is returned.
		float rndValue = rnd * _weightSum;

		int i = 0;
		float sum = 0;
		for (; i < _data.Count; i++)
		{
			sum += _data[i].Weight;
			if (rndValue < sum)
			{
				return _data[i].Prefab;
			}
		}

        if (_data == null)
        {
            Debug.LogError("_data == null");
        }

        // Reached when rndValue isn't below the summed weights, for example with rnd 1 or a
        // _weightSum larger than the weights; the last prefab is returned.
        Debug.LogErrorFormat("trap not found! weightSum:{0}, rndValue:{1}, _data.Count:{2}", _weightSum, rndValue, _data.Count);

		return _data[_data.Count - 1].Prefab;
	}
}
