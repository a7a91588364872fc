using System;
using System.Collections.Generic;
using VelbeZo.Traps.Parameters;
using UnityEngine;

namespace VelbeZo.Traps
{
	/// <summary>
	/// Replaces this object's children with one randomly chosen figure and drives DrivenParameter
	/// with that item's Speed. Start does this once, and Next can repeat it.
	/// </summary>
	public class RandomFigureList : MonoBehaviour
	{
		[Serializable]
		public class Item
		{
			public GameObject Figure;
			public float Speed = 1f;
		}

		public ConstParameter DrivenParameter;
		public bool DebugInEditor;

		public List<Item> Items = new List<Item>();

		void Start()
		{
			Next();
		}

		public void Next()
		{
			// Null entries are dropped first. If none are left, Next returns without touching the
			// existing children.
			Items.RemoveAll(item => item == null);
			if(Items.Count == 0)
			{
				return;
			}
			var t = transform;
			for(var i = t.childCount - 1; i >= 0; i--)
			{
				Ext.SafeDestroy(t.GetChild(i).gameObject);
			}

			// Next(n) returns an index in 0..n-1, so each item has equal odds.
			var index = Help.Random.Next(Items.Count);
			DrivenParameter.Value = Items[index].Speed;
			var figure = Instantiate(Items[index].Figure, t);
			var figureTr = figure.transform;
			figureTr.localScale = Vector3.one;
			figureTr.localPosition = Vector3.zero;
		}
	}
}
