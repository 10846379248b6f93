// Stand-in for the Appodeal ad SDK's Unity client (AppodealAds.Unity.Common.IAppodealAdsClient and
// AppodealAds.Unity.Android.AndroidAppodealClient), which can't be had here. Only the members that
// the game's ad code (Advertising.AdCernel) calls. No ad network is reached, so no ad ever loads:
// isLoaded answers false and show answers false.

namespace AppodealAds.Unity.Common
{
    /// <summary>
    /// The SDK's client: ad types are the SDK's bit flags (interstitial 3, bottom banner 8, rewarded video 128).
    /// </summary>
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        bool isLoaded(int adTypes);
        bool show(int adTypes);
        void hide(int adTypes);
    }
}

namespace AppodealAds.Unity.Android
{
    using AppodealAds.Unity.Common;

    /// <summary>
    /// The Android client. It reaches no ad network, so it loads nothing.
    /// </summary>
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        public void initialize(string appKey, int adTypes)
        {
        }

        public bool isLoaded(int adTypes)
        {
            return false;
        }

        /// <summary>Nothing is loaded, so nothing can be shown.</summary>
        public bool show(int adTypes)
        {
            return isLoaded(adTypes);
        }

        public void hide(int adTypes)
        {
        }
    }
}
