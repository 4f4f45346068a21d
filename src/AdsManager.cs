/*
 * Shows ads from several networks and gates them on two stored values: a GDPR consent choice and a
 * remove_ads flag. Awake marks consent as unset (-1). Start loads every network only when consent
 * is already 0 or 1; otherwise SetGDPRActivation records the dialog answer, passes it to
 * Chartboost, AppLovin and Unity Ads, and then calls InitAllAds. Show requests fall through a
 * chain: a missing Facebook interstitial goes to AdMob, and a missing AdMob or Unity ad goes to
 * AppLovin. A failed Facebook banner loads an AdMob banner instead. Ad objects sit in static
 * fields, and a static instance lets purchase code reach this object.
 */
using System.Collections;
using UnityEngine;
using GoogleMobileAds.Api;
using ChartboostSDK;
using AudienceNetwork;
using UnityEngine.Advertisements;

/// <summary>
/// Lives for the whole session through DontDestroyOnLoad. Every ad path except rewarded video does
/// nothing once PlayerPrefs remove_ads equals 1.
/// </summary>
public class AdsManager : MonoBehaviour
{
    //Rate_Us & MoreApps
    [Header("******Rate_Us & MoreApps******")]
    public string rateUsLink;
    public string moreAppsLink;

    /********AdMob********/
    private static BannerView bannerView;
    /// <summary>
    /// Also static. Unlike the banner, RequestInterstitial destroys it and builds a new one on
    /// every request.
    /// </summary>
    private static GoogleMobileAds.Api.InterstitialAd interstitial;
    bool isHandleEvents = false;
    /// <summary>
    /// Set by the first ShowChartBoost after it subscribes the Chartboost handlers, so later calls
    /// don't add them again. Without it, each handler would run once per earlier call; for example,
    /// one load failure after two calls would trigger ShowInterstitial twice.
    /// </summary>
    bool isHandlleChartboostEvent = false;

    /// <summary>
    /// Checked only in InitAllAds, outside the remove_ads check. AppLovin rewarded video is
    /// therefore still loaded for players who bought ad removal.
    /// </summary>
    [Header("******Check if rewarded Video is Required******")]
    public bool RewardedVideoActive;


    /// <summary>
    /// Affects only the AdMob banner and interstitial, swapping the platform id fields for fixed ad
    /// unit strings. The Facebook, Unity and AppLovin ids are used either way.
    /// </summary>
    [Header("******Enable for test ads******")]
    public bool TestAdsEnable;

    /// <summary>
    /// Left visible by Start while consent is unanswered, and hidden once SetGDPRActivation or
    /// Start finds an answer.
    /// </summary>
    public GameObject GDPRDialoge;

    /// <summary>
    /// Read in this order by PrivacyPolicy, so if more than one flag is true, the first one wins.
    /// </summary>
    public bool is3BeesGame;
    public bool is3CoderGame;
    public bool isTALDATEC;



    //?#################FB Ads#################
    private static AudienceNetwork.InterstitialAd interstitialAd_FB;
    /// <summary>
    /// Set by the Facebook interstitial load callback and cleared when that ad is shown.
    /// ShowInterstitial_FB relies on this flag rather than querying the SDK.
    /// </summary>
    private bool isLoaded;
    /// <summary>
    /// Lets the activity-destroyed callback tell a normal close from the ad screen going away
    /// without a close.
    /// </summary>
    private bool didClose;
    private static AudienceNetwork.AdView adView_FBbanner;
    //?#######################################


    //*******************Android Ad Ids
    [Header("******Android Ad ids******")]
    public string BannerAndroidId = string.Empty;
    public string InterstitialAndroidId = string.Empty;
    public string UnityAd_AndroidId = string.Empty;
    public string FB_Banner_AndroidID = string.Empty;
    public string FB_Interstitial_AndroidID = string.Empty;
    public string FB_NativeAd_AndroidID = string.Empty;

    [Header("Add Applovin android key in manifest file ")]
    public string applovinAndroidKey = "YOUR_APPLOVIN_SDK_KEY";

    [Header("******IOS Ad ids******")]
    public string BannerIOSId = string.Empty;
    public string InterstitialIOSId = string.Empty;
    public string UnityAd_IOSId = string.Empty;
    public string FB_Banner_IOSID = string.Empty;
    public string FB_Interstitial_IOSID = string.Empty;
    public string applovinIOSKey = "YOUR_APPLOVIN_SDK_KEY";


