/*
 * Exercises the progress kept in Player. One test sets every kind of progress, saves by sending
 * OnApplicationPause to the boot object, and checks that a fresh Launch reads it all back. Others
 * check clamping and change events, record and location caps, the key-limit message, and bug
 * collections and made bugs across saves. The rest cover timed and forever double coins, the
 * open-bug message, and the counts that gate the interstitial and the bundle offer.
 */
using System;
using System.Linq;
using Hive;
using Hive.Ads;
using UnityEngine;
using VelbeZo.Gameplay;
using Xunit;

// Progress kept in Player, saved by AppDelegate.OnPause and read back by a new launch.
public class ProgressTests : World
{
    [Fact]
    public void ProgressSurvivesPauseAndNewLaunch()
    {
        var boot = Launch();
        var p = Player.Instance;
        p.Coins = 20;
        // The message is consumed at 20 coins. Dropping to 5 and rising to 30 crosses 15 again, so
        // after reload Active is on but ActiveFirsOpen is off.
        p.OpenBugLimitMessage.OnOpenBug();
        p.Coins = 5;
        p.Coins = 30;
        p.Keys = 200;
        // BugCoinsLastAddedCount is expected to be 9 after reload, the rise from a zero balance.
        p.BugCoins = 9;
        p.Records[2] = 25000;
        p.OpenedLocation = 2;
        p.PlayedLocation = 1;
        p.Bugs.Unlock("Summer_chafer");
        p.MadeBugs.Add(new MadeBeetleItem("b", "h", "w", "Bob"));
        p.UsedBeetleId = p.MadeBugs[0].Id;
        p.DoubleCoins.IsForeverActive = true;
        p.DoubleCoins.NewTimedDoubleCoins();
        p.MusicEnabled = false;
        p.SfxEnabled = false;
        // The disabled message survives the save, so after relaunch its state is off despite 200
        // keys.
        p.KeyLimitMessage.DisableMessage(3);
        // The saved 1.5 m means one new record after reload is enough to show the bundle.
        p.Bundle.NewMeters(1.5f);
        // Eleven sessions counted before the save; the twelfth after reload shows the
        // interstitial, seen by the loaded ad being used up.
        for (int i = 0; i < 11; i++) p.InterstitialControl.ShowIfNeed(null);
        Host.Send(boot, "OnApplicationPause", true);

        Launch();
        p = Player.Instance;
        Assert.Equal(new[] { 30, 200, 9, 9, 25000, 2, 1 }, new[] { p.Coins, p.Keys, p.BugCoins, p.BugCoinsLastAddedCount, p.Records[2], p.OpenedLocation, p.PlayedLocation });
        Assert.True(p.OpenBugLimitMessage.Active);
        Assert.False(p.OpenBugLimitMessage.ActiveFirsOpen);
        Assert.True(IsOpen("MainMenu"));
        // Ladybug is unlocked from the start, and Summer_chafer moves from Locked to Unlocked.
        Assert.Equal(new[] { "Ladybug", "Summer_chafer" }, p.Bugs.Unlocked);
        Assert.DoesNotContain("Summer_chafer", p.Bugs.Locked);
        Assert.True(p.IsMadeUsedBeetle);
        Assert.Equal("Bob", p.MadeBugs.GetUsed().Name);
        Assert.True(p.DoubleCoins.IsForeverActive && p.DoubleCoins.IsTimedActive);
        Assert.True(SoundManager.Instance.MuteMusic && SoundManager.Instance.MuteSfx);
        Assert.False(p.KeyLimitMessage.State);
        Appodeal.TestLoad(AppodealAdType.Interstitial, true);
        p.InterstitialControl.ShowIfNeed(null);
        Assert.False(Appodeal.IsLoaded(AppodealAdType.Interstitial));
        p.Bundle.NewRecord();
        Assert.True(p.Bundle.Show(null));
        NoErrors();
    }

