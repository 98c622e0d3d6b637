/*
 * Drives banner and interstitial ads from two switches, ShouldShowBanner and
 * ShouldShowInterstitial, which other code sets. Banners are created, shown, hidden and destroyed
 * through MoPubAndroid. Interstitials are cached and shown through CBBinding. SDK callbacks arrive
 * as events subscribed in OnEnable and update requested, ready and shown flags, which the public
 * methods check before calling the SDK. A coroutine started in Start can repeatedly destroy and
 * re-request a banner that is not on screen. Showing a Chartboost interstitial also opens a
 * loading popup, which is closed when the interstitial is dismissed.
 */
using UnityEngine;
using System.Collections;
using Chartboost;


public class AdManager: MonoBehaviour {

	/// <summary>
	/// Set by the first AdManager whose Start runs; later instances leave it unchanged, so Instance
	/// is null until that Start has run.
	/// </summary>
	private static AdManager _inst;

	public bool autoReloadBanner;

	/// <summary>
	/// Kept apart from bannerShowed so a banner that finishes loading later still follows the
	/// latest request.
	/// </summary>
	private bool shouldShowBanner;
	private bool shouldShowInterstitial;
	/// <summary>
	/// bannerRequested blocks a second createBanner while one is pending, bannerReady means a
	/// banner exists, and bannerShowed means it is visible; UnloadBannerAd clears all three.
	/// </summary>
	private bool bannerReady = false;
	/// <summary>
	/// Both the MoPub and the Chartboost interstitial callbacks write these interstitial flags,
	/// though only CBBinding caches and shows.
	/// </summary>
	private bool interstitialReady = false;
	private bool interstitialShowed = false;
	private bool bannerShowed = false;
	private bool bannerRequested = false;
	private bool interstitialRequested = false;

	public float bannerReloadInterval = 10f;
	
	string _mopubBannerAdUnitId = "YOUR_MOPUB_BANNER_AD_UNIT_ID";
	string _mopubInterstitialAdUnitId = "YOUR_MOPUB_INTERSTITIAL_AD_UNIT_ID";
	string _chartboostAppID = "YOUR_CHARTBOOST_APP_ID";
	string _chartboostSignature = "YOUR_CHARTBOOST_APP_SIGNATURE";

	/// <summary>
	/// Id of the loading popup opened in didShowInterstitialEvent, or -1 when none is tracked; ids
	/// of 0 or less are never closed.
	/// </summary>
	int loadingPopupId = -1;

	public static AdManager Instance
	{
		get
		{
			return _inst;
		}
	}

	public bool ShouldShowBanner
	{
		get
		{
			return this.shouldShowBanner;
		}
		// Acts only on a change of visibility: true with no visible banner goes through
		// ShowBanner, which loads first if nothing is ready, and false hides a visible banner.
		set
		{
			this.shouldShowBanner = value;
			if(this.shouldShowBanner)
			{
				if(!this.bannerShowed)
				{
					this.ShowBanner();
				}
			}
			else
			{
				if(this.bannerShowed)
				{
					this.HideBanner();
				}

			}
		}
	}

	public bool ShouldShowInterstitial
	{
		get
		{
			return this.shouldShowInterstitial;
		}
		// Shows only when an interstitial is cached and none has been shown yet; otherwise, if
		// nothing is cached, a cache request starts even when the value is false.
		set
		{
			this.shouldShowInterstitial = value;
			if(this.shouldShowInterstitial && !this.interstitialShowed && this.interstitialReady)
			{
				this.ShowInterstitialAd();
			}
			else if(!this.interstitialReady)
			{
				LoadInterstitialAd();
			}
		}
	}

