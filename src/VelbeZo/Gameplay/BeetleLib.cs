/*
 * A ScriptableObject list of beetle prefabs loaded from the BeetleLib resource. It offers lookups
 * by id and index, splits items into unlocked and locked by the player's ids, and unlocks a beetle
 * at random. TryOpenRandom picks among beetles whose ids aren't in the player's Spec set, leaving
 * out the one named Ladybug; rare beetles weigh 0.5 and others 1. It then unlocks the pick and
 * makes it the used beetle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelbeZo.Gameplay
{
    public class BeetleLib : ScriptableObject
    {
        private const string ASSET_NAME = "BeetleLib";
        private const string RESOURCES_PATCH = "";
        private const string RESOURCES_DIR = "Assets/VelbeZo/Resources/";
        private const string EXTENSION = ".asset";

        private static BeetleLib _instance;
        public static BeetleLib Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = Resources.Load(ASSET_NAME) as BeetleLib;
                    if (_instance == null)
                    {
                        // A fresh instance gets an empty list, since the _items declaration
                        // doesn't create one.
                        _instance = CreateInstance<BeetleLib>();
                        _instance._items = new List<PrefabBeetleItem>();
                    }
                }
                return _instance;
            }
        }

        [SerializeField]
        private List<PrefabBeetleItem> _items;

        public void Remove(int index)
        {
            _items.RemoveAt(index);
        }

        public PrefabBeetleItem Get(string id)
        {
            return _items.Find(x => x.Id == id);
        }

        public int FindIndex(string id)
        {
            for (int i = 0; i < _items.Count; i++)
            {
                if (_items[i].Id == id)
                    return i;
            }

            Debug.LogWarning("Id not found");

            // A miss logs a warning and returns -1, so callers must check the result before
            // indexing.
            return -1;
        }

        public IEnumerable<PrefabBeetleItem> GetRare()
        {
            return _items.Where(x => x.Rare);
        }

        public int Count { get { return _items.Count; } }
        public PrefabBeetleItem this[int index] { get { return _items[index]; } }

        public void GetSortedItems(out List<PrefabBeetleItem> unlocked, out List<PrefabBeetleItem> locked)
        {
            unlocked = new List<PrefabBeetleItem>();
            // locked starts as a copy of all items and loses each item placed in unlocked, so the
            // two lists split _items in library order.
            locked = new List<PrefabBeetleItem>(_items);

            List<string> unlockedIds = new List<string>(Player.Instance.Bugs.Unlocked);
            for (int i = 0; i < _items.Count; i++)
            {
                var bug = _items[i];
                if (unlockedIds.Contains(bug.Id))
                {
                    unlocked.Add(bug);
                    locked.Remove(bug);
                    // Each unlocked id is matched once, so a second item with a repeated id stays
                    // in locked; the loop ends early once every id is matched.
                    unlockedIds.Remove(bug.Id);
                    if (unlockedIds.Count == 0)
                        break;
                }
            }
        }

        private const float RARE_WEIGHT = 0.5f;

        public bool TryOpenRandom(out PrefabBeetleItem item)
        {
            item = null;

            var bugCol = Player.Instance.Bugs;
            var spec = bugCol.Spec;
            // An empty Spec uses all items; otherwise items whose id is in Spec are left out.
            var availableBugs = 
                spec.Count == 0
                ? new List<PrefabBeetleItem>(_items)
                : new List<PrefabBeetleItem>(_items.Where(bug => !spec.Contains(bug.Id)));

            PrefabBeetleItem firstBug = availableBugs.Find(x => x.Name == "Ladybug");
            if (firstBug != null)
            {
                availableBugs.Remove(firstBug);
            }

            var weightSum = WeightSum(availableBugs);
            item = GetRandomViaWeight(availableBugs, weightSum);
            // Returns true on every path that reaches the end, with item holding the chosen
            // beetle.
            bugCol.Unlock(item.Id);

            Player.Instance.UsedBeetleId = item.Id;

            return true;
        }

        private float WeightSum(IList<PrefabBeetleItem> items)
        {
            float sum = 0;
            for (int i = 0; i < items.Count; i++)
            {
                sum += GetWeight(items[i]);
            }
            return sum;
        }

        private float GetWeight(PrefabBeetleItem item)
        {
            return item.Rare ? RARE_WEIGHT : 1;
        }

        private PrefabBeetleItem GetRandomViaWeight(IList<PrefabBeetleItem> items, float sumWeight)
        {
            // Example: two normal beetles and one rare one give a sum of 2.5; rnd 2.2 is not below
            // the running sums 1 and 2 but is below 2.5, so the rare third beetle is picked.
            float rnd = (float)Help.Random.NextDouble() * sumWeight;

            float sum = 0;
            for (int i = 0; i < items.Count; i++)
            {
                sum += GetWeight(items[i]);
                if (rnd < sum)
                {
                    return items[i];
                }
            }
            // Reached only when rnd isn't below the final running sum; the last item is returned.
            return items.LastItem();
        }
    }
}