    string bees_PrivacyPloicyURL = "https://privacy.example/policy-a";
    string coder_PrivacyPloicyURL = "https://privacy.example/policy-b";
    string TALDATEC_PrivacyPloicyURL = "https://privacy.example/policy-c";

    public AudienceNetwork.AdPosition FB_BannerAdViewPosition = AudienceNetwork.AdPosition.TOP;
    /// <summary>
    /// Read by PurchaseHandler to destroy ads after a purchase.
    /// </summary>
    public static AdsManager instance = null;

    void Awake()
    {
        // Each Awake overwrites this, so it points at the most recently awakened AdsManager.
        instance = this;

        DontDestroyOnLoad(gameObject);

        // -1 means not yet asked. The HasKey check keeps an earlier 0 or 1 across launches, and
        // Start treats any other value as unanswered.
        if (!PlayerPrefs.HasKey("GDPRPolicy"))
        {
            PlayerPrefs.SetInt("GDPRPolicy", -1);
        }
    }

    public void SetGDPRActivation(bool isAgree)
    {
        // Agreeing unrestricts Chartboost data collection and sends consent true to AppLovin and
        // Unity Ads. AdMob reads the stored 1 later, in each request, to choose npa "0".
        if (isAgree == true)
        {
            PlayerPrefs.SetInt("GDPRPolicy", 1);
            Chartboost.restrictDataCollection(false);
            AppLovin.SetHasUserConsent("true");
            MetaData targetingData = new MetaData("gdpr");
            targetingData.Set("consent", "true");
            Advertisement.SetMetaData(targetingData);
        }
        else
        {
            PlayerPrefs.SetInt("GDPRPolicy", 0);
            Chartboost.restrictDataCollection(true);
            AppLovin.SetHasUserConsent("false");

            MetaData targetingData = new MetaData("gdpr");
            targetingData.Set("consent", "false");
            Advertisement.SetMetaData(targetingData);
        }
        // Ads load right after the answer is stored, because Start skipped InitAllAds while
        // consent was still -1.
        GDPRDialoge.SetActive(false);
        InitAllAds();
    }

    void Start()
    {

        // Only a stored answer (0 or 1) skips the dialog; -1 leaves it shown and loads nothing
        // yet.
        if (PlayerPrefs.GetInt("GDPRPolicy") == 0 || PlayerPrefs.GetInt("GDPRPolicy") == 1)
        {
            GDPRDialoge.SetActive(false);
            InitAllAds();
        }
    }

    public void InitAllAds()
    {
        // Starts every network in turn: the Facebook banner, an AdMob interstitial, Chartboost
        // auto-caching, AppLovin, Unity Ads, then a Facebook interstitial.
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            LoadBanner_FB();
            RequestInterstitial();
            Chartboost.setAutoCacheAds(true);
            InitApplovin();
            InitUnityAd();
            LoadInterstitial_FB();
        }

