/*
 * Tests the store and the menu dialogs end to end on top of World. The constructor registers
 * builders for the MainMenu and Options scenes, so every Launch fills them with a ButtonPanel
 * holding a NoAds child and an OptionsDialog whose toggles are wired to its handlers. Each test
 * may register more scene builders before Launch. It then drives the game through Panel, Options
 * or a ProductItem, lets Host.Run advance time so loads and callbacks happen, and asserts on
 * Player.Instance, SoundManager, Appodeal and the open scenes. Panel and Options are null until
 * their scenes load.
 */
using System.IO;
using Hive;
using Hive.Ads;
using Hive.Market;
using Hive.Market.UI;
using Hive.Market.UI.VelbeZo;
using MarketUI;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

// The store, purchases, ads, restore and the menu's dialogs.
public class StoreTests : World
{
    /// <summary>
    /// Reassigned by the MainMenu builder on every load, so after a relaunch it points at the new
    /// world's panel.
    /// </summary>
    ButtonPanel Panel;
    OptionsDialog Options;

    public StoreTests()
    {
        // The NoAds child is later found by name through Panel.transform.Find, so its name must
        // stay "NoAds".
        OnScene("MainMenu", s => { Panel = Add<ButtonPanel>("ButtonPanel"); Child("NoAds", Panel.transform); });
        OnScene("Options", s =>
        {
            Options = Add<OptionsDialog>("Options");
            Options.MusicButton = Add<ToggleButton>("Music", Options.transform);
            Options.SfxButton = Add<ToggleButton>("Sfx", Options.transform);
            // Connects each toggle's OnChange to the dialog handler as the scene would; the
            // options test expects a click on Sfx to set MuteSfx.
            Options.MusicButton.OnChange.AddListener(Options.ChangeMusic);
            Options.SfxButton.OnChange.AddListener(Options.ChangeSfx);
            Options.NoAdsButton = Child("NoAds", Options.transform);
        });
    }