    // Balances clamp at zero and raise events only on change; records only rise; locations and the key-limit message cap.
    [Fact]
    public void BalancesRecordsAndLocationsKeepTheirLimits()
    {
        Launch();
        var p = Player.Instance;
        int coins = 0, keys = 0, bugs = 0;
        p.OnCoinsChange += v => coins++;
        p.OnKeysChange += v => keys++;
        p.OnBugCoinsChange += v => bugs++;
        // Negative values clamp to 0 and an unchanged value raises no event, so coins fire twice:
        // 0 to 5, then 5 to 0. Keys and bug coins also fire twice, and 10 to 0 leaves a last added
        // count of -10.
        p.Coins = 5; p.Coins = 5; p.Coins = -3; p.Coins = -1;
        p.Keys = 2; p.Keys = -4; p.Keys = 0;
        p.BugCoins = 10; p.BugCoins = -5; p.BugCoins = 0;
        Assert.Equal(new[] { 0, 0, 0, 2, 2, 2, -10 }, new[] { p.Coins, p.Keys, p.BugCoins, coins, keys, bugs, p.BugCoinsLastAddedCount });
        // Records keep the higher value: 300 then 200 leaves 300.
        p.Records[1] = 300;
        p.Records[1] = 200;
        Assert.Equal(300, p.Records[1]);

        // Twenty keys raise the key-limit message; after the two DisableMessage calls it is off.
        p.Keys = 20;
        Assert.True(p.KeyLimitMessage.State);
        p.KeyLimitMessage.DisableMessage(1);
        p.KeyLimitMessage.DisableMessage(9);
        Assert.False(p.KeyLimitMessage.State);
        p.OpenedLocation = 1;
        // PlayedLocation is capped at OpenedLocation: 3 becomes 1.
        p.PlayedLocation = 3;
        Assert.Equal(1, p.PlayedLocation);
        Assert.False(p.KeyLimitMessage.State);
        p.Keys = 60;
        Assert.True(p.KeyLimitMessage.State);
        // Both values cap at 3, the last location. With all locations open, even 60 keys leave the
        // key-limit message off.
        p.OpenedLocation = 7;
        p.PlayedLocation = 5;
        Assert.Equal(new[] { 3, 3 }, new[] { p.OpenedLocation, p.PlayedLocation });
        Assert.True(p.IsOpenedAllLocations);
        Assert.False(p.KeyLimitMessage.State);
        NoErrors();
    }

    // The first collection locks the library once; an owned bug gives bug coins; made bugs stay aligned with their saved array.
    [Fact]
    public void BugCollectionsAreMadeOnceAndMadeBugsStayAligned()
    {
        var boot = Launch();
        var p = Player.Instance;
        // The library size; every bug but Ladybug starts locked.
        var count = BeetleLib.Instance.Count;
        Assert.Equal(new[] { "Ladybug" }, p.Bugs.Unlocked);
        Assert.Equal(count - 1, p.Bugs.Locked.Count);
        Assert.Equal(new[] { "Scarlet_lily_beetle" }, p.Bugs.Spec);
        Assert.True(p.Bugs.Unlock("Scarlet_lily_beetle"));
        // Unlocking the already owned Ladybug returns false and pays between 1 and 5 bug coins.
        Assert.False(p.Bugs.Unlock("Ladybug"));
        Assert.InRange(p.BugCoins, 1, 5);
        foreach (var n in new[] { "A", "B", "C" }) p.MadeBugs.Add(new MadeBeetleItem("b", "h", "w", n));
        // Made bug ids carry the "[Made]" prefix. RemoveAt(5) with two made bugs left changes
        // nothing, as the reload shows.
        p.MadeBugs.Remove(p.MadeBugs.Get("[Made]B"));
        p.MadeBugs.RemoveAt(5);
        Host.Send(boot, "OnApplicationPause", true);

        boot = Launch();
        p = Player.Instance;
        Assert.Equal(new[] { "Ladybug", "Scarlet_lily_beetle" }, p.Bugs.Unlocked);
        Assert.Equal(count - 2, p.Bugs.Locked.Count);
        // Spec is empty and the locked count stays reduced, so the first collection was not
        // rebuilt on relaunch.
        Assert.Empty(p.Bugs.Spec);
        Assert.Equal(new[] { "A", "C" }, p.MadeBugs.All.Select(x => x.Name));
        // Removing index 0 after a reload saves too: only C is left on the next launch.
        p.MadeBugs.RemoveAt(0);
        Host.Send(boot, "OnApplicationPause", true);

        Launch();
        Assert.Equal(new[] { "C" }, Player.Instance.MadeBugs.All.Select(x => x.Name));
        NoErrors();
    }

