// Stand-in for the studio framework's application profile: a ScriptableObject loaded from Resources "AppProfile".
using System;
using UnityEngine;

public class AppProfile : ScriptableObject
{
    [Serializable]
    public class AppodealSettings
    {
        public bool EnableBanner = true;
        public bool EnableInterstitial = true;
        public bool EnableSkippableVideo = true;
    }

    public string BundleId;
    public string ReviewPageUrl;
    public AppodealSettings Appodeal = new AppodealSettings();

    public static AppProfile Instance
    {
        get
        {
            return Game.Scoped(() =>
            {
                var profile = Resources.Load<AppProfile>("AppProfile");
                return profile != null ? profile : CreateInstance<AppProfile>();
            });
        }
    }

    public string GetApplicationReviewPageUrl()
    {
        return ReviewPageUrl;
    }
}
