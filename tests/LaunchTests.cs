/*
 * Checks that a launch opens MainMenu and MenuBack, registers 24 achievements (CoinsByName last)
 * and the store keys, shows the banner and starts analytics. It also checks that progress set
 * before an OnApplicationPause message on the boot object is read back by the next Launch.
 */
using System.Linq;
using Hive.Market;
using UnityEngine;
using Xunit;

// The launch through AppDelegate.
public class LaunchTests : World
{
    [Fact]
    public void LaunchRegistersServicesLoadsMenuAndSavesOnPause()
    {
        var boot = Launch();

        Assert.True(IsOpen("MainMenu"));
        Assert.True(IsOpen("MenuBack"));
        Assert.False(IsOpen("OpenBug"));
        var achievements = Hive.GameCenter.GameCenter.Achievements;
        Assert.Equal(24, achievements.Count);
        Assert.Same(Achievements.CoinsByName, achievements[achievements.Count - 1]);
        foreach (var key in new[] { "RemoveAds", "DoubleCoinsForever", "UnlockAllLocations", "Bundle", "BundleSale", "TimedDoubleCoins",
            "BugForVideo", "BugForCoins", "CoinsLocation0", "CoinsLocation3", "InAppLocation1", "InAppLocation3" })
            Assert.NotNull(PurchaseCollection.Instance.Find(key));
        Assert.True(Hive.Ads.Appodeal.BannerVisible);
        Assert.True(GameAnalyticsSDK.GameAnalytics.Started);

        Player.Instance.Coins = 7;
        // Pausing is what saves, so the second Launch can read back the 7 coins.
        Host.Send(boot, "OnApplicationPause", true);
        NoErrors();
        Launch();
        Assert.Equal(7, Player.Instance.Coins);
    }

    [Fact]
    public void PendingFirstBugOpensOpenBugInsteadOfMenu()
    {
        var boot = Launch();
        // Fifteen coins raise the open-bug message, so the relaunch after the save opens OpenBug
        // instead of the menu, with MenuBack still shown.
        Player.Instance.Coins = 15;
        Host.Send(boot, "OnApplicationPause", true);

        Launch();

        Assert.True(IsOpen("OpenBug"));
        Assert.False(IsOpen("MainMenu"));
        Assert.True(IsOpen("MenuBack"));
    }
}
