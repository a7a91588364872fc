/*
 * Builds one page scroll of part choices for a single PartType from PartsLib and reports the
 * selected item through OnChanged. Init creates a Part cell for each item that has a prefab and
 * listens for page changes while the user scrolls. It reports the starting page on a later frame
 * through WaitInitAndChanged. CurrentItem holds the last item reported.
 */
using System;
using VelbeZo.Gameplay;
using UnityEngine;

namespace Maker {
	public class PartScroll : MonoBehaviour {
		public PartType Type;
		public PageScroll Scroll;
		public Action<PartType, PartItem> OnChanged;
		
		private PartItem _currentItem;

		public PartItem CurrentItem {
			get { return _currentItem; }
		}

		/// <summary>
		/// currentItem becomes the item on the starting page, counting only entries
		/// that have a prefab.
		/// </summary>
		public void Init() {
			var startPage = 0;
			
			PartItem currentItem = null;
			var pageCount = 0;
		
			PartItem[] items = PartsLib.Instance.Get(Type);
			// Holds items[0] until the first change, even if that entry has no prefab.
			_currentItem = items[0];
		
			// Items without a prefab get no page, so page numbers count only kept items; the page
			// listener depends on this because it reads the item back from that page's child Part.
			foreach (PartItem partItem in items) {
				GameObject prefabValue = partItem.Prefab;
				if (prefabValue == null) {
					continue;
				}
     
				var go = new GameObject(prefabValue.name);
				go.transform.parent = Scroll.Content;
      
				RectTransform rect = go.AddComponent<RectTransform>();
       
				go.AddComponent<ScaleLocker>();
     
				// Each cell is a 200 by 200 rect, and its final position is left to the scroll's
				// Rebuild.
				rect.sizeDelta = Vector2.one * 200;
				rect.localPosition = Vector3.zero;
     
				var part = go.AddComponent<Part>();
				part.Type = Type;
				part.Prefab = prefabValue;
				part.Item = partItem;
     
				if (pageCount == startPage) {
					currentItem = partItem;
				}

				pageCount++;
			}
		
			Scroll.OnChangePageInProcess.AddListener(
				() => {
					var currPage = Scroll.ProcessPage;
					var item = Scroll.Content.GetChild(currPage).GetComponent<Part>().Item;
					Changed(currPage, item);
				}
			);
		
			Scroll.PageCount = pageCount;
			// StartedPage is one above the zero-based startPage.
			Scroll.StartedPage = startPage + 1;
			Scroll.Rebuild();

			StartCoroutine(WaitInitAndChanged(startPage, currentItem));
		}

		private System.Collections.IEnumerator WaitInitAndChanged(int pageIndex, PartItem item) {
			yield return null;
			
			Changed(pageIndex, item);
		}

		private void Changed(int pageIndex, PartItem item) {
			_currentItem = item;
			if (OnChanged != null) {
				OnChanged(Type, item);
			}
		}
	}
}
