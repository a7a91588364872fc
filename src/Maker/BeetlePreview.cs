/*
 * Shows the assembled beetle as one child prefab under each part root, along with the summed price
 * of the chosen parts. Rebuild swaps the child for one part type, records its prefab name and
 * price in per-type slots, and pushes the new total to TotalPrice.
 */
using VelbeZo.Gameplay;
using UnityEngine;

namespace Maker {
	public class BeetlePreview : MonoBehaviour {
		public Transform Heads;
		public Transform Bodies;
		public Transform Wings;

		public TotalPrice TotalPrice;

		/// <summary>
		/// Indexed by (int)PartType, so Head, Body and Wings must map into 0 to 2; prices 10, 25
		/// and 5 give a Price of 35.
		/// </summary>
		private int[] _prices = new int[3];
		private string[] _prefabs = new string[3];

		private int Price {
			get {
				var p = 0;
				for (var i = 0; i < _prices.Length; i++) {
					p += _prices[i];
				}
				return p;
			}
		}

		public string[] Prefabs { get { return _prefabs; } }

		public void Rebuild(PartType t, PartItem item) {
			Transform root = null;
			switch (t) {
				case PartType.Head:
					root = Heads;
					break;
				case PartType.Body:
					root = Bodies;
					break;
				case PartType.Wings:
					root = Wings;
					break;
			}
			
			if (root == null) {
				return;
			}

			if (root.childCount != 0) {
				var first = root.GetChild(0);
				// A matching name means this part is already shown, so the stored price and the
				// total stay as they are.
				if (first.name == item.Prefab.name) {
					return;
				}
				
				Destroy(root.GetChild(0).gameObject);
			}

			var go = Instantiate(item.Prefab, root);
			string n = item.Prefab.name;
			go.name = n;
			
			_prefabs[(int)t] = n;
			_prices[(int)t] = item.Price;

			TotalPrice.Value = Price;
		}
	}
}
