/*
 * Keeps every LevelPanelMask in level order, so that the current page's mask reveals its panel
 * while all the others cover theirs. The instance is found through a lazily cached scene lookup,
 * and masks register in their own Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VelbeZo.MainMenu {
	public class PreviewMask : MonoBehaviour {
		public PageScroll Scroll;
		
		private static PreviewMask _instance;
		private List<LevelPanelMask> _maskList = new List<LevelPanelMask>();

		private int _page;
		private bool _inited;

		public static PreviewMask Instance {
			get {
				if (_instance == null) {
					_instance = FindObjectOfType<PreviewMask>();
				}
				return _instance;
			}
		}

		/// <summary>
		/// Keeps the list in level order: inserts before the first mask of a higher level, otherwise
		/// appends.
		/// </summary>
		public void Add( LevelPanelMask mask ) {
			// Equal levels go after existing ones; with levels 0 and 2 in the list, adding 1 lands
			// at index 1.
			int index = _maskList.FindIndex(x => x.Panel.Level > mask.Panel.Level);
			if (index >= 0) {
				_maskList.Insert(index, mask);
			} else {
				_maskList.Add(mask);
			}
		}

		private void Start() {
			StartCoroutine(Init());
		}

		private System.Collections.IEnumerator Init() {
			// Waits a frame so the masks have registered; list index then matches page index.
			yield return null;

			_page = 0;
			_maskList[0].ShowPreview(true);

			_inited = true;

			OnChangePage(Scroll);
		}

		public void OnChangePage( PageScroll scroll ) {
			if (!_inited) {
				return;
			}

			int process = scroll.ProcessPage;
			if (process == _page) {
				return;
			}

			_page = process;

			bool comingSoon = LevelSelector.SHOW_COMING_SOON && process == scroll.PageCount - 1;

			// The coming-soon last page reveals nothing, but every other mask is still covered
			// instantly.
			if (!comingSoon) {
				_maskList[process].ShowPreview(true);
			}

			for (int i = 0; i < _maskList.Count; i++) {
				if (i != process) {
					_maskList[i].HidePreview(false);
				}
			}
		}
	}
}
