// Stand-in for the AppLovin ads plug-in: no ad network. Each call sends the listener object the events the
// plug-in would (loaded banner, interstitial and rewarded video); an ad shown is closed at once.
using UnityEngine;

public static class AppLovin
{
    static string listener;
    static bool interstitialLoaded, videoLoaded;

    public static void SetSdkKey(string sdkKey) { }

    public static void SetUnityAdListener(string gameObjectName) => listener = gameObjectName;

    public static void InitializeSdk() { }

    public static void ShowAd(float x, float y)
    {
        Debug.Log("Ad: banner");
        Send("LOADEDBANNER");
    }

    public static void PreloadInterstitial(string placement)
    {
        interstitialLoaded = true;
        Send("LOADEDINTER");
    }

    public static bool HasPreloadedInterstitial(string placement) => interstitialLoaded;

    public static void ShowInterstitial()
    {
        interstitialLoaded = false;
        Debug.Log("Ad: interstitial");
        Send("DISPLAYEDINTER");
        Send("HIDDENINTER");
    }

    public static void LoadRewardedInterstitial(string placement)
    {
        videoLoaded = true;
        Send("LOADEDREWARDED");
    }

    public static bool IsIncentInterstitialReady(string placement) => videoLoaded;

    public static void ShowRewardedInterstitial()
    {
        videoLoaded = false;
        Debug.Log("Ad: rewarded video");
        Send("REWARDAPPROVED");
        Send("HIDDENREWARDED");
    }

    static void Send(string ev) => Engine.Find(listener)?.SendMessage("onAppLovinEventReceived", ev);
}