    static GameObject Child(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    // A store button as the scene holds it: ProductItem with its handler group.
    static ProductHandlerGroup Item(string key, Transform parent = null, bool video = false)
    {
        // GetComponent assumes the handler group brings a ProductItem on the same object; its Key
        // picks the product.
        var g = video ? Add<VideoHandlerGroup>(key, parent) : Add<ProductHandlerGroup>(key, parent);
        g.GetComponent<ProductItem>().Key = key;
        return g;
    }

    [Fact]
    public void StorePurchaseIsRefusedUnpaid()
    {
        ProductHandlerGroup g = null;
        string price = null;
        bool got = false;
        // Registered before Launch so the builder runs when ShowShop loads the Shop scene.
        OnScene("Shop", s =>
        {
            var shop = Add<ShopDialog>("Shop");
            g = Item("DoubleCoinsForever", shop.transform);
            g.SucceededPart.OnSucceeded.AddListener(() => got = true);
            g.TextPricePart.OnPriceChanged.AddListener(p => price = p);
        });
        Launch();
        Panel.ShowShop();
        Host.Run(1);
        // The price stays "none" both before and after Get, and nothing is granted.
        Assert.Equal("none", price);

        g.GetComponent<ProductItem>().Get();
        Host.Run(1);

        Assert.False(got);
        Assert.False(Player.Instance.DoubleCoins.IsActive);
        Assert.Equal("none", price);
        NoErrors();
    }

    [Fact]
    public void CoinPurchaseRefusedWhenShort()
    {
        Launch();
        // Set after Launch so loading the save cannot overwrite it; the balance must remain
        // exactly 14.
        Player.Instance.Coins = 14;
        var g = Item("BugForCoins");
        bool got = false;
        g.SucceededPart.OnSucceeded.AddListener(() => got = true);
        Host.Run(1);

        g.GetComponent<ProductItem>().Get();
        Host.Run(1);

        Assert.False(got);
        Assert.Equal(14, Player.Instance.Coins);
        Assert.False(IsOpen("WaitScreen"));
        NoErrors();
    }

    [Fact]
    public void OnlyWatchedVideoGrantsAndPlayerMutesAreKept()
    {
        Launch();
        Player.Instance.MusicEnabled = false;
        var g = Item("TimedDoubleCoins", null, true);
        var timer = Add<DoubleCoinsTimerHandler>("Timer");
        timer.Label = Add<TextLabel>("Label", timer.transform);
        g.SucceededPart.OnSucceeded.AddListener(timer.SetMessage);
        Host.Run(1);
        Assert.Equal("for 25 minutes", timer.Label.Text);
        var item = g.GetComponent<ProductItem>();

        // Get is called with no ad loaded, and again after a false TestLoad; neither call may
        // grant double coins.
        item.Get();
        Appodeal.TestLoad(AppodealAdType.RewardedVideo, false);
        item.Get();
        Host.Run(1);
        Assert.False(Player.Instance.DoubleCoins.IsActive);

        // Only after a true load does Get grant timed double coins, and the label switches from
        // the duration text to a countdown.
        Appodeal.TestLoad(AppodealAdType.RewardedVideo, true);
        item.Get();
        Host.Run(1);
        Assert.True(Player.Instance.DoubleCoins.IsTimedActive);
        Assert.StartsWith("time: 00:2", timer.Label.Text);
        // Music stays muted after the video because the player turned it off before watching.
        Assert.True(SoundManager.Instance.MuteMusic);
        Assert.False(SoundManager.Instance.MuteSfx);
        NoErrors();
    }

    [Fact]
    public void OptionsTogglesPersistAndMuteAndRestoreFindsNothing()
    {
        var boot = Launch();
        Panel.ShowOptions();
        Host.Run(1);
        Assert.True(Options.MusicButton.IsChecked);

        Host.Send(Options.SfxButton.gameObject, "OnPointerClick", new PointerEventData());
        Assert.True(SoundManager.Instance.MuteSfx);
        Options.RestorePurchase();
        Host.Run(1);
        Assert.False(IsOpen("WaitScreen"));
        Assert.False(Player.Instance.IsNoAdsPurchased);
        Assert.Equal(0, Player.Instance.OpenedLocation);
        bool restored = false;
        // A fresh collection with nothing bought still runs its restore callback.
        new Hive.Market.PurchaseCollection().Restore(() => restored = true);
        Assert.True(restored);
        NoErrors();

        // Pausing the boot object before relaunching lets the sfx setting reach the save folder,
        // which the next Launch reads back.
        Host.Send(boot, "OnApplicationPause", true);
        Launch();
        Assert.False(Player.Instance.SfxEnabled);
        Assert.True(SoundManager.Instance.MuteSfx);
        Assert.False(SoundManager.Instance.MuteMusic);
    }

    [Fact]
    public void RemoveAdsHidesBannerAndNoAdsButtonsAndRestoreGivesItBackOnNewSave()
    {
        ProductItem item = null;
        OnScene("RemoveAds", s => item = Item("RemoveAds", Add<RemoveAdsDialog>("RemoveAds").transform).GetComponent<ProductItem>());
        Launch();
        Panel.ShowOptions();
        Host.Run(1);
        Options.ShowRemoveAds();
        Host.Run(1);
        Assert.True(Appodeal.BannerVisible);

        // Makes the next purchase of this identifier succeed.
        Hive.InAppPurchases.InAppPurchases.TestSucceedNext(InAppProducts.RemoveAds.Identifier);
        item.Get();
        Host.Run(1);

        Assert.True(Player.Instance.IsNoAdsPurchased);
        Assert.True(item.IsConsumed);
        Assert.False(Appodeal.BannerVisible);
        Assert.False(Options.NoAdsButton.activeInHierarchy);
        Assert.False(Panel.transform.Find("NoAds").gameObject.activeInHierarchy);
        NoErrors();

        // Wiping the save makes the player look new. The store's bought list is only reset in the
        // constructor, so it survives this Launch and Restore can bring No Ads back.
        Directory.Delete(SaveDir, true);
        Launch();
        Assert.False(Player.Instance.IsNoAdsPurchased);
        Assert.True(Appodeal.BannerVisible);
        Panel.ShowOptions();
        Host.Run(1);
        Options.RestorePurchase();
        Host.Run(1);
        Assert.True(Player.Instance.IsNoAdsPurchased);
        Assert.False(Appodeal.BannerVisible);
        NoErrors();
    }

    [Fact]
    public void FacebookGrantsItsBugOnceThenOpenBug()
    {
        FacebookDialog fb = null;
        OnScene("Facebook", s => fb = Add<FacebookDialog>("Facebook"));
        Launch();
        Panel.ShowFBRate();
        Host.Run(1);
        fb.ShowFacebook();
        // Two seconds lets the grant finish and the OpenBug scene replace MainMenu.
        Host.Run(2);
        Assert.Contains("Scarlet_lily_beetle", Player.Instance.Bugs.Unlocked);
        Assert.True(IsOpen("OpenBug"));
        Assert.False(IsOpen("MainMenu"));

        // MainMenu is closed at this point, so a new panel is added to reopen the Facebook dialog.
        // The second visit grants nothing more and only opens the link again.
        Add<ButtonPanel>("ButtonPanel").ShowFBRate();
        Host.Run(1);
        fb.ShowFacebook();
        Host.Run(1);
        Assert.True(IsOpen("Facebook"));
        Assert.Equal(2, Application.OpenedUrls.Count);
        NoErrors();
    }
}
