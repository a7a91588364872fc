/*
 * Describes a built-in beetle backed by a prefab. Its Id is the prefab name, its Latin name is
 * that Id with underscores turned into spaces, and it can be placed under a parent at zero offset
 * and unit scale.
 */
using System;
using Hive;
using VelbeZo;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[System.Serializable]
public class PrefabBeetleItem : BeetleItem
{
    public GameObject Prefab;
    public bool Rare;

    public PrefabBeetleItem(GameObject prefab, string name = null, bool rare = false)
    {
        Prefab = prefab;
        Rare = rare;
        Name = name == null ? string.Empty : name;
    }

    public override string LatinName
    {
        // An Id such as Summer_chafer reads as Summer chafer.
        get { return Id.Replace('_', ' '); }
    }

    public override string Id
    {
        get { return Prefab == null ? BeetleItem.EmptyId : Prefab.name; }
    }

    public int CostBugCoins
    {
        get
        {
            // Each read draws again from Help.Random, with a bound of 12 for rare beetles and 6
            // otherwise. Two reads may differ, so read it once and keep the result.
            int maxValue = Rare ? 12 : 6;
            return Help.Random.Next(1, maxValue);
        }
    }

    public override GameObject Instanstiate(Transform parent)
    {
        // With no prefab there is nothing to place, so callers get null.
        if (Prefab == null) return null;
        var result = Object.Instantiate(Prefab, parent);
        var tr = result.transform;
        tr.localPosition = Vector3.zero;
        tr.localScale = Vector3.one;
        return result;
    }
}
