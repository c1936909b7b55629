// Stand-ins for the ad SDKs that AdsManager calls (Unity Ads, Heyzap, StartApp): they reach no
// network and show nothing; each call prints one line starting "Ad: ".
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool IsReady() => true;
        public static void Show() => Console.WriteLine("Ad: Unity Ads video");
    }
}

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) => Console.WriteLine("Ad: Heyzap started for " + publisherId);
    }

    public static class HZInterstitialAd
    {
        public static void Show() => Console.WriteLine("Ad: Heyzap interstitial");
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void init() => Console.WriteLine("Ad: StartApp init");
        public static void loadAd() => Console.WriteLine("Ad: StartApp ad loaded");
        public static void showSplash() => Console.WriteLine("Ad: StartApp splash");
    }
}
