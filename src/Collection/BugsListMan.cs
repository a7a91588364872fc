/*
 * Fills the collection grid at Start in a fixed order. A creator cell comes first when the player
 * has any bug coins, then one random-choice cell, then the player's made bugs, then library
 * beetles with collected ones before uncollected ones. Every cell shares the one SelectedMark,
 * which is activated first so that cells can move it. The counted cells then set the page count of
 * the scroll.
 */
using System.Collections.Generic;
using Collection;
using VelbeZo.Gameplay;
using UnityEngine;

namespace Collection
{
	public class BugsListMan : MonoBehaviour
	{
		public PageScroll PageScroll;
		public RectTransform Grid;
		public GameObject BeetleCell;
		public GameObject MadeBeetleCell;
		public GameObject RandomCell;
		public GameObject CreatorCell;
		public SelectedMark SelectedMark;

		void Start()
		{
			SelectedMark.gameObject.SetActive(true);

			int cellCount = 0;
			if(Player.Instance.BugCoins != 0)
			{
				Instantiate(CreatorCell, Grid);
				cellCount++;
			}

			var r = Instantiate(RandomCell, Grid);
			var randomCell = r.GetComponent<RandomCell>();
			randomCell.Init(SelectedMark);

			cellCount += FillMadeBugs();
			cellCount += FillBugsInLib();

			// There are three cells per page, using integer division, and the random cell is not
			// counted. For example, 10 counted cells give 3 pages and a PageCount of 2.
			var pageCount = cellCount / 3;
			PageScroll.PageCount = pageCount - 1;
			PageScroll.Rebuild();
		}

		int FillBugsInLib()
		{
			var beetleLib = BeetleLib.Instance;
			List<PrefabBeetleItem> collectedItems, notCollectedItems;
			beetleLib.GetSortedItems(out collectedItems, out notCollectedItems);
			var all = new List<PrefabBeetleItem>(collectedItems);
			all.AddRange(notCollectedItems);
			for(var i = 0; i < all.Count; i++)
			{
				var bug = Instantiate(BeetleCell, Grid);
				bug.name = all[i].Id;
				var item = bug.GetComponent<BeetleCell>();
				item.Init(all[i], SelectedMark);
			}
			return all.Count;
		}

		int FillMadeBugs()
		{
			var madeBugs = new List<MadeBeetleItem>(Player.Instance.MadeBugs.All);
			for(var i = 0; i < madeBugs.Count; i++)
			{
				var bug = Instantiate(MadeBeetleCell, Grid);
				var item = bug.GetComponent<MadeBeetleCell>();
				item.Init(madeBugs[i], SelectedMark);
			}
			return madeBugs.Count;
		}
	}
}