    // Timed double coins last 25 minutes, the forever flag can't be unset; the open-bug message turns on crossing 15 coins.
    [Fact]
    public void DoubleCoinsAndOpenBugMessage()
    {
        Launch();
        var p = Player.Instance;
        var x2 = p.DoubleCoins;
        Assert.False(x2.IsActive);
        x2.NewTimedDoubleCoins();
        Assert.True(x2.IsActive);
        // The timed end lies 25 minutes ahead, within a 0.1-minute margin.
        Assert.InRange((x2.X2EndTime - DateTime.UtcNow).TotalMinutes, 24.9, 25);
        // Writes one second ago as the saved timed end under Player.DoubleCoinsTimed, which the
        // double coins object reads, so the timed bonus expires.
        new PlayerData.CachedDateTime("Player.DoubleCoinsTimed", DateTime.MinValue).SetValue(DateTime.UtcNow.AddSeconds(-1));
        Assert.False(x2.IsActive);
        x2.IsForeverActive = true;
        // Once set, the forever flag ignores false.
        x2.IsForeverActive = false;
        Assert.True(x2.IsActive);

        var m = p.OpenBugLimitMessage;
        p.Coins = 14;
        Assert.False(m.Active);
        // Crossing from 14 to 15 turns the message on, with ActiveFirsOpen since the bug was never
        // opened.
        p.Coins = 15;
        Assert.True(m.Active && m.ActiveFirsOpen);
        m.Active = false;
        // Going from 15 to 40 crosses nothing, so the dismissed message stays off. Dropping to 3
        // and climbing to 16 crosses again.
        p.Coins = 40;
        Assert.False(m.Active);
        p.Coins = 3;
        p.Coins = 16;
        Assert.True(m.Active);
        m.OnOpenBug();
        Assert.False(m.Active || m.ActiveFirsOpen);
        NoErrors();
    }

    // Interstitial after 12 sessions then every 4, callback either way; bundle offer after a record past 1 m, then 2 m, never when all is owned.
    [Fact]
    public void InterstitialAndBundleOffersKeepTheirLimits()
    {
        Launch();
        var p = Player.Instance;
        int calls = 0, cbs = 0;
        // Loads an interstitial, makes n ShowIfNeed calls, and reports whether the ad was used,
        // seen as no longer loaded.
        bool Shown(int n)
        {
            Appodeal.TestLoad(AppodealAdType.Interstitial, false);
            for (int i = 0; i < n; i++) p.InterstitialControl.ShowIfNeed(() => calls++);
            return !Appodeal.IsLoaded(AppodealAdType.Interstitial);
        }
        // Calls 1 to 11 show nothing, 12 shows, 13 to 15 show nothing, 16 shows. The callback runs
        // on all 16 calls.
        Assert.False(Shown(11));
        Assert.True(Shown(1));
        Assert.False(Shown(3));
        Assert.True(Shown(1));
        Assert.Equal(16, calls);

        var b = p.Bundle;
        // 1 m and a record are refused. Another 0.5 m without a record is refused, and a record
        // then shows the offer. After it, 2 m and a record are refused, and 0.5 m more and a
        // record show it again.
        b.NewMeters(1f);
        b.NewRecord();
        Assert.False(b.Show(() => cbs++));
        b.NewMeters(0.5f);
        Assert.False(b.Show(() => cbs++));
        b.NewRecord();
        Assert.True(b.Show(null));
        b.NewMeters(2f);
        b.NewRecord();
        Assert.False(b.Show(() => cbs++));
        b.NewMeters(0.5f);
        b.NewRecord();
        Assert.True(b.Show(null));
        // With no-ads, every location and forever double coins owned, even 9 m and a record offer
        // nothing. Each of the four refusals ran its callback.
        p.IsNoAdsPurchased = true;
        p.OpenedLocation = 3;
        p.DoubleCoins.IsForeverActive = true;
        b.NewMeters(9f);
        b.NewRecord();
        Assert.False(b.Show(() => cbs++));
        Assert.Equal(4, cbs);
        NoErrors();
    }
}
