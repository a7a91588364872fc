using System;
using System.Collections.Generic;
using UnityEngine;

namespace Styles
{
	/// <summary>
	/// One location's look. A patch such as "Saw" names an item; parts after a '/' are passed to
	/// that item's own Find.
	/// </summary>
	[Serializable]
	public class Style
	{
		[Serializable]
		public class Item : AudioClipItem
		{
			public string Name;
		}

		public string Name;
		public List<Item> Items = new List<Item>();

		public T Find<T>(string patch) where T : class, IStyleItem
		{
			var parts = new List<string>(patch.Split('/'));
			var item = Items.Find(x => x.Name == parts[0]);
			if(item == null)
			{
				ErrorFind();
				return null;
			}
			parts.RemoveAt(0);
			return item.Find(parts) as T;
		}

		public static void ErrorFind()
		{
			Debug.LogError("Style item not found");
		}
	}
}