        // Runs even when remove_ads is 1, since rewarded video is kept for players who bought ad
        // removal.
        if (RewardedVideoActive)
        {
            InitApplovinRewardedVideo();
        }
    }

    public void ShowNativeAd_FB()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            // Relies on a NativeAdScene instance being present in the loaded scene.
            NativeAdScene.instance.ShowAd();
        }
    }

    //*************FB ads methods section ***********//
    public void LoadBanner_FB()
    {
        // Disposes any existing banner first, so repeated calls keep one Facebook banner instead
        // of stacking them.
        if (adView_FBbanner)
        {
            adView_FBbanner.Dispose();
        }
        Debug.Log("Loading Banner...");

        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            // The iOS id is used only on RuntimePlatform.IPhonePlayer; every other platform gets
            // the Android id.
            adView_FBbanner = new AudienceNetwork.AdView(Application.platform == RuntimePlatform.IPhonePlayer ? FB_Banner_IOSID : FB_Banner_AndroidID, AudienceNetwork.AdSize.BANNER_HEIGHT_50);
            adView_FBbanner.Register(gameObject);

            //set delegates for callback
            adView_FBbanner.AdViewDidLoad =
                delegate ()
                {
                    Debug.Log("Banner loaded.");
                    // The banner appears only once this load callback arrives, at
                    // FB_BannerAdViewPosition.
                    adView_FBbanner.Show(FB_BannerAdViewPosition);
                };

            adView_FBbanner.AdViewDidFailWithError = new FBAdViewBridgeErrorCallback(delegate (string error)
            {
                Debug.Log("Banner failed to load with error: " + error);
                // On failure, the Facebook banner is dropped and an AdMob banner is requested in
                // its place.
                adView_FBbanner.Dispose();
                adView_FBbanner = null;
                RequestBanner();

            });

            adView_FBbanner.AdViewWillLogImpression = new FBAdViewBridgeCallback(delegate
            {
                Debug.Log("Banner logged impression.");
            });

            adView_FBbanner.AdViewDidClick = new FBAdViewBridgeCallback(delegate
            {
                Debug.Log("Banner clicked.");
            });
            // Initiate a request to load an ad.
            adView_FBbanner.LoadAd();
        }
    }

    public void LoadInterstitial_FB()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            Debug.Log("Loading interstitial ad...");
            // Creates a new object on each call. Callers that reload dispose the old one first, as
            // the close callback and ShowInterstitial_FB do.
            interstitialAd_FB = new AudienceNetwork.InterstitialAd(Application.platform == RuntimePlatform.IPhonePlayer ? FB_Interstitial_IOSID : FB_Interstitial_AndroidID);

            interstitialAd_FB.Register(gameObject);

            //set delegates for callback

            interstitialAd_FB.InterstitialAdDidLoad = new FBInterstitialAdBridgeCallback(delegate
            {
                Debug.Log("Interstitial ad loaded.");
                // didClose is reset as well, so the destroyed-activity check applies to this newly
                // loaded ad.
                isLoaded = true;
                didClose = false;
            }); interstitialAd_FB.InterstitialAdDidFailWithError = new FBInterstitialAdBridgeErrorCallback(delegate (string error)
            {
                Debug.Log("Interstitial ad failed to load with error: " + error);
            });

            interstitialAd_FB.InterstitialAdWillLogImpression = new FBInterstitialAdBridgeCallback(delegate
            {
                Debug.Log("Interstitial ad logged impression.");
            });

            interstitialAd_FB.InterstitialAdDidClick = new FBInterstitialAdBridgeCallback(delegate
            {
                Debug.Log("Interstitial ad clicked.");
            });

            interstitialAd_FB.interstitialAdDidClose = new FBInterstitialAdBridgeCallback(delegate
            {
                Debug.Log("Interstitial ad did close.");
                // Closing marks the ad as closed, disposes it, and starts loading the next one, so
                // a later show can find isLoaded true.
                didClose = true;
                if (interstitialAd_FB != null)
                {
                    interstitialAd_FB.Dispose();
                }
                LoadInterstitial_FB();
            });

            interstitialAd_FB.interstitialAdActivityDestroyed = new FBInterstitialAdBridgeCallback(delegate
            {
                if (!didClose)
                {
                    Debug.Log("Interstitial activity destroyed without being closed first.");
                    Debug.Log("Game should resume.");
                }
            });

            // Initiate a request to load an ad.
            interstitialAd_FB.LoadAd();
        }
    }
    public void ShowInterstitial_FB()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            // If no Facebook ad is ready, it disposes the old object, starts a new load, and shows
            // AdMob now. AdMob in turn falls back to AppLovin if it has nothing loaded.
            if (isLoaded)
            {
                interstitialAd_FB.Show();
                // Cleared at once, so a second call before the next load callback takes the
                // fallback path.
                isLoaded = false;
            }
            else
            {
                if (interstitialAd_FB != null)
                {
                    interstitialAd_FB.Dispose();
                }
                LoadInterstitial_FB();
                ShowInterstitial();
            }
        }
    }

    public IEnumerator DestroyAllAds()
    {
        // Runs as a coroutine started by PurchaseHandler after remove_ads is set, and destroys
        // only after this 0.15 second wait.
        yield return new WaitForSeconds(0.15f);

        if (bannerView != null)
        {
            Debug.Log("destroy admob banner");
            bannerView.Hide();
            bannerView.Destroy();

        }
        if (interstitial != null)
        {
            Debug.Log("destroy admob interstitial");
            interstitial.Destroy();
        }
        if (adView_FBbanner)
        {
            Debug.Log("destroy FB Banner");
            adView_FBbanner.Dispose();
        }
    }
    //************** FB ADS methods Ends**********//




    //*************Unity ad Section****************//
    void InitUnityAd()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            // Uses the same platform rule as the other ids: the iOS key only on IPhonePlayer.
            Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? UnityAd_IOSId : UnityAd_AndroidId);
        }
    }
    public void ShowUnityAd()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {

            // When ready, Unity shows its ad and initialize is called again. When not, it
            // re-initializes and shows an AppLovin interstitial instead.
            if (Advertisement.IsReady())
            {
                Advertisement.Show();
                InitUnityAd();
            }
            else
            {
                InitUnityAd();
                ShowAppLovin();
            }
        }
    }
    //************Unity Ad Section End*************//




    //*************Applovin Ad Section **************//
    void InitApplovin()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            AppLovin.InitializeSdk();
            // AppLovin events are sent to the listener named here; ApplovinCustomEvents preloads
            // again when an interstitial or rewarded ad is hidden.
            AppLovin.SetUnityAdListener("ApplovinCustomEvents");
            AppLovin.PreloadInterstitial();
        }
    }

    void InitApplovinRewardedVideo()
    {

        AppLovin.InitializeSdk();
        AppLovin.SetUnityAdListener("ApplovinCustomEvents");
        AppLovin.LoadRewardedInterstitial();

    }

    /// <summary>
    /// Returns readiness. A false result also starts a new rewarded load, so a later check can
    /// succeed.
    /// </summary>
    public bool CheckRewardedVideoIsAvailable()
    {
        if (AppLovin.IsIncentInterstitialReady())
        {
            return true;
        }
        else
        {
            InitApplovinRewardedVideo();
            return false;
        }
    }

    void ShowApplovinRewardedVideo()
    {
        // The next rewarded video is requested right after showing, so one may be ready for the
        // following call.
        AppLovin.ShowRewardedInterstitial();
        AppLovin.LoadRewardedInterstitial();
    }

    public void ShowRewardedVideo()
    {
        // When nothing is ready, this only starts a load and shows nothing, so the caller gets no
        // ad on this call.
        if (AppLovin.IsIncentInterstitialReady())
        {
            ShowApplovinRewardedVideo();
        }
        else
        {
            InitApplovinRewardedVideo();
        }
    }

    public void ShowAppLovin()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            AppLovin.ShowInterstitial();
        }

    }

    //*************Applovin Ad Section End*************//





    void SetChartboostEvents()
    {
        // Subscribes all six Chartboost callbacks to the handlers below. ShowChartBoost guards
        // this so it runs once.
        Chartboost.didInitialize += didInitialize;
        Chartboost.didFailToLoadInterstitial += didFailToLoadInterstitial;
        Chartboost.didDismissInterstitial += didDismissInterstitial;
        Chartboost.didCloseInterstitial += didCloseInterstitial;
        Chartboost.didClickInterstitial += didClickInterstitial;
        Chartboost.didCacheInterstitial += didCacheInterstitial;
    }
    /*
		CHARTBOOST
	*/

    public void ShowChartBoost()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            if (!isHandlleChartboostEvent)
            {
                SetChartboostEvents();
                isHandlleChartboostEvent = true;
            }


            Chartboost.showInterstitial(CBLocation.Default);
        }
    }

    void didInitialize(bool status)
    {
        Debug.Log(string.Format("didInitialize: {0}", status));
    }

    void didFailToLoadInterstitial(CBLocation location, CBImpressionError error)
    {
        Debug.Log(string.Format("didFailToLoadInterstitial: {0} at location {1}", error, location));
        // A Chartboost failure falls back to the AdMob interstitial, and from there to AppLovin.
        ShowInterstitial();
    }

    void didDismissInterstitial(CBLocation location)
    {
        Debug.Log("didDismissInterstitial: " + location);
    }

    void didCloseInterstitial(CBLocation location)
    {
        Debug.Log("didCloseInterstitial: " + location);
    }

    void didClickInterstitial(CBLocation location)
    {
        Debug.Log("didClickInterstitial: " + location);
    }

    void didCacheInterstitial(CBLocation location)
    {
        Debug.Log("didCacheInterstitial: " + location);
    }



    public void HideBanner()
    {
        // The AdMob banner is only hidden, but the Facebook banner is disposed, so it comes back
        // only through a new LoadBanner_FB.
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            if (bannerView != null)
            {
                bannerView.Hide();
            }
            if (adView_FBbanner)
            {
                adView_FBbanner.Dispose();
            }
        }
    }

    #region AdMob

    private void RequestBanner()
    {
        string adunitId = string.Empty;

        if (TestAdsEnable)
        {
            adunitId = "ca-app-pub-3940256099942544/6300978111";
        }
        else
        {
            adunitId = Application.platform == RuntimePlatform.IPhonePlayer ? BannerIOSId : BannerAndroidId;
        }

        // Created only on the first call. Later calls reload the same view, so a different ad unit
        // id chosen later does not replace it.
        if (bannerView == null)
        {
            bannerView = new BannerView(adunitId, GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Top);
        }
        AdRequest request = null;
        // Only a stored 1 asks for personalized ads (npa "0"); a decline (0) or no answer (-1)
        // sends npa "1".
        if (PlayerPrefs.GetInt("GDPRPolicy") == 1)
        {
            request = new AdRequest.Builder()
.AddExtra("npa", "0").Build();
        }
        else
        {
            request = new AdRequest.Builder()
.AddExtra("npa", "1").Build();
        }

        // Load the banner with the request. 
        bannerView.LoadAd(request);
        bannerView.Show();
    }
    private void RequestInterstitial()
    {
        string adUnitId = string.Empty;

        if (TestAdsEnable)
        {
            adUnitId = "ca-app-pub-3940256099942544/1033173712";
        }
        else
        {
            adUnitId = Application.platform == RuntimePlatform.IPhonePlayer ? InterstitialIOSId : InterstitialAndroidId;
        }

        // The previous interstitial is destroyed before it is replaced and the five handlers are
        // attached to the new one.
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new GoogleMobileAds.Api.InterstitialAd(adUnitId);
        interstitial.OnAdLoaded += HandleOnAdLoaded;
        interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoad;
        interstitial.OnAdOpening += HandleOnAdOpened;
        interstitial.OnAdClosed += HandleOnAdClosed;
        interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplication;
        AdRequest request = null;
        if (PlayerPrefs.GetInt("GDPRPolicy") == 1)
        {
            request = new AdRequest.Builder()
    .AddExtra("npa", "0").Build();
        }
        else
        {
            request = new AdRequest.Builder()
.AddExtra("npa", "1").Build();
        }
        interstitial.LoadAd(request);
    }
    public void ShowInterstitial()
    {
        if (PlayerPrefs.GetInt("remove_ads") != 1)
        {
            // A shown ad is followed at once by a new request. With nothing loaded, AppLovin is
            // shown and a request is still made.
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestInterstitial();
            }
            else
            {
                ShowAppLovin();
                RequestInterstitial();
            }
        }
    }

    public void HandleOnAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("Interstitialload success: " + args.ToString());
    }

    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Interstitial Failed to load: " + args.Message);
        // Fires for any failed AdMob interstitial load, including the one started by InitAllAds,
        // so an AppLovin interstitial can appear without a show request.
        ShowAppLovin();
    }

    public void HandleOnAdOpened(object sender, System.EventArgs args)
    {
        Debug.Log("Interstitial opens/Clicked: " + args.ToString());
    }

    public void HandleOnAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("Interstitial closed: " + args.ToString());
    }

    public void HandleOnAdLeavingApplication(object sender, System.EventArgs args)
    {
        Debug.Log("ad click caused the user to leave the application" + args.ToString());
    }

    #endregion


    public void RateUs()
    {
        Application.OpenURL(rateUsLink);
    }

    public void MoreApps()
    {
        Application.OpenURL(moreAppsLink);
    }
    public void PrivacyPolicy()
    {
        // If none of the three flags is set, no page is opened.
        if (is3BeesGame)
        {
            Application.OpenURL(bees_PrivacyPloicyURL);
        }
        else if (is3CoderGame)
        {
            Application.OpenURL(coder_PrivacyPloicyURL);
        }
        else if (isTALDATEC)
        {
            Application.OpenURL(TALDATEC_PrivacyPloicyURL);
        }
    }


}
