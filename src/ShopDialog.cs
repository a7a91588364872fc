/*
 * Shop buttons forward purchases to AdHelper. The bug-for-video path and GoToOpenBugScreen close
 * with "FreeBug", which ButtonPanel's handler turns into the bug-opening scene switch.
 */
using Hive;
using Hive.NativeDialogs;
using UnityEngine;

public class ShopDialog : Dialog 
{

	public const string RES_OPEN_BUG = "FreeBug";
	
	public void OnBuyRemoveAds() {
		AdHelper.SetRemoveAds();
	}

	public void OnBuyDoubleCoins() {
		AdHelper.SetBuyDoubleCoins(false);
	}

	public void OnBuyUnlockLocations() {
		AdHelper.SetBuyUnlockAllLocations();
	}

	public void OnBugForVideo() {
		// When every bug is open, the dialog stays open and nothing is requested.
		if (Player.Instance.Bugs.IsAllOpened) {
			return;
		}
		AdHelper.OpenNextBug();
		Close(RES_OPEN_BUG);
	}

	public void GoToOpenBugScreen() {
		Close(RES_OPEN_BUG);
	}
}
