// Stands in for the interstitial-ad plug-in (Chartboost.CBBinding calls, Chartboost.CBManager events).
// Each call is logged; no ad is ever delivered: a cache request answers with didFailToLoadInterstitialEvent.
using System;

namespace Chartboost
{
    public static class CBBinding
    {
        static void Log(string msg) { UnityEngine.Debug.Log("[Ads:interstitial] " + msg); }

        /// <summary>
        /// Both arguments are only logged here, and the signature not even that, while the real
        /// plug-in starts its session with the app id and signature.
        /// </summary>
        public static void init(string appId, string appSignature) { Log("init " + appId); }
        public static void destroy() { Log("destroy"); }
        public static void pause(bool paused) { Log("pause " + paused); }
        public static void showInterstitial(string location) { Log("showInterstitial " + location + ": nothing to show"); }

        public static void cacheInterstitial(string location)
        {
            Log("cacheInterstitial " + location + ": no ad available");
            if (CBManager.didFailToLoadInterstitialEvent != null)
                CBManager.didFailToLoadInterstitialEvent(location, CBManager.CBImpressionError.NoAdFound);
        }
    }

    public static class CBManager
    {
        public enum CBImpressionError { Internal, InternetUnavailable, NoAdFound }

        public static Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
        public static Action<string> didDismissInterstitialEvent, didCloseInterstitialEvent, didClickInterstitialEvent,
            didCacheInterstitialEvent, didShowInterstitialEvent;
        public static Action<CBImpressionError> didFailToLoadMoreAppsEvent;
        public static Action didDismissMoreAppsEvent, didCloseMoreAppsEvent, didClickMoreAppsEvent,
            didCacheMoreAppsEvent, didShowMoreAppsEvent;
    }
}
