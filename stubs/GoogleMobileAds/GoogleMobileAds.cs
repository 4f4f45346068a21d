// Stand-in for the AdMob Unity SDK (GoogleMobileAds.Api): no ad service, answers at once.
#pragma warning disable 67, 9113
using System;
using AdStandIns;

namespace GoogleMobileAds.Api
{
    public enum AdSize { SmartBanner }

    public enum AdPosition { Top }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddExtra(string key, string value)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class BannerView(string adUnitId, AdSize size, AdPosition position)
    {
        bool loaded;

        public void LoadAd(AdRequest request)
        {
            loaded = AdFill.Load("AdMob", "banner " + adUnitId, AdFill.AdMob);
        }

        public void Show()
        {
            if (loaded)
            {
                AdFill.Log("AdMob", "show banner");
            }
        }

        public void Hide()
        {
            AdFill.Log("AdMob", "hide banner");
        }

        public void Destroy()
        {
            AdFill.Log("AdMob", "destroy banner");
            loaded = false;
        }
    }

    public class InterstitialAd(string adUnitId)
    {
        bool loaded;
        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public void LoadAd(AdRequest request)
        {
            loaded = AdFill.Load("AdMob", "interstitial " + adUnitId, AdFill.AdMob);
            if (loaded)
            {
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "No fill" });
            }
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                AdFill.Log("AdMob", "show interstitial");
                OnAdOpening?.Invoke(this, EventArgs.Empty);
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            AdFill.Log("AdMob", "destroy interstitial");
            loaded = false;
        }
    }
}
