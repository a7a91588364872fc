/*
 * Builds the level menu pages: one LevelPanel per location plus a final coming-soon panel, each
 * locked according to Player's opened location and linked to the next through Next. It chooses the
 * starting page and sets up the page marks. On each page change it records the played location and
 * updates the title.
 */
using Styles;
using UnityExtensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace VelbeZo.MainMenu {
	public class LevelSelector : MonoBehaviour {
		public const bool SHOW_COMING_SOON = true;

		public GameObject LevelPanelPrefab;
		public GameObject LevelComingSoon;

		public LevelPanel Selected {
			get {
				var ps = GetComponent<PageScroll>();
				int index = ps.ProcessPage;

				return _panels[index];
			}
		}

		public PageMark PageMark;
		public LocalizedLabel Title;

		private List<LevelPanel> _panels;

		private void Start() {
			LevelPreviewScreen.LoadIfNeed();

			const int count = Player.LOCATIONS_COUNT;

			var ps = GetComponent<PageScroll>();
			ps.PageCount = count;

			Player p = Player.Instance;
			StyleLib.Instance.CurrentIndex = p.PlayedLocation;

			_panels = new List<LevelPanel>(count);

			for (int i = 0; i < count; i++) {
				var go = Instantiate(LevelPanelPrefab, ps.Content);
				var lp = go.GetComponent<LevelPanel>();
				// Locked is set right after instantiation, before the panel's own Start runs.
				lp.Locked = (i > Player.Instance.OpenedLocation);
				lp.Level = i;

				go.name = string.Format("Level{0}", i);

				_panels.Add(lp);

				if (i > 0) {
					_panels[i - 1].Next = lp;
				}
			}
			
			// Add fake level coming soon 
			{
				var go = Instantiate(LevelComingSoon, ps.Content);
				var lp = go.GetComponent<LevelPanel>();
				lp.Locked = (count > Player.Instance.OpenedLocation);
				lp.Level = count;

				go.name = string.Format("Level{0}", count);

				_panels.Add(lp);
				_panels[count - 1].Next = lp;
			}

			// init fake level
			ps.PageCount = count + 1;
			
			// StartedPage is one-based. With opened 2 and played 1 it is 4, the page after the
			// last opened location, when the limit message is active, and 2, the played location's
			// page, otherwise.
			int startedPage = p.KeyLimitMessage.State ? p.OpenedLocation + 2 : p.PlayedLocation + 1;

			ps.StartedPage = startedPage;

			ps.Rebuild();

			PageMark.Count = ps.PageCount;
			PageMark.Set(ps);

			ps.SwitchedPageSfx = "Sound/Sfx/ui_menu_elem_swap";
		}

		public void OnChange(PageScroll scroll) {
			int index = scroll.ProcessPage;

			// Pages beyond the opened location leave the played location unchanged.
			if (index <= Player.Instance.OpenedLocation) {
				Player.Instance.PlayedLocation = index;
			}

			if (Title != null) {
				if (index == scroll.PageCount - 1) {
					Title.Text = "Coming soon";
				} else {
					Title.Text = StyleLib.Instance.GetStyles()[index].Name;
				}
			}
		}
	}
}
