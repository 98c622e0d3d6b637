// Stands in for the offerwall/points plug-in (TapjoyPlugin calls and events, TapjoyEvent, ITapjoyEvent,
// TapjoyEventRequest, TapjoyViewType). Each call is logged; no offer, no ad, no content and no points are
// ever delivered: a connect, points or load request answers with the plug-in's failure event, and the
// point balance is always 0.
using System;
using System.Collections.Generic;

public enum TapjoyViewType { FULLSCREEN_AD, DIALOG_AD, OFFERWALL_AD, DAILY_REWARD_AD }

public interface ITapjoyEvent
{
    void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable);
    void SendEventFailed(TapjoyEvent tapjoyEvent, string error);
    void ContentDidAppear(TapjoyEvent tapjoyEvent);
    void ContentDidDisappear(TapjoyEvent tapjoyEvent);
    void ContentIsReady(TapjoyEvent tapjoyEvent, int status);
    void DidRequestAction(TapjoyEvent tapjoyEvent, TapjoyEventRequest request);
}

public class TapjoyEventRequest
{
    public void EventRequestCompleted() { TapjoyPlugin.Log("EventRequestCompleted"); }
}

public class TapjoyEvent
{
    readonly string name;
    readonly ITapjoyEvent handler;

    public TapjoyEvent(string eventName, ITapjoyEvent handler) { name = eventName; this.handler = handler; }

    public string GetName() { return name; }
    public void EnablePreload(bool enable) { TapjoyPlugin.Log("event " + name + " EnablePreload " + enable); }
    public void EnableAutoPresent(bool enable) { TapjoyPlugin.Log("event " + name + " EnableAutoPresent " + enable); }
    public bool IsContentReady() { return false; }
    public void Show() { TapjoyPlugin.Log("event " + name + " Show: no content"); }

    /// <summary>
    /// The handler's SendEventFailed runs synchronously inside Send, and no other handler method is
    /// ever called; the real plug-in answers later, from the native side.
    /// </summary>
    public void Send()
    {
        TapjoyPlugin.Log("event " + name + " Send: no content");
        if (handler != null) handler.SendEventFailed(this, "no content available");
    }
}

public static class TapjoyPlugin
{
    public static Action connectCallSucceeded, connectCallFailed, getTapPointsFailed, spendTapPointsFailed,
        awardTapPointsSucceeded, awardTapPointsFailed, getFullScreenAdSucceeded, getFullScreenAdFailed,
        getDisplayAdSucceeded, getDisplayAdFailed, videoAdStarted, videoAdFailed, videoAdCompleted, showOffersFailed;
    public static Action<int> getTapPointsSucceeded, spendTapPointsSucceeded, tapPointsEarned;
    public static Action<TapjoyViewType> viewOpened, viewClosed;

    internal static void Log(string msg) { UnityEngine.Debug.Log("[Offers] " + msg); }

    /// <summary>
    /// The failure action runs before the call returns, whereas the real plug-in reports results
    /// later through native callbacks, so a caller's failure handler fires inside its own call.
    /// </summary>
    static void Fail(string call, Action failed)
    {
        Log(call + ": not available");
        if (failed != null) failed();
    }

    public static void RequestTapjoyConnect(string appId, string secretKey, Dictionary<string, object> flags) { Fail("RequestTapjoyConnect " + appId, connectCallFailed); }
    public static void GetTapPoints() { Fail("GetTapPoints", getTapPointsFailed); }
    public static int QueryTapPoints() { return 0; }
    public static void SpendTapPoints(int points) { Fail("SpendTapPoints " + points, spendTapPointsFailed); }
    public static void AwardTapPoints(int points) { Fail("AwardTapPoints " + points, awardTapPointsFailed); }
    public static void ShowDefaultEarnedCurrencyAlert() { Log("ShowDefaultEarnedCurrencyAlert"); }
    public static void ShowOffers() { Fail("ShowOffers", showOffersFailed); }
    public static void ShowFullScreenAd() { Fail("ShowFullScreenAd", getFullScreenAdFailed); }
    public static void GetDisplayAd() { Fail("GetDisplayAd", getDisplayAdFailed); }
    public static void ShowDisplayAd() { Log("ShowDisplayAd: nothing to show"); }
    public static void HideDisplayAd() { Log("HideDisplayAd"); }
    public static void EnableDisplayAdAutoRefresh(bool enable) { Log("EnableDisplayAdAutoRefresh " + enable); }
    public static void AppPause() { Log("AppPause"); }
    public static void AppResume() { Log("AppResume"); }
    public static void ActionComplete(string actionId) { Log("ActionComplete " + actionId); }
}
