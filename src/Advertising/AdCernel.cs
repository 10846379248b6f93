using System;
using AppodealAds.Unity;
using AppodealAds.Unity.Common;

namespace Advertising
{
    /// <summary>
    /// Kinds of ads, each with the Appodeal flag it is shown with.
    /// </summary>
    public enum AdType
    {
        Interstitial = 3,
        Banner = 8,
        RewardedVideo = 128
    }

    /// <summary>
    /// Ad core: interstitials, rewarded videos and the bottom banner through the Appodeal
    /// client from AppodealAdsClientFactory. Before InitAd there is no client and nothing is shown.
    /// </summary>
    public static class AdCernel
    {
        /// <summary>
        /// Raised when an interstitial or a rewarded video was put on screen.
        /// </summary>
        public static event Action<AdType> AdShow;

        /// <summary>
        /// True while the bottom banner is on screen.
        /// </summary>
        public static bool IsBanner;

        private static IAppodealAdsClient client;

        /// <summary>
        /// Called again whenever the internet comes back; the client is made once and initialized each time.
        /// </summary>
        public static void InitAd(string appKey)
        {
            if (client == null)
                client = AppodealAdsClientFactory.GetAppodealAdsClient();
            client.initialize(appKey, (int)AdType.Interstitial | (int)AdType.Banner | (int)AdType.RewardedVideo);
        }

        /// <summary>
        /// True if the ad was shown; the callback runs only then.
        /// </summary>
        public static bool ShowInterstitialWithCallback(Action callback)
        {
            return Show(AdType.Interstitial, callback);
        }

        public static bool ShowRewardVideoWithCallback(Action callback)
        {
            return Show(AdType.RewardedVideo, callback);
        }

        public static bool IsLoadedRewardedVideoOrInterstitial()
        {
            return client != null && (client.isLoaded((int)AdType.RewardedVideo) || client.isLoaded((int)AdType.Interstitial));
        }

        public static void ShowBanner()
        {
            IsBanner = client != null && client.show((int)AdType.Banner);
        }

        /// <summary>
        /// Hides the banner; IsBanner is left to the caller.
        /// </summary>
        public static void HideAd()
        {
            if (client != null)
                client.hide((int)AdType.Banner);
        }

        private static bool Show(AdType type, Action callback)
        {
            if (client == null || !client.show((int)type))
                return false;

            if (AdShow != null)
                AdShow(type);
            if (callback != null)
                callback();
            return true;
        }
    }
}
