/*
 * Drives the in-game HUD. It turns left and right button presses into indices 0 and 1, and shows
 * the coin and seed counters and the HP and kata timer bars. It also runs the pause menu with its
 * exit confirmation, a blinking time warning, a timed item prompt and full-screen fades. Pausing
 * stops any resume countdown and pauses the game through InGameManager, and Continue runs a
 * three-second countdown before unpausing. Listeners are added in OnEnable and removed in
 * OnDisable.
 */
using UnityEngine;
using System.Collections;

public class InGameUIController : MonoBehaviour {

	public BackGroundController bgController;
	
	public Transform coinPoint;
	public PulsateNumber coinNum;
	public PulsateNumber seedNum;
	
	public TimeLifeBar hpTimerBar;
	public TimeLifeBar kataTimerBar;

	public ItemStateBoard itemStateBoard;
	public UIEventListener btnLeftEventListener;
	public UIEventListener btnRightEventListener;
	public UIEventListener btnItemEventListener;
	public UIEventListener btnPauseEventListener;
	public UIEventListener btnContinueEventListener;
	public UIEventListener btnExitEventListener;
	public UIEventListener btnConfirmEventListener;
	public UIEventListener btnNoEventListener;
	public GameObject go_item;
	public UISprite sp_itemIcon;
	public tk2dSprite spFade;
	public Transform uiObjectHolder;
	
	public bool switchingTimerBar;
	public bool hpBarInFront = true;
	public bool showItem;
	
	bool useItem;
	bool switchControl;

	/// <summary>
	/// Raised with index 0 or 1 and the press state; which physical button gives which index
	/// depends on switchControl.
	/// </summary>
	public event GameDelegate.IntBoolDelegate OnUIButtonStateChange;
	
	GameDelegate.VoidDelegate fadeDelegate;
	IEnumerator fade;

	public UISprite[] timeDecors;
	public int decorSpace;
	public UISprite jumpIcon;
	public UISprite slideIcon;
	public TweenScale timeIconTweener;
	public TweenScale kataIconTweener;
	public UISprite warningLSprite;
	public UISprite warningRSprite;
	bool showWarning;

	public GameObject pausePanel;
	public UILabel pauseLabel;
	public UILabel lb_countDown;
	public UILabel lb_gameEnd;
	public string[] endGameLableKeys;
	bool showConfirm;
	void OnEnable()
	{
		btnLeftEventListener.onPress += HandleLeftButtonOnPress;
		btnRightEventListener.onPress += HandleRightButtonOnPress;
		btnItemEventListener.onClick += HandleOnClickItemButton;
		btnPauseEventListener.onClick += HandleOnClickPauseButton;
		btnContinueEventListener.onPress += HandleOnPressContinueButton;
		btnExitEventListener.onPress += HandleOnPressExitButton;
		btnConfirmEventListener.onPress += HandleOnPressConfirmButton;
		btnNoEventListener.onPress += HandleOnPressNoButton;
	}
	
	void OnDisable()
	{
		btnLeftEventListener.onPress -= HandleLeftButtonOnPress;
		btnRightEventListener.onPress -= HandleRightButtonOnPress;
		btnItemEventListener.onClick -= HandleOnClickItemButton;
		btnPauseEventListener.onClick -= HandleOnClickPauseButton;
		btnContinueEventListener.onPress -= HandleOnPressContinueButton;
		btnExitEventListener.onPress -= HandleOnPressExitButton;
		btnConfirmEventListener.onPress -= HandleOnPressConfirmButton;
		btnNoEventListener.onPress -= HandleOnPressNoButton;
	}
	
	/// <summary>
	/// The icon flips mirror the swapped index mapping used by the two press handlers.
	/// </summary>
	public void SetSwitchControl(bool state)
	{
		switchControl = state;
		if (switchControl) 
		{
			jumpIcon.flip = UIBasicSprite.Flip.Nothing;
			slideIcon.flip = UIBasicSprite.Flip.Both;
		} 
		else 
		{
			slideIcon.flip = UIBasicSprite.Flip.Nothing;
			jumpIcon.flip = UIBasicSprite.Flip.Both;
		}
	}

	void HandleLeftButtonOnPress (GameObject go, bool state)
	{
		if (OnUIButtonStateChange != null) 
		{
			if (switchControl) 
			{
				// With controls swapped, the left button reports index 1 and the right reports 0.
				OnUIButtonStateChange(1, state);
			}
			else
			{
				OnUIButtonStateChange(0, state);
			}
		}
	}
	
	void HandleRightButtonOnPress (GameObject go, bool state)
	{
		if (OnUIButtonStateChange != null) 
		{
			if (switchControl) 
			{
				OnUIButtonStateChange(0, state);
			}
			else
			{
				OnUIButtonStateChange(1, state);
			}
		}
	}
	
	void HandleOnClickItemButton (GameObject go)
	{
		// Only sets a flag; WaitToDisactiveItem checks it each frame.
		useItem = true;
	}
	
	void HandleOnClickPauseButton(GameObject go)
	{
		PauseInGame ();
	}

