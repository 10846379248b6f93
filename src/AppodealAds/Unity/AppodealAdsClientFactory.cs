/*
 * Supplies the Appodeal client through a static method that always returns the Android
 * implementation, whatever the platform.
 */
using AppodealAds.Unity.Android;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity
{
    internal class AppodealAdsClientFactory
    {

        public AppodealAdsClientFactory(){}
        internal static IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AndroidAppodealClient();
        }
    }
}
