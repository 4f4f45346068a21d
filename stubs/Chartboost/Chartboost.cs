// Stand-in for the Chartboost Unity SDK (ChartboostSDK): no ad service, answers at once.
#pragma warning disable 67
using AdStandIns;

namespace ChartboostSDK
{
    public enum CBImpressionError { NoAdFound }

    public class CBLocation(string name)
    {
        public static readonly CBLocation Default = new("Default");

        public override string ToString()
        {
            return name;
        }
    }

    public static class Chartboost
    {
        public static event System.Action<bool> didInitialize;
        public static event System.Action<CBLocation> didDismissInterstitial, didCloseInterstitial, didClickInterstitial, didCacheInterstitial;
        public static event System.Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;

        public static void restrictDataCollection(bool restrict)
        {
            AdFill.Log("Chartboost", "restrict data collection " + restrict);
        }

        public static void setAutoCacheAds(bool autoCache)
        {
            AdFill.Log("Chartboost", "auto cache " + autoCache);
        }

        public static void showInterstitial(CBLocation location)
        {
            if (AdFill.Chartboost)
            {
                AdFill.Log("Chartboost", "show interstitial " + location);
                didDismissInterstitial?.Invoke(location);
                didCloseInterstitial?.Invoke(location);
            }
            else
            {
                AdFill.Log("Chartboost", "no fill interstitial " + location);
                didFailToLoadInterstitial?.Invoke(location, CBImpressionError.NoAdFound);
            }
        }
    }
}