	public void PauseInGame()
	{
		// Stops a running resume countdown, so pausing mid-countdown does not let it unpause the
		// game later.
		StopCoroutine ("CountDownToResume");
		
		showConfirm = false;
		InGameManager.Instance.PauseInGame (true);
		lb_countDown.enabled = false;
		pausePanel.SetActive (true);
		pauseLabel.enabled = false;
		btnContinueEventListener.gameObject.SetActive (true);
		btnExitEventListener.gameObject.SetActive (true);
		// Restores the Continue and Exit pair and hides the confirmation pair, clearing any
		// half-finished exit prompt.
		btnConfirmEventListener.gameObject.SetActive (false);
		btnNoEventListener.gameObject.SetActive (false);
	}
	
	void HandleOnPressContinueButton (GameObject go, bool state)
	{
		// Acts only on release (state false), not on press.
		if (state) 
		{
			
		} 
		else 
		{
			ResumeGame();
		}
	}

	public void ResumeGame()
	{
		pausePanel.SetActive (false);
		// Started by name so PauseInGame can stop it by the same name.
		StartCoroutine ("CountDownToResume");
	}

	IEnumerator CountDownToResume()
	{
		int time = 3;
		lb_countDown.enabled = true;
		lb_countDown.text = time.ToString ();
		float t = 0f;
		while(time > 0)
		{
			// RealTime.deltaTime counts unscaled time, so the countdown advances even if pausing
			// stops scaled time.
			t += RealTime.deltaTime;
			if (t > 1f) 
			{
				// Each full second lowers the count and subtracting 1 from t keeps the leftover
				// fraction; the label shows 3, 2, 1 and is not rewritten at 0 because it is hidden
				// next.
				--time;
				if (time != 0) 
				{
					lb_countDown.text = time.ToString ();
				}
				--t;
			}
			yield return null;
		}
		lb_countDown.enabled = false;
		InGameManager.Instance.PauseInGame (false);
	}
	
	void HandleOnPressExitButton (GameObject go, bool state)
	{

		if (state) 
		{
			
		} 
		else 
		{
			// Release on Exit swaps Continue and Exit for the confirm pair and shows the question
			// label.
			pauseLabel.enabled = true;
			btnContinueEventListener.gameObject.SetActive (false);
			btnExitEventListener.gameObject.SetActive (false);
			btnConfirmEventListener.gameObject.SetActive (true);
			btnNoEventListener.gameObject.SetActive (true);
		}
	}
	

	void HandleOnPressNoButton (GameObject go, bool state)
	{
		// Unlike the other press handlers, this one runs on both press and release.
		pauseLabel.enabled = false;
		btnContinueEventListener.gameObject.SetActive (true);
		btnExitEventListener.gameObject.SetActive (true);
		btnConfirmEventListener.gameObject.SetActive (false);
		btnNoEventListener.gameObject.SetActive (false);
	}
	
	void HandleOnPressConfirmButton (GameObject go, bool state)
	{
		if (state) 
		{
			
		} 
		else 
		{
			// Unpauses before ending the game.
			InGameManager.Instance.PauseInGame (false);
			InGameManager.Instance.EndGame (false, false);
		}
	}
	
	public void ShowTimeWarning(bool state)
	{
		// Only a change of state acts, so repeated calls with the same value never start a second
		// blink coroutine.
		if (showWarning != state) 
		{
			showWarning = state;
			warningLSprite.alpha = 0f;
			warningRSprite.alpha = 0f;
			if (showWarning) 
			{
				StartCoroutine(IEnumeratorTimeWarning());
			}
		}
	}
	
	IEnumerator IEnumeratorTimeWarning()
	{
		float a = 0f;
		while(showWarning)
		{
			// PingPong takes alpha from 0 to 1 and back every two seconds; the loop ends when
			// ShowTimeWarning(false) clears showWarning.
			a = Mathf.PingPong(Time.time, 1f);
			warningLSprite.alpha = a;
			warningRSprite.alpha = a;
			yield return null;
		}
		warningLSprite.alpha = 0f;
		warningRSprite.alpha = 0f;
	}
	
	public void ShowInGameItem(ConsumablesType type, float delay, float time, GameDelegate.BoolDelegate callback)
	{
		if (type == ConsumablesType.DASHSTART) 
		{
			// Other item types keep whatever sprite name was set before.
			sp_itemIcon.spriteName = "DASHSTART";
		}
		else if(type == ConsumablesType.RESURRECT)
		{
			sp_itemIcon.spriteName = "REVIVE";
		}
		StartCoroutine (WaitToDisactiveItem (delay, time, callback));
	}
	
