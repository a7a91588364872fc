// Stand-in for the framework's ad service: no ad network here. The banner follows AppProfile's flags; no ad is
// loaded unless a test loads one with Appodeal.TestLoad(type, watched), which the next ShowAd of that type uses up.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hive.Ads
{
    public enum AppodealAdType
    {
        Interstitial,
        RewardedVideo
    }

    public enum AppodealBannerAnchor
    {
        BottomCenter
    }

    public class AppodealResult
    {
        public bool Watched;
    }

    public static class Appodeal
    {
        private static readonly Dictionary<AppodealAdType, bool> _loaded = new Dictionary<AppodealAdType, bool>();
        private static bool _bannerEnabled;
        private static bool _interstitialEnabled;

        public static event Action BannerShown;
        public static bool BannerVisible { get; private set; }

        public static void Start()
        {
            _bannerEnabled = AppProfile.Instance.Appodeal.EnableBanner;
            _interstitialEnabled = AppProfile.Instance.Appodeal.EnableInterstitial;
            BannerVisible = false;
            Debug.LogFormat("Appodeal: started (banner {0}, interstitial {1})", _bannerEnabled, _interstitialEnabled);
        }

        public static void TestLoad(AppodealAdType type, bool watched)
        {
            _loaded[type] = watched;
        }

        public static bool IsLoaded(AppodealAdType type)
        {
            return _loaded.ContainsKey(type) && (type != AppodealAdType.Interstitial || _interstitialEnabled);
        }

        public static void ShowAd(AppodealAdType type, Action<AppodealAdType, AppodealResult> callback)
        {
            bool watched = false;
            if (IsLoaded(type))
            {
                watched = _loaded[type];
                _loaded.Remove(type);
            }
            Debug.LogFormat("Appodeal: {0} shown, watched {1}", type, watched);
            if (callback != null) callback(type, new AppodealResult { Watched = watched });
        }

        public static void ShowBanner(AppodealBannerAnchor anchor)
        {
            if (!_bannerEnabled || BannerVisible) return;
            BannerVisible = true;
            Debug.LogFormat("Appodeal: banner shown at {0}", anchor);
            if (BannerShown != null) BannerShown();
        }

        public static void HideBanner()
        {
            BannerVisible = false;
            Debug.Log("Appodeal: banner hidden");
        }
    }
}
