// Stands in for the banner-ad plug-in (MoPubAndroid calls, MoPubAndroidManager events, MoPubAdPlacement).
// Each call is logged; no ad is ever delivered: a banner request answers with onAdFailedEvent on the next frame.
using System;

public enum MoPubAdPlacement { TopLeft, TopCenter, TopRight, Centered, BottomLeft, BottomCenter, BottomRight }

public static class MoPubAndroid
{
    static void Log(string msg) { UnityEngine.Debug.Log("[Ads:banner] " + msg); }

    public static void createBanner(string adUnitId, MoPubAdPlacement placement)
    {
        Log("createBanner " + adUnitId + " at " + placement + ": no ad available");
        UnityEngine.Engine.s_nextFrame += () => { if (MoPubAndroidManager.onAdFailedEvent != null) MoPubAndroidManager.onAdFailedEvent(""); };
    }

    public static void destroyBanner() { Log("destroyBanner"); }
    public static void hideBanner(bool shouldHide) { Log("hideBanner " + shouldHide); }
    public static void setBannerKeywords(string keywords) { Log("setBannerKeywords " + keywords); }
    public static void reportApplicationOpen() { Log("reportApplicationOpen"); }
}

public static class MoPubAndroidManager
{
    public static Action<string> onAdLoadedEvent, onAdFailedEvent, onAdClickedEvent, onAdExpandedEvent, onAdCollapsedEvent,
        onInterstitialLoadedEvent, onInterstitialFailedEvent, onInterstitialShownEvent, onInterstitialClickedEvent,
        onInterstitialDismissedEvent;
}
