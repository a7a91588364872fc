/*
 * Starts the game at launch in a fixed order. The saved Player loads first because the sound mutes
 * and ad settings read from it. Then sounds, achievements, GameCenter, ads, the purchase catalog,
 * CMS services and the first scenes are set up. Achievements are added to GameCenter's collection
 * before GameCenter.Start, and purchases are added before InAppPurchases.Start. On pause the
 * body-part snapshots and the player are saved; on resume an active gameplay scene shows its pause
 * dialog.
 */
using Hive;
using Hive.Cms;

public class AppDelegate : AppDelegateBase
{
    protected override void OnLaunch()
    {
        UnityEngine.Application.targetFrameRate = 60;
        UnityEngine.Input.multiTouchEnabled = false;
        Player player = Player.Instance;
        player.Load();
        SoundManager.Instance.PlaylistPlayingOrder = SoundManager.PlayingOrder.Permutate;
        SoundManager.Instance.MuteMusic = !player.MusicEnabled;
        SoundManager.Instance.MuteSfx = !player.SfxEnabled;
        SoundManager.Instance.TransitionTime = 0.5f;
        Game.DefaultButtonSfxs = new System.Collections.Generic.List<UnityEngine.AudioClip>()
        {
            SoundManager.Instance.GetClip("Sound/Sfx/ui_click")
        };
        Game.DefaultDialogOpenSfxs = new System.Collections.Generic.List<UnityEngine.AudioClip>()
        {
            SoundManager.Instance.GetClip("Sound/Sfx/ui_flyby")
        };
        Game.DefaultDialogCloseSfxs = new System.Collections.Generic.List<UnityEngine.AudioClip>()
        {
            SoundManager.Instance.GetClip("Sound/Sfx/ui_flyby")
        };
                  
        Achievements.DieXTimes.AttachGameCenter();
        Achievements.CollectSingleXCoins.AttachGameCenter();
        Achievements.UnlockXBugs.AttachGameCenter();
        foreach( var item in Achievements.CrawlXMetersOnLevel )
        {
          item.AttachGameCenter();
        }
        Hive.GameCenter.GameCenter.Achievements.Add(Achievements.CrawlByName);
        Hive.GameCenter.GameCenter.Achievements.Add(Achievements.DieByName);
        Hive.GameCenter.GameCenter.Achievements.Add(Achievements.CoinsByName);

        Hive.GameCenter.GameCenter.Start();
        // The handler is attached after Start, so it only sees changes raised from then on.
        Hive.GameCenter.GameCenter.AchievementChanged += AchievementMessage.ShowIfNew;


        // Ad types are turned off in the profile before Appodeal.Start, so a player who bought
        // no-ads gets none. The banner is shown and tracked only otherwise.
        if (player.IsNoAdsPurchased)
        {
            AppProfile.Instance.Appodeal.EnableBanner = false;
            AppProfile.Instance.Appodeal.EnableInterstitial = false;
            AppProfile.Instance.Appodeal.EnableSkippableVideo = false;
        }
        Hive.Ads.Appodeal.Start();
        if (!player.IsNoAdsPurchased)
        {
            // Marks the player once a banner has been shown.
            Hive.Ads.Appodeal.BannerShown += delegate { player.IsShowedBanner = true; };
            Hive.Ads.Appodeal.ShowBanner(Hive.Ads.AppodealBannerAnchor.BottomCenter);
        }

       // Fixed catalog of store products, Appodeal video rewards and a bug for 15 coins. Bundle
       // and BundleSale grant the same product under different store items.
       Hive.Market.PurchaseCollection.Instance.AddRange(new Hive.Market.Purchase[] {
      Hive.Market.InAppPurchase.Create("RemoveAds", new VelbeZo.Products.RemoveAdsProduct(), InAppProducts.RemoveAds),
      Hive.Market.InAppPurchase.Create("DoubleCoinsForever", new VelbeZo.Products.DoubleCoinsForeverProduct(), InAppProducts.DoubleCoins),
      Hive.Market.InAppPurchase.Create("UnlockAllLocations", new VelbeZo.Products.UnlockAllLocationsProduct(), InAppProducts.UnlockAllLocations),
      Hive.Market.InAppPurchase.Create("Bundle", new VelbeZo.Products.BundleProduct(), InAppProducts.Bundle),
      Hive.Market.InAppPurchase.Create("BundleSale", new VelbeZo.Products.BundleProduct(), InAppProducts.BundleSale),
      Hive.Market.AppodealPurchase.Create("TimedDoubleCoins", new VelbeZo.Products.TimedDoubleCoinsProduct()),
      Hive.Market.AppodealPurchase.Create("BugForVideo", new VelbeZo.Products.BugProduct()),
      Hive.Market.VelbeZo.CoinsPurchase.Create("BugForCoins", new VelbeZo.Products.BugProduct(), 15),
      });
      // One LocationProduct instance is shared by all location purchases.
      var productLocation = new VelbeZo.Products.LocationProduct();
      // Four locations each get a keys purchase priced from PriceList.LOCATIONS. Every location
      // except 0, which is free, also gets a store purchase, giving CoinsLocation0..3 and
      // InAppLocation1..3.
      for (int i = 0; i < 4; i++)
      {
        var purchase = Hive.Market.VelbeZo.KeysPurchase.Create(string.Format("CoinsLocation{0}", i), productLocation, PriceList.LOCATIONS[i]);
        Hive.Market.PurchaseCollection.Instance.Add(purchase);
        if (i == 0) continue;
        purchase = Hive.Market.InAppPurchase.Create(string.Format("InAppLocation{0}", i), productLocation, InAppProducts.UnlockLocations[i]);
        Hive.Market.PurchaseCollection.Instance.Add(purchase);
      }
      // The store starts only after the whole catalog is registered.
      Hive.InAppPurchases.InAppPurchases.Start();
      Hive.Market.PurchaseCollection.Instance.AddRestoreService(new Hive.Market.InAppRestoreService());

      var cmsConfig = new Hive.Cms.HiveCmsConfig()
        .UseLegacyAzureStorageBackend("https://appconfdata.example/buggs")
        .AddService(new GameConfigService())
        .AddService(new CrossPromoBannerService());
      Hive.Cms.HiveCms.Instance.Start(cmsConfig);
	  
	    // MainMenu loads with its fly-in animation only when no first bug needs opening. MenuBack
	    // loads in both cases.
	    if (!VelbeZo.MainMenu.MainMenu.OpenFirstBugIfNeed())
        {
            Hive.SceneManager.Instance.LoadScene(new Hive.AnimationInTransition("MainMenu", null, "AnimationIn", null, "Sound/Sfx/ui_menu_fly_in", true));
        }
        Hive.SceneManager.Instance.LoadScene(new Hive.ImmediateSceneTransition("MenuBack", null, null, null, true));
    
      GameAnalyticsSDK.GameAnalytics.Start();
    }

    protected override void OnResume()
    {
        VelbeZo.GameplayRoot gameRoot = VelbeZo.GameplayRoot.Instance;
        // Resuming outside gameplay, where no GameplayRoot exists, does nothing.
        if (gameRoot != null) gameRoot.ShowPauseDialog();
    }

    protected override void OnPause()
    {
        SavedBodyParts.Snapshots.SerializeIfNeed();
        Player.Instance.Save(false);
    }
}
