/*
 * Makes each Analytics design event callable through a component: every method forwards its
 * arguments to the static method of the same name.
 */
namespace VelbeZo
{
    using UnityEngine;

    public class AnalyticsControl : MonoBehaviour
    {
        public void DesignEventGetLevelIAP(int level)
        {
            Analytics.DesignEventGetLevelIAP(level);
        }

        public void DesignEventGetLevelPackIAP()
        {
            Analytics.DesignEventGetLevelPackIAP();
        }

        public void DesignEventNoAdsIAP()
        {
            Analytics.DesignEventNoAdsIAP();
        }

        public void DesignEventDoubleCoinsIAP()
        {
            Analytics.DesignEventDoubleCoinsIAP();
        }

        public void DesignEventBundleBaseIAP()
        {
            Analytics.DesignEventBundleBaseIAP();
        }

        public void DesignEventBundleSaleIAP()
        {
            Analytics.DesignEventBundleSaleIAP();
        }

        public void DesignEventGetLevelHC(int level)
        {
            Analytics.DesignEventGetLevelHC(level);
        }

        public void DesignEventGetBugHC()
        {
            Analytics.DesignEventGetBugHC();
        }

        public void DesignEventGetBugVideo()
        {
            Analytics.DesignEventGetBugVideo();
        }

        public void DesignEventTimedDoubleCoinsVideo()
        {
            Analytics.DesignEventTimedDoubleCoinsVideo();
        }

        public void DesignEventGetHC2(int value)
        {
            Analytics.DesignEventGetHC2(value);
        }

        /// <summary>
        /// Takes ints and passes them on as the floats that Analytics expects.
        /// </summary>
        public void DesignEventMetersInLevel(int level, int meters)
        {
            Analytics.DesignEventMetersInLevel(level, meters);
        }
    }
}
