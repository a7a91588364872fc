/*
 * Creates one PartScroll per part type from a prefab under that type's root. Each scroll is wired
 * to rebuild the BeetlePreview and to show the chosen part's price, and is stored in a per-type
 * array. SetMode shows the price of the current item for a mode, and Randomize jumps every scroll
 * to a random page.
 */
using System;
using VelbeZo.Gameplay;
using UnityEngine;
using UnityEngine.UI;

namespace Maker {
	public class PartsSelector : MonoBehaviour {
		public BeetlePreview Preview;
		public GameObject PartsScrollPrefab;
		public CanvasScaler CanvasScaler;
		public Transform HeadsRoot;
		public Transform BodiesRoot;
		public Transform WingsRoot;
		public TextLabel PartPrice;
		
		private PartScroll[] _instances;

		private void Start() {
			_instances = new PartScroll[3];
			InitRoot(HeadsRoot, PartType.Head);
			InitRoot(BodiesRoot, PartType.Body);
			InitRoot(WingsRoot, PartType.Wings);
		}

		private void InitRoot(Transform root, PartType type) {
			var go = Instantiate(PartsScrollPrefab, root);
			go.name = "Scroll";
			var ps = go.GetComponent<PartScroll>();
			ps.Type = type;
			ps.OnChanged += ( t, item ) => {
	            Preview.Rebuild(t, item);
	            PartPrice.Text = item.Price.ToString();
			};
			go.GetComponent<PageScroll>().CanvasScaler = CanvasScaler;
			ps.Init();
			// Stored at (int)type, which must agree with SetMode's mapping of Head to 0, Body to 1
			// and Wings to 2.
			_instances[(int)type] = ps;
		}

		public void SetMode(Mode value) {
			var i = 0;
			switch (value) {
				case Mode.Head: i = 0; break;
				case Mode.Body: i = 1; break;
				case Mode.Wings: i = 2; break;
			}

			// Returns without updating the price if called before Start has filled the array.
			if (_instances == null) {
				return;
			}
			
			PartItem item = _instances[i].CurrentItem;
			PartPrice.Text = item.Price.ToString();
		}

		public void Randomize() {
			for (var i = 0; i < _instances.Length; ++i) {
				PartScroll inst = _instances[i];
				int count = inst.Scroll.PageCount;
				int page = Help.Random.Next(count);
				inst.Scroll.SwitchToPage(page);
			}
		}
	}
}
