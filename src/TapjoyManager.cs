using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Connects to Tapjoy, converts earned points to gems and reports pay-per-action events.
/// </summary>
public class TapjoyManager : MonoBehaviour, ITapjoyEvent {
	
	private static string ENABLE_LOGGING_IOS = "TJC_OPTION_ENABLE_LOGGING";
	private static string ENABLE_LOGGING_ANDROID = "enable_logging";
	private string tapPointsLabel = string.Empty;
	private bool autoRefresh;
	private bool viewIsShowing;  // Set boolean when content view (banner ad, offerwall) has appeared or disappeared.
	private bool directPlayContent;
	private bool shouldTransition;
	private TapjoyEvent directPlayEvent;
	private TapjoyEvent sampleEvent;

	private string tapjoyAppId = "YOUR_TAPJOY_APP_ID";
	private string tapjoySecretKey = "YOUR_TAPJOY_SECRET_KEY";

	private string joe_reach_lv5 = "YOUR_ACTION_ID_JOE_REACH_LV5";
	private string reach_stage_2 = "YOUR_ACTION_ID_REACH_STAGE_2";
	private string reach_stage_3 = "YOUR_ACTION_ID_REACH_STAGE_3";
	private string reach_stage_4 = "YOUR_ACTION_ID_REACH_STAGE_4";
	private string return_next_day = "YOUR_ACTION_ID_RETURN_NEXT_DAY";

	void Start (){
		if (Application.platform == RuntimePlatform.Android){
			// Attaching the thread lets the plugin's Java calls run from this Unity thread.
			AndroidJNI.AttachCurrentThread ();
		}
		
		Dictionary<string,object> connectFlags = new Dictionary<string, object> ();
		if (Application.platform == RuntimePlatform.Android) {
			connectFlags.Add (ENABLE_LOGGING_ANDROID, true);
			TapjoyPlugin.RequestTapjoyConnect(tapjoyAppId, tapjoySecretKey, connectFlags);
		} else if (Application.platform == RuntimePlatform.IPhonePlayer) {
			connectFlags.Add (ENABLE_LOGGING_IOS, true);
			connectFlags.Add ("TJC_OPTION_COLLECT_MAC_ADDRESS", "1");
			TapjoyPlugin.RequestTapjoyConnect(tapjoyAppId, tapjoySecretKey, connectFlags);
		}
	
		// Requested on every platform, including the editor where no connect call was made.
		TapjoyPlugin.GetTapPoints ();	
	}

	void Awake () {
		// Subscribed in Awake so handlers are in place before Start issues the connect call.
		TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded += HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed += HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded += HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed += HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded += HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed += HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned += HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded += HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed += HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded += HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed += HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted += HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed += HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted += HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened += HandleViewOpened;
		TapjoyPlugin.viewClosed += HandleViewClosed;
		TapjoyPlugin.showOffersFailed += HandleShowOffersFailed;
	}

	// Send a pause signal to Tapjoy when the application pauses.
	void OnApplicationPause (bool pause) {
		// Send pause signal to Tapjoy.
		if (!shouldTransition) {
			// While an offerwall, video or event was opened by this class, pause signals are not
			// sent; the resume back from it ends the transition.
			if (pause) {
                    TapjoyPlugin.AppPause ();
			} else {
                    TapjoyPlugin.AppResume ();
                    // Points earned in another app surface when the game resumes.
                    TapjoyPlugin.GetTapPoints ();
			}
		} else if (!pause) {
			shouldTransition = false;
		}
	}
	
