using UnityEngine;

/// <summary>
/// Receives AppLovin events by method name, so it must stay on the GameObject named in
/// SetUnityAdListener.
/// </summary>
public class ApplovinCustomEvents : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
            // An ad was shown.
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            // Preloads the next interstitial after one closes, so ShowAppLovin has one ready.
            AppLovin.PreloadInterstitial();
            // Ad ad was closed.
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            // An interstitial ad was successfully loaded.
        }
        else if (string.Equals(ev, "LOADINTERFAILED"))
        {
            // Request for an interstitial ad has failed.
        }
        // A separate chain, so one event can match both an interstitial and a rewarded branch.
        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            // Reward has been validated.
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {

            // A rewarded video was successfully loaded.            
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            // Rewarded video failed to load.           
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            AppLovin.LoadRewardedInterstitial();
        }
    }

}
