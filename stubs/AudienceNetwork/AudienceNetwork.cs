// Stand-in for the Audience Network Unity SDK and its NativeAdScene: no ad service, answers at once;
// an interstitial is closed a frame after it shows.
#pragma warning disable 9113
using System.Collections;
using UnityEngine;
using AdStandIns;

namespace AudienceNetwork
{
    public delegate void FBAdViewBridgeCallback();
    public delegate void FBAdViewBridgeErrorCallback(string error);
    public delegate void FBInterstitialAdBridgeCallback();
    public delegate void FBInterstitialAdBridgeErrorCallback(string error);

    public enum AdSize { BANNER_HEIGHT_50 }

    public enum AdPosition { TOP }

    public class AdView(string placementId, AdSize size)
    {
        public FBAdViewBridgeCallback AdViewDidLoad, AdViewWillLogImpression, AdViewDidClick;
        public FBAdViewBridgeErrorCallback AdViewDidFailWithError;
        bool disposed;

        public static implicit operator bool(AdView v)
        {
            return (object)v != null && !v.disposed;
        }

        public void Register(GameObject gameObject)
        {
        }

        public void LoadAd()
        {
            if (AdFill.Load("AudienceNetwork", "banner " + placementId, AdFill.AudienceNetwork))
            {
                AdViewDidLoad?.Invoke();
            }
            else
            {
                AdViewDidFailWithError?.Invoke("No fill");
            }
        }

        public bool Show(AdPosition position)
        {
            if (disposed)
            {
                return false;
            }
            AdFill.Log("AudienceNetwork", "show banner " + position);
            return true;
        }

        public void Dispose()
        {
            AdFill.Log("AudienceNetwork", "dispose banner");
            disposed = true;
        }
    }

    public class InterstitialAd(string placementId)
    {
        public FBInterstitialAdBridgeCallback InterstitialAdDidLoad, InterstitialAdWillLogImpression, InterstitialAdDidClick, interstitialAdDidClose, interstitialAdActivityDestroyed;
        public FBInterstitialAdBridgeErrorCallback InterstitialAdDidFailWithError;
        bool loaded;
        MonoBehaviour bridge;

        // Callbacks come through the registered object, as the SDK's do.
        public void Register(GameObject gameObject)
        {
            bridge = gameObject.GetComponent<MonoBehaviour>();
        }

        public void LoadAd()
        {
            loaded = AdFill.Load("AudienceNetwork", "interstitial " + placementId, AdFill.AudienceNetwork);
            if (loaded)
            {
                InterstitialAdDidLoad?.Invoke();
            }
            else
            {
                InterstitialAdDidFailWithError?.Invoke("No fill");
            }
        }

        public bool Show()
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            AdFill.Log("AudienceNetwork", "show interstitial");
            InterstitialAdWillLogImpression?.Invoke();
            bridge.StartCoroutine(CloseLater());
            return true;
        }

        // The player closes the ad on a later frame.
        IEnumerator CloseLater()
        {
            yield return null;
            interstitialAdDidClose?.Invoke();
        }

        public void Dispose()
        {
            AdFill.Log("AudienceNetwork", "dispose interstitial");
            loaded = false;
        }
    }

    public class NativeAdScene : MonoBehaviour
    {
        public static NativeAdScene instance;
        public bool adShown;

        void Awake()
        {
            instance = this;
        }

        public void ShowAd()
        {
            adShown = AdFill.Load("AudienceNetwork", "native", AdFill.AudienceNetwork);
            if (adShown)
            {
                AdFill.Log("AudienceNetwork", "show native");
            }
        }
    }
}