	void OnDisable () {
		// Unsubscribe from callbacks.
		TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
		TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
		TapjoyPlugin.getTapPointsSucceeded -= HandleGetTapPointsSucceeded;
		TapjoyPlugin.getTapPointsFailed -= HandleGetTapPointsFailed;
		TapjoyPlugin.spendTapPointsSucceeded -= HandleSpendTapPointsSucceeded;
		TapjoyPlugin.spendTapPointsFailed -= HandleSpendTapPointsFailed;
		TapjoyPlugin.awardTapPointsSucceeded -= HandleAwardTapPointsSucceeded;
		TapjoyPlugin.awardTapPointsFailed -= HandleAwardTapPointsFailed;
		TapjoyPlugin.tapPointsEarned -= HandleTapPointsEarned;
		TapjoyPlugin.getFullScreenAdSucceeded -= HandleGetFullScreenAdSucceeded;
		TapjoyPlugin.getFullScreenAdFailed -= HandleGetFullScreenAdFailed;
		TapjoyPlugin.getDisplayAdSucceeded -= HandleGetDisplayAdSucceeded;
		TapjoyPlugin.getDisplayAdFailed -= HandleGetDisplayAdFailed;
		TapjoyPlugin.videoAdStarted -= HandleVideoAdStarted;
		TapjoyPlugin.videoAdFailed -= HandleVideoAdFailed;
		TapjoyPlugin.videoAdCompleted -= HandleVideoAdCompleted;
		TapjoyPlugin.viewOpened -= HandleViewOpened;
		TapjoyPlugin.viewClosed -= HandleViewClosed;
		TapjoyPlugin.showOffersFailed -= HandleShowOffersFailed;
	}

	//Preload direct play only after we're connected to Tapjoy.
    public void HandleTapjoyConnectSuccess ()
    {
        // Create a TapjoyEvent object for your direct play event, start preloading.
        directPlayEvent = new TapjoyEvent ("video_unit", this);
        // Preload begins only after a successful connect, as the plugin needs a session.
        directPlayEvent.EnablePreload (true);
        directPlayEvent.Send ();
    }

	public void HandleTapjoyConnectFailed (){
	}
	
	/***************
	 * Tap Points
	 ******/
    private void HandleGetTapPointsSucceeded (int points)
    {
        tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints ();
    }

	public void HandleGetTapPointsFailed (){
	}
	
    public void HandleSpendTapPointsSucceeded (int points)
    {
        tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints ();
    }

	public void HandleSpendTapPointsFailed (){
	}
	
    public void HandleAwardTapPointsSucceeded ()
    {
        tapPointsLabel = "Total TapPoints: " + TapjoyPlugin.QueryTapPoints ();
    }

	public void HandleAwardTapPointsFailed (){
	}

	public void HandleTapPointsEarned (int points) {
		tapPointsLabel = "Currency Earned: " + points;
		
		// Earned points are spent back so the server balance is not converted twice.
		TapjoyPlugin.ShowDefaultEarnedCurrencyAlert ();
		SpendTapPoints (points);
        //give points
        GameSaveManager.CurrentGems += points;
        // Assumes the menu scene is active; GamePrepareManager.Instance must exist here.
        GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
	}
	
	/***************
	 * Full Screen Ads
	 ******/
	public void HandleGetFullScreenAdSucceeded () {
		TapjoyPlugin.ShowFullScreenAd ();
	}

	public void HandleGetFullScreenAdFailed () {
	}

	/***************
	 * Display Ads
	 ******/
	public void HandleGetDisplayAdSucceeded () {
		// A banner is not shown over an open content view.
		if(!viewIsShowing){
			TapjoyPlugin.ShowDisplayAd ();
        }
	}

	public void HandleGetDisplayAdFailed () {
	}
	
	/***************
	 * Video Ads
	 ******/
	public void HandleVideoAdStarted () {
	}

	public void HandleVideoAdFailed () {
	}

	public void HandleVideoAdCompleted () {
	}
	
	/***************
	 * Content-View Messages
	 ******/

	public void HandleViewOpened (TapjoyViewType viewType) {
		// Both opening and closing a view refresh the point balance, which is how offerwall
		// earnings arrive.
		GetTapPoints();
		
		viewIsShowing = true;
	}
	public void HandleViewClosed( TapjoyViewType viewType ) {
		GetTapPoints();
		
		viewIsShowing = false;
	}

	public void HandleShowOffersFailed () {
	}

	/***************
	 * Tapjoy Direct Play Callbacks
	 ******/
	public void SendEventSucceeded(TapjoyEvent tapjoyEvent, bool contentIsAvailable) {
		// Save whether content is available in your application
		if(tapjoyEvent.GetName() == directPlayEvent.GetName()){
			directPlayContent = contentIsAvailable;
		}
	}

	public void ContentIsReady(TapjoyEvent tapjoyEvent, int status) {
	}

	public void SendEventFailed(TapjoyEvent tapjoyEvent, string error) {
	}

	public void ContentDidAppear(TapjoyEvent tapjoyEvent) {
	}
	
