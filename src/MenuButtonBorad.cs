/*
 * Runs a two-mode button bar. In play mode the main button shows the start icon and the side
 * button the back icon, which pulses; otherwise they show the next and free-gem icons. Each press
 * plays a sound, and each release raises OnClickButton with a ButtonID value. Releasing next or
 * back also switches the mode through a coroutine that shrinks both icons to zero height, swaps
 * the sprites, then grows them back. While that runs, the changing flag blocks next and back
 * presses and further switches.
 */
using UnityEngine;
using System.Collections;

public class MenuButtonBorad : UIBoard {
	
	//MenuButtonBorad UI Components
	[SerializeField] string[] buttonSPName;
	[SerializeField] UILableButton btn_next;
	[SerializeField] UILableButton btn_mission;
	[SerializeField] UILableButton btn_back;
	[SerializeField] TweenScale btnNackTweener;
	[SerializeField] UISprite sp_playBtnBG;
	[SerializeField] string playBtnBGName;
	[SerializeField] string nextBtnBGName;
	bool playMode;
	bool changing;

	//On Enable..
	void OnEnable () {
		btn_next.GetComponent<UIEventListener>().onPress += HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress += HandleOnPressMission;
		btn_back.GetComponent<UIEventListener>().onPress += HandleOnPressBack;
		// On enable the icon is set straight from the current mode, with no animation.
		btn_next.icon.spriteName = Localization.Get(buttonSPName[playMode ? (int)ButtonID.START : (int)ButtonID.NEXT]);
		// A swap cut off by a disable runs again, so the icons and the pulse end in the current mode.
		if (changing) { changing = false; ChangeMode(playMode); }
	}

	//On Disable ...
	void OnDisable () {
		btn_next.GetComponent<UIEventListener>().onPress -= HandleOnPressNext;
		btn_mission.GetComponent<UIEventListener>().onPress -= HandleOnPressMission;
		btn_back.GetComponent<UIEventListener>().onPress -= HandleOnPressBack;
		// Stopping mid-swap leaves changing true, which OnEnable then detects.
		StopAllCoroutines();
	}

	//button ID
	public enum ButtonID {START = 0, MISSION, FREEGEM, NEXT, BACK}
	public event GameDelegate.IntDelegate OnClickButton;

	//Changing boards
	public void ChangeMode( bool play ) {
		// A request made during a swap is dropped, not queued.
		if (changing) return;
		playMode = play;
		// The pulse is stopped and reset before the swap; the callback turns it back on only in
		// play mode.
		btnNackTweener.enabled = false;
		btnNackTweener.cachedTransform.localScale = Vector3.one;
		StartCoroutine( IEnumeratorChangeMode (0.2f, delegate () {
			btnNackTweener.enabled = playMode;
			btnNackTweener.cachedTransform.localScale = Vector3.one;
		}
		));
	}

	//Play and Stop change
	IEnumerator IEnumeratorChangeMode( float time, GameDelegate.VoidDelegate callback ) {
		changing = true;
		//Disappear
		float t = 0;
		// With time 0.2, rate is 5, so at 60 fps t grows by about 0.083 per frame, or about 12
		// frames per half. Mathf.Lerp clamps t past 1, so the last height is exactly 0.
		float rate = 1f / time;
		float next_from = btn_next.icon.height;
		float back_from = btn_back.icon.height;

		while (t<1f) {
			t+=Time.deltaTime*rate;
			btn_next.icon.height = (int)Mathf.Lerp(next_from, 0 , t);
			btn_back.icon.height = (int)Mathf.Lerp(back_from, 0 , t);
			yield return null;
		}
		if (playMode) {   
			btn_next.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_back.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
			sp_playBtnBG.spriteName = playBtnBGName;
		} else {
			btn_next.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.NEXT]);
			btn_back.icon.spriteName = buttonSPName[(int)ButtonID.FREEGEM];
			sp_playBtnBG.spriteName = nextBtnBGName;
		}
		// The new sprite's native height becomes the target of the grow phase.
		btn_next.icon.MakePixelPerfect();
		next_from = btn_next.icon.height;
		btn_next.icon.height = 0;
		btn_back.icon.MakePixelPerfect();
		back_from = btn_back.icon.height;
		btn_back.icon.height = 0;
		//Appear
		t = 0;
		while (t<1f) {
			t+=Time.deltaTime*rate;
			btn_next.icon.height = (int)Mathf.Lerp(0, next_from , t);
			btn_back.icon.height = (int)Mathf.Lerp(0, back_from , t);
			yield return null;
		}
		// Cleared before the callback, so the callback may start another swap.
		changing = false;
		callback();
	}

	// In Localize
	void OnLocalize () {
		// Reapplies the current mode's sprites at once, without the shrink-and-grow animation.
		if (playMode) {   
			btn_next.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.START]);
			btn_back.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.BACK]);
			sp_playBtnBG.spriteName = playBtnBGName;
		} else {
			btn_next.icon.spriteName = Localization.Get(buttonSPName[(int)ButtonID.NEXT]);
			btn_back.icon.spriteName = buttonSPName[(int)ButtonID.FREEGEM];
			sp_playBtnBG.spriteName = nextBtnBGName;
		}
	
	}
	#region Event

	//On Press on Playing button
	void HandleOnPressNext (GameObject go, bool state)	{
		if (changing) return;
		if (state) {
			AudioManager.PlayInGameSFX (AudioManager.ButtonSE.BUTTON_DECIDE);
		} else {
			if (OnClickButton != null) {
				// In next mode the release reports NEXT and switches to play mode, but only if
				// OnClickButton has a subscriber.
				if (playMode) OnClickButton((int)ButtonID.START); else {OnClickButton((int)ButtonID.NEXT); ChangeMode(true);}
			}
		}
	}
	
	//On Press on Mission button
	void HandleOnPressMission (GameObject go, bool state) {
		// Unlike next and back, mission presses are also handled during a swap.
		if (state) {
			AudioManager.PlayInGameSFX (AudioManager.ButtonSE.BUTTON_DECIDE);
		} else {
			if (OnClickButton != null) {
				OnClickButton((int)ButtonID.MISSION);
			}
		}
	}

	//On Press on FreeGem or Back button
	void HandleOnPressBack (GameObject go, bool state) {
		if (changing) return;
		if (state) {
			if (playMode) AudioManager.PlayInGameSFX (AudioManager.ButtonSE.BUTTON_BACK);
			else AudioManager.PlayInGameSFX (AudioManager.ButtonSE.BUTTON_DECIDE);
		} else {
			if (OnClickButton != null) {
				// In play mode the release reports BACK and switches back to next mode; otherwise
				// it reports FREEGEM.
				if (playMode) {OnClickButton((int)ButtonID.BACK); ChangeMode (false);} else OnClickButton((int)ButtonID.FREEGEM);
			}
		}
	}

	#endregion

}