	// Use this for initialization
	void Start () {
		if (_inst == null) {
			_inst = this;
		}

		this.ReportApplicationOpen();

		// The coroutine's first pass runs at once, so a banner is requested at startup without any
		// other call.
		if(this.autoReloadBanner)
		{
			StartCoroutine(this.WaitToReloadBanner(this.bannerReloadInterval));
		}

		// Keeps the manager and its event subscriptions alive across scene loads.
		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// Each pass destroys and re-requests the banner only while it is not visible, so a shown
	/// banner is never swapped out. With the default interval of 10, a loaded but hidden banner is
	/// replaced about every 10 seconds. Setting autoReloadBanner false ends the loop after the
	/// current wait.
	/// </summary>
	IEnumerator WaitToReloadBanner(float bannerReloadInterval)
	{
		while(this.autoReloadBanner)
		{
			if(!this.bannerShowed)
			{
				ReloadBannerAd();
			}
			yield return new WaitForSeconds(bannerReloadInterval);
		}
	
	}
	/// <summary>
	/// Each subscription here is removed in OnDisable, so disabling and re-enabling does not
	/// register handlers twice; CBBinding.init is paired with CBBinding.destroy the same way.
	/// </summary>
	void OnEnable()
	{		
		// Listen to all impression-related events
		MoPubAndroidManager.onAdLoadedEvent 	+= onAdLoadedEvent;
		MoPubAndroidManager.onAdFailedEvent 	+= onAdFailedEvent;
		MoPubAndroidManager.onAdClickedEvent 	+= onAdClickedEvent;
		MoPubAndroidManager.onAdExpandedEvent 	+= onAdExpandedEvent;
		MoPubAndroidManager.onAdCollapsedEvent 	+= onAdCollapsedEvent;

		// listen to all interstitial-related events
		MoPubAndroidManager.onInterstitialLoadedEvent		+= onInterstitialLoadedEvent;
		MoPubAndroidManager.onInterstitialFailedEvent		+= onInterstitialFailedEvent;
		MoPubAndroidManager.onInterstitialShownEvent		+= onInterstitialShownEvent;
		MoPubAndroidManager.onInterstitialClickedEvent	    += onInterstitialClickedEvent;
		MoPubAndroidManager.onInterstitialDismissedEvent	+= onInterstitialDismissedEvent;

		
		CBManager.didFailToLoadInterstitialEvent        +=  didFailToLoadInterstitialEvent;
		CBManager.didDismissInterstitialEvent           +=  didDismissInterstitialEvent;
		CBManager.didCloseInterstitialEvent             +=  didCloseInterstitialEvent;
		CBManager.didClickInterstitialEvent             +=  didClickInterstitialEvent;
		
		CBManager.didCacheInterstitialEvent             +=  didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent              +=  didShowInterstitialEvent;
		
		
		CBManager.didFailToLoadMoreAppsEvent            +=  didFailToLoadMoreAppsEvent;
		CBManager.didDismissMoreAppsEvent               +=  didDismissMoreAppsEvent;
		CBManager.didCloseMoreAppsEvent                 +=  didCloseMoreAppsEvent;
		CBManager.didClickMoreAppsEvent                 +=  didClickMoreAppsEvent;
		
		CBManager.didCacheMoreAppsEvent                 +=  didCacheMoreAppsEvent;
		CBManager.didShowMoreAppsEvent                  +=  didShowMoreAppsEvent;
		

		
		
		
		CBBinding.init(_chartboostAppID, _chartboostSignature);
	}
	
	void OnDisable()
	{
		// Remove all event handlers
		MoPubAndroidManager.onAdLoadedEvent 			-= onAdLoadedEvent;
		MoPubAndroidManager.onAdFailedEvent 			-= onAdFailedEvent;
		MoPubAndroidManager.onAdClickedEvent 			-= onAdClickedEvent;
		MoPubAndroidManager.onAdExpandedEvent 			-= onAdExpandedEvent;
		MoPubAndroidManager.onAdCollapsedEvent 			-= onAdCollapsedEvent;
		
		MoPubAndroidManager.onInterstitialLoadedEvent		-= onInterstitialLoadedEvent;
		MoPubAndroidManager.onInterstitialFailedEvent		-= onInterstitialFailedEvent;
		MoPubAndroidManager.onInterstitialShownEvent		-= onInterstitialShownEvent;
		MoPubAndroidManager.onInterstitialClickedEvent	    -= onInterstitialClickedEvent;
		MoPubAndroidManager.onInterstitialDismissedEvent	-= onInterstitialDismissedEvent;


		
		CBManager.didFailToLoadInterstitialEvent        -=  didFailToLoadInterstitialEvent;
		CBManager.didDismissInterstitialEvent           -=  didDismissInterstitialEvent;
		CBManager.didCloseInterstitialEvent             -=  didCloseInterstitialEvent;
		CBManager.didClickInterstitialEvent             -=  didClickInterstitialEvent;
		
		CBManager.didCacheInterstitialEvent             -=  didCacheInterstitialEvent;
		CBManager.didShowInterstitialEvent              -=  didShowInterstitialEvent;
		
		
		CBManager.didFailToLoadMoreAppsEvent            -=  didFailToLoadMoreAppsEvent;
		CBManager.didDismissMoreAppsEvent               -=  didDismissMoreAppsEvent;
		CBManager.didCloseMoreAppsEvent                 -=  didCloseMoreAppsEvent;
		CBManager.didClickMoreAppsEvent                 -=  didClickMoreAppsEvent;
		
		CBManager.didCacheMoreAppsEvent                 -=  didCacheMoreAppsEvent;
		CBManager.didShowMoreAppsEvent                  -=  didShowMoreAppsEvent;
		
		
		
		
		CBBinding.destroy();
	}


	void OnApplicationPause(bool paused)
	{

		CBBinding.pause(paused);

	}

	
	// Callback for when an ad has loaded for the first time
	void onAdLoadedEvent(string empty) 
	{		
		// Clearing bannerRequested lets LoadBannerAd send a new request after a later unload. A
		// banner that loads while ShouldShowBanner is false is hidden at once and stays loaded
		// until it is shown or reloaded.
		this.bannerRequested = false;
		this.bannerReady = true;

		if(this.shouldShowBanner)
		{

			this.ShowBanner();
		}
		else
		{
			this.HideBanner();
		}
	}
	
	// Callback for when an ad has failed to load
	void onAdFailedEvent(string empty)
	{
		// Resetting all three flags lets the next ShowBanner or reload pass call createBanner
		// again.
		this.bannerRequested = false;		
		this.bannerReady = false;
		this.bannerShowed = false;
	}
	
	// Callback for when the ad was clicked by the user
	void onAdClickedEvent(string empty)
	{
	}
	
	// Called when an ad expands to the entire screen due to a user action
	void onAdExpandedEvent(string empty)
	{
		
	}
	
	// Called when an ad collapses back to its original form
	void onAdCollapsedEvent(string empty)
	{
		// A collapsed banner counts as gone: it is destroyed, so the next ShowBanner or reload
		// requests a fresh one without leaving the old one behind.
		this.UnloadBannerAd();
	}
	
	// Callback for when an ad has loaded for the first time
	void onInterstitialLoadedEvent(string empty) 
	{					
		// Same handling as didCacheInterstitialEvent: mark ready, then show at once if an
		// interstitial was already asked for.
		this.interstitialRequested = false;
		this.interstitialReady = true;

		if(this.shouldShowInterstitial)
		{
			this.ShowInterstitialAd();
		}

	}
	
	// Callback for when an ad has failed to load
	void onInterstitialFailedEvent(string empty)
	{			
		this.interstitialRequested = false;
		this.interstitialReady = false;
	}
	
	// Callback for when the interstitial has been shown
	void onInterstitialShownEvent(string empty)
	{
		this.interstitialShowed = true;

	}
	
	
	// Callback for when the interstitial has been clicked by the user
	void onInterstitialClickedEvent(string empty)
	{
		
	}
	
	// Callback for when an interstitial has been dismissed
	void onInterstitialDismissedEvent(string empty)
	{
		
	}
	
	void didFailToLoadInterstitialEvent(string location, CBManager.CBImpressionError error)
	{

		// Without clearing interstitialRequested, the guard in LoadInterstitialAd would block
		// every later cache call.
		this.interstitialRequested = false;
		this.interstitialReady = false;
	}
	
	void didDismissInterstitialEvent(string location)
	{
		// Closes the popup opened in didShowInterstitialEvent and resets the id, so a repeated
		// dismiss closes nothing.
		if (loadingPopupId > 0) {
			GamePrepareManager.Instance.PopupController.CloseByID(loadingPopupId);
		}
		loadingPopupId = -1;
	}
	
	void didCloseInterstitialEvent(string location)
	{

	}
	
	void didClickInterstitialEvent(string location)
	{
	}
	
	void didCacheInterstitialEvent(string location)
	{
		// Shows straight away when ShouldShowInterstitial was set true while the cache request was
		// pending.
		this.interstitialRequested = false;
		this.interstitialReady = true;
		
		if(this.shouldShowInterstitial)
		{
			this.ShowInterstitialAd();
		}
	}
	
	void didShowInterstitialEvent(string location)
	{
		// Closes any popup left from an earlier show before opening a new one, so only one loading
		// popup is tracked at a time.
		if (loadingPopupId > 0) {
			GamePrepareManager.Instance.PopupController.CloseByID(loadingPopupId);
		}
		loadingPopupId = GamePrepareManager.Instance.PopupController.PopLoading(string.Empty);
		this.interstitialShowed = true;

	}
	
	
	void didFailToLoadMoreAppsEvent(CBManager.CBImpressionError error)
	{
	}
	
	void didDismissMoreAppsEvent()
	{
	}
	
	void didCloseMoreAppsEvent()
	{
	}
	
	void didClickMoreAppsEvent()
	{
	}
	
	void didCacheMoreAppsEvent()
	{
	}
	
	void didShowMoreAppsEvent()
	{
	}





	#region  Interface Method

	public void LoadBannerAd()
	{

		// Skipped while a request is pending or a banner exists, so repeated calls produce at most
		// one createBanner until a load, failure or unload clears the flags.
		if(!this.bannerRequested && !this.bannerReady)
		{
			MoPubAndroid.createBanner(_mopubBannerAdUnitId, MoPubAdPlacement.BottomCenter);
			this.bannerRequested = true;
		}

	}

	public void ReloadBannerAd()
	{

		// A ready banner is destroyed first because LoadBannerAd refuses to request while
		// bannerReady is true.
		if(this.bannerReady)
		{
			this.UnloadBannerAd();
		}
		LoadBannerAd();
	}


	public void UnloadBannerAd()
	{

		this.bannerShowed = false;
		this.bannerReady = false;
		this.bannerRequested = false;
		MoPubAndroid.destroyBanner();
	}

	
	public void ShowBanner()
	{
		// hideBanner(false) reveals the loaded banner. With none ready, a load is requested
		// instead, and onAdLoadedEvent shows it only if ShouldShowBanner is true.
		if(this.bannerReady)
		{
			this.bannerShowed = true;
			MoPubAndroid.hideBanner(false);
		}
		else
		{
			this.LoadBannerAd();
		}

	}

	public void HideBanner()
	{
		// Hides without destroying, so bannerReady stays true and ShowBanner can reveal the same
		// banner again.
		this.bannerShowed = false;
		MoPubAndroid.hideBanner(true);

	}

	public void SetBannerKeywords(string keys)
	{
		MoPubAndroid.setBannerKeywords(keys);
	}
	
	// Called from Start
	public void ReportApplicationOpen()
	{
		MoPubAndroid.reportApplicationOpen();
	}
	
	
	public void LoadInterstitialAd()
	{
		// Allows at most one cache request in flight, and sends none while an interstitial is
		// already cached.
		if(!this.interstitialRequested && !this.interstitialReady)
		{		
			this.interstitialRequested = true;
			CBBinding.cacheInterstitial("Default");
		}

	}
	
	
	public void ShowInterstitialAd()
	{
		// With nothing cached this only starts caching; didCacheInterstitialEvent shows it later
		// only if ShouldShowInterstitial is true.
		if(this.interstitialReady)
		{
			CBBinding.showInterstitial("Default");
		}
		else
		{
			this.LoadInterstitialAd();
		}

	}



	#endregion

}