	// Preload direct play for your next event.
	public void ContentDidDisappear(TapjoyEvent tapjoyEvent){
		// Create a TapjoyEvent object for your direct play event, start preloading.
		if(tapjoyEvent.GetName() == directPlayEvent.GetName()){
			// A played event is consumed, so a fresh one is built and preloaded for the next view.
			directPlayEvent = new TapjoyEvent ("video_unit", this);
			directPlayEvent.EnablePreload(true);
			directPlayEvent.Send();
			tapPointsLabel = "Loading next direct play event.";
		}
	}
	
	public void DidRequestAction(TapjoyEvent tapjoyEvent,TapjoyEventRequest request) {
		// Finish your request. If you don't call this, TapjoyEvents may hang due to playing content in the background.
		request.EventRequestCompleted ();
	}

	public void ResetTapPointsLabel () {
		tapPointsLabel = "Updating Tap Points...";
	}
	
	//
	// Tapjoy Methods
	//
	
	public void ShowOffers () {
		// Marks a transition so the pause that follows does not send AppPause.
		shouldTransition = true;
		TapjoyPlugin.ShowOffers ();
	}
	
    /// <summary>
    /// Loads the display ad.
    /// You should only call this method once, and only after your app has connected successfully to Tapjoy.
    /// </summary>
	public void LoadBannerAd () {
		TapjoyPlugin.GetDisplayAd ();
	}
	
    /// <summary>
    /// Hides the display ad.
    /// </summary>
	public void HideBannerAd () {
		TapjoyPlugin.HideDisplayAd ();
	}

    /// <summary>
    /// Toggles the auto refresh banner ad.
    /// Enable auto-refresh for display-ads may result in duplicate "GetDisplayAdSucceeded" callbacks within the refresh interval.
    /// </summary>
	public void ToggleAutoRefreshBannerAd () {
		autoRefresh = !autoRefresh;
		TapjoyPlugin.EnableDisplayAdAutoRefresh (autoRefresh);
	}
	
    /// <summary>
    /// Shows the play video ad.
    /// </summary>
	public void ShowPlayVideoAd () {
		// Depends on SendEventSucceeded having reported content; before that it always reports
		// none.
		if (directPlayContent) {
			// Direct Play Campaign Available
			
			// Check if content is ready to show.
			// If true, show it immediately.
			if(directPlayEvent.IsContentReady()){
				shouldTransition = true;
				// Play content.
				directPlayEvent.Show();
			} else {
				// Directplay Campaign Not Ready.
				tapPointsLabel = "Direct play video not ready to show.";
			}
		} else {
			// Direct Play Campaign Not Available
			tapPointsLabel = "No direct play video to show.";
		}
	}

	// Tapjoy Earned Points
	public void GetTapPoints (){
		TapjoyPlugin.GetTapPoints ();
		ResetTapPointsLabel ();
	}
	
	public void SpendTapPoints (int val) {
		TapjoyPlugin.SpendTapPoints (val);
		ResetTapPointsLabel ();
	}
	
	public void AwardTapPoints (int val) {
		TapjoyPlugin.AwardTapPoints (val);
		ResetTapPointsLabel ();
	}
	
    /// <summary>
    /// Sends the event.
    /// Create a sample event declaration.
    /// </summary>
    /// <param name="eventStr">Event string.</param>
	public void SendEvent (string eventStr) {
		sampleEvent = new TapjoyEvent (eventStr, this);
		if (sampleEvent != null) {
			//set auto present event after connect call is successful.
			//On Android, must be called before Send().
			sampleEvent.EnableAutoPresent (true);

			shouldTransition = true;
			sampleEvent.Send ();
		}
	}
	
	
	public void CompletePPAJoeReachLv5(){
			TapjoyPlugin.ActionComplete (joe_reach_lv5);
	}
	
	public void CompletePPAReachStage(int state){
		// Stage counts are cumulative: state 2 completes stage 2 and 3, state 3 or more completes
		// all three.
		if(state >0){
			TapjoyPlugin.ActionComplete (reach_stage_2);
		}
		
		if(state >1){
			TapjoyPlugin.ActionComplete (reach_stage_3);
		}
		
		if(state >2){
			TapjoyPlugin.ActionComplete (reach_stage_4);
		}
		
	}
	
	
	public void CompletePPAReturnNextDay(){
		TapjoyPlugin.ActionComplete (return_next_day);
	}
	
}
