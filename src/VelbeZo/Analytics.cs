/*
 * Sends GameAnalytics design events whose ids are made of colon-separated parts, ending in a
 * suffix such as IAP, HC or Video. Level events put the level number in the middle part.
 */
namespace VelbeZo
{
    using GameAnalyticsSDK;
    using UnityEngine;

    public static class Analytics
    {
        public static void DesignEventGetLevelIAP(int level)
        {
            // Level 2 gives GetLevel:2:IAP.
            GameAnalytics.NewDesignEvent(string.Format("GetLevel:{0}:IAP", level));
        }

        public static void DesignEventGetLevelPackIAP()
        {
            GameAnalytics.NewDesignEvent("GetLevel:Pack:IAP");
        }

        public static void DesignEventNoAdsIAP()
        {
            GameAnalytics.NewDesignEvent("NoAds:IAP");
        }

        public static void DesignEventDoubleCoinsIAP()
        {
            GameAnalytics.NewDesignEvent("DoubleCoins:IAP");
        }

        public static void DesignEventBundleBaseIAP()
        {
            GameAnalytics.NewDesignEvent("Bundle:Base:IAP");
        }

        public static void DesignEventBundleSaleIAP()
        {
            GameAnalytics.NewDesignEvent("Bundle:Sale:IAP");
        }

        public static void DesignEventGetLevelHC(int level)
        {
            GameAnalytics.NewDesignEvent(string.Format("GetLevel:{0}:HC", level));
        }

        public static void DesignEventGetBugHC()
        {
            GameAnalytics.NewDesignEvent("GetBug:HC");
        }

        public static void DesignEventGetBugVideo()
        {
            GameAnalytics.NewDesignEvent("GetBug:Video");
        }

        public static void DesignEventTimedDoubleCoinsVideo()
        {
            GameAnalytics.NewDesignEvent("TimedDoubleCoins:Video");
        }

        public static void DesignEventGetHC2(int value)
        {
            // The value is sent as the event's numeric value, not as part of its id.
            GameAnalytics.NewDesignEvent("GetHC2", value);
        }

        public static void DesignEventMetersInLevel(float level, float meters)
        {
            // The level is formatted into the id, so 3f gives MetersInLevel:3, and meters is sent
            // as the event value.
            GameAnalytics.NewDesignEvent(string.Format("MetersInLevel:{0}", level), meters);
        }
    }
}
