// Stand-in for the AppLovin Unity SDK: no ad service, sends its events at once to the listener object.
using UnityEngine;
using AdStandIns;

public static class AppLovin
{
    static string listener;
    static bool inter, rewarded;

    public static void InitializeSdk()
    {
        AdFill.Log("AppLovin", "initialize");
    }

    public static void SetUnityAdListener(string gameObjectName)
    {
        listener = gameObjectName;
    }

    public static void SetHasUserConsent(string consent)
    {
        AdFill.Log("AppLovin", "user consent " + consent);
    }

    public static void PreloadInterstitial()
    {
        inter = AdFill.Load("AppLovin", "interstitial", AdFill.AppLovin);
        Send(inter ? "LOADEDINTER" : "LOADINTERFAILED");
    }

    public static void ShowInterstitial()
    {
        if (Show("interstitial", ref inter))
        {
            Send("DISPLAYEDINTER");
            Send("HIDDENINTER");
        }
    }

    public static void LoadRewardedInterstitial()
    {
        rewarded = AdFill.Load("AppLovin", "rewarded", AdFill.AppLovin);
        Send(rewarded ? "LOADEDREWARDED" : "LOADREWARDEDFAILED");
    }

    public static bool IsIncentInterstitialReady()
    {
        return rewarded;
    }

    public static void ShowRewardedInterstitial()
    {
        if (Show("rewarded", ref rewarded))
        {
            Send("DISPLAYEDREWARDED");
            Send("REWARDAPPROVEDINFO");
            Send("HIDDENREWARDED");
        }
    }

    static bool Show(string kind, ref bool loaded)
    {
        AdFill.Log("AppLovin", loaded ? "show " + kind : "no " + kind + " ready");
        bool was = loaded;
        loaded = false;
        return was;
    }

    static void Send(string ev)
    {
        GameObject target = GameObject.Find(listener);
        if (target == null)
        {
            AdFill.Log("AppLovin", "no listener for " + ev);
            return;
        }
        target.SendMessage("onAppLovinEventReceived", ev);
    }
}