	IEnumerator WaitToDisactiveItem(float delay, float time, GameDelegate.BoolDelegate callback)
	{	
		// A zero delay skips the wait, so the prompt appears in the same frame.
		if (delay != 0) 
		{
			yield return new WaitForSeconds(delay);
		}
		showItem = true;
		go_item.SetActive (true);
		float t = 0f;
		// A tap in the frame that reaches the time limit still counts.
		while (t < time || useItem) 
		{
			t += Time.deltaTime;
			if (useItem) 
			{
				callback(true);
				break;
			}
			yield return null;
		}
		// On timeout the callback gets false; a tap already sent true and left the loop, so the
		// callback runs once either way.
		if (!useItem) 
		{
			callback(false);
		}
		// Clears the flag so the next prompt starts fresh.
		useItem = false;
		showItem = false;
		go_item.SetActive (false);
	}
	
	public void SwitchMode(bool kata)
	{
		timeIconTweener.enabled = !kata;
		// Scale is reset to one so a tween stopped midway does not leave the icon resized.
		timeIconTweener.cachedTransform.localScale = Vector3.one;
		kataIconTweener.enabled = kata;
		kataIconTweener.cachedTransform.localScale = Vector3.one;
		kataTimerBar.ActiveBarTween (kata);
	}
	
	public int Seed
	{
		// Setting writes TargetNum directly, while AddSeed and AddCoin go through
		// PulsateNumber.Add.
		get{ return seedNum.TargetNum;}
		set{ seedNum.TargetNum = value;}
	}
	
	public int Coin
	{
		get{ return coinNum.TargetNum;}
		set{ coinNum.TargetNum = value;}
	}
	
	public void AddCoin(int num)
	{
		coinNum.Add (num);
	} 
	
	public void AddSeed(int num)
	{
		seedNum.Add (num);
	}
	
	public void SetHPTimer(string icon,
	                       float maxTimeVal,
	                       float currentVal,
	                       float exVal,
	                       float barScale)
	{
		hpTimerBar.lifeIcon.spriteName = icon;
		hpTimerBar.lifeIcon.MakePixelPerfect ();

		hpTimerBar.SetMaxTime (maxTimeVal, barScale);
		hpTimerBar.UpdateTime (currentVal, exVal);
	}
	
	public void UpdateHPTimerBar(float timeVal, float exVal)
	{
		hpTimerBar.UpdateTime (timeVal, exVal);
	}
	
	public void SetKataTimer(float maxTimeVal,
	                         float currentVal,
	                         float exVal,
	                         float barScale)
	{
		kataTimerBar.SetMaxTime (maxTimeVal, barScale);
		kataTimerBar.UpdateTime (currentVal, exVal);
	}
	
	public void SetTimerDecors()
	{
		// Uses the narrower bar including frame edges; decor i shows only if (i+1)*decorSpace is
		// below it, so width 250 with spacing 60 shows decors 0 to 3.
		int barWidth = Mathf.Min (hpTimerBar.barMaxWidth+hpTimerBar.frameEdgeSize, kataTimerBar.barMaxWidth+kataTimerBar.frameEdgeSize);
		for(int i = 0; i < timeDecors.Length; ++i)
		{
			timeDecors[i].enabled = ((i+1)*decorSpace < barWidth);
		}
	}
	
	public void UpdateKataTimerBar(float timeVal, float exVal)
	{
		kataTimerBar.UpdateTime (timeVal, exVal);
	}
	
	public void FadeIn(GameDelegate.VoidDelegate callback)
	{
		// A fade still running is stopped, so two fades never overlap.
		if (fade != null) StopCoroutine (fade);
		spFade.color = Color.black;
		StartCoroutine (fade = UpdateFade (1f, 0f, 0.5f, callback));
	}
	
	public void FadeOut(GameDelegate.VoidDelegate callback)
	{
		if (fade != null) StopCoroutine (fade);
		spFade.color = Color.clear;
		StartCoroutine (fade = UpdateFade (0f, 1f, 0.5f, callback));
	}
	
	IEnumerator UpdateFade(float startVal, float endVal, float time, GameDelegate.VoidDelegate fadeDelegate)
	{
		float t = 0f;
		// rate makes t run from 0 to 1 over the given time; 0.5 seconds gives a rate of 2.
		float rate = 1f/time;
		while (t < 1f) 
		{
			t += Time.deltaTime*rate;
			// Color.black times the lerped value scales alpha too, so 0 is fully clear and 1 is
			// opaque black.
			spFade.color = Color.black*Mathf.Lerp(startVal, endVal, t);
			yield return null;
		}
		// Runs only when the fade finishes; a fade stopped by a newer one never calls its
		// callback.
		fadeDelegate();
	}
	
	public void LoadBG(GameBackGroundData bgData)
	{
		bgController.SetBackgrounds (bgData);
	}
	
	public void LoadBGWithFade(GameBackGroundData bgData, GameDelegate.VoidDelegate callback)
	{
		bgController.SetBackgroundsWithFade (bgData, callback);
	}
	
	public void ShowGameEndLable()
	{
		lb_gameEnd.bitmapFont = Localization.GetFont();
		// Random.Range with ints excludes the upper bound, so any key from 0 to Length-1 can be
		// chosen.
		lb_gameEnd.text = Localization.Get(endGameLableKeys[Random.Range(0, endGameLableKeys.Length)]);
		lb_gameEnd.enabled = true;
	}
}
