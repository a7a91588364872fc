/*
 * Applies purchases and rewards to the Player: double coins, bug unlocks, location unlocks and ad
 * removal. It also restores past purchases behind a wait screen.
 */
using System;
using UnityEngine;
using Hive.Ads;
using Hive.Market;
using VelbeZo;
using VelbeZo.Gameplay;

public static class AdHelper
{
    public static void SetBuyDoubleCoins(bool timed)
    {
        if (timed)
            Player.Instance.DoubleCoins.NewTimedDoubleCoins();
        else
            Player.Instance.DoubleCoins.IsForeverActive = true;
    }

    /// <summary>
    /// Resets the bug-coin counter, then opens a random beetle and discards which one was opened.
    /// </summary>
    public static void OpenNextBug()
    {
        Player.Instance.OpenBugLimitMessage.OnOpenBug();
        Player.Instance.BugCoinsLastAddedCount = 0;
        PrefabBeetleItem _;
        BeetleLib.Instance.TryOpenRandom(out _);
    }

    public static void SetBuyLocation(int index)
    {
        // Valid indices are 0 to 3. Index 0 is free and 4 or more does not exist, so both log an
        // error and leave OpenedLocation unchanged.
        if (index == 0)
        {
            Debug.LogError("First location is free");
            return;
        }
        if (index >= 4)
        {
            Debug.LogErrorFormat("Location {0} not found", index);
            return;
        }
        
        Player.Instance.OpenedLocation = index;
    }

    public static void SetBuyUnlockAllLocations()
    {
        // 3 is the highest valid location index.
        Player.Instance.OpenedLocation = 3;
    }

    public static void SetRemoveAds()
    {
        Appodeal.HideBanner();
        Player.Instance.IsNoAdsPurchased = true;
    }

		public static void RestorePurchase( System.Action callback = null )
		{
      WaitScreen.Show();
	  	// The wait screen stays up until the restore completes; then the optional callback runs.
	  	PurchaseCollection.Instance.Restore(
        () =>
        {
          WaitScreen.Hide();
          if( callback != null )
          {
					  callback();
          }
          return;
        }
      );
		}
}
