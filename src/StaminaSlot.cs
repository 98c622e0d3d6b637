/*
 * Draws the stamina hearts and refills them over time against a saved UTC tick timestamp. Setup
 * picks the heart cap from login state and calls SetupHearts, which shows one sprite per heart
 * and, below the cap, calls ProcessAddHeart. That method either counts down to the saved time,
 * credits hearts earned while away, or schedules a fresh interval. Each finished countdown adds
 * one heart and loops back through SetupHearts, with pendingAdd keeping a single timer alive. The
 * add button trades one gem for a full refill.
 */
using UnityEngine;
using System;
using System.Collections;

public class StaminaSlot : MonoBehaviour
{
	public UISprite[] heartSpriteList;
	
	public UILabel lb_ex;
	
	public UIButton btn_add;
	
	public int maxHeart = 5;
	public int currentHeart;
	
	private bool pendingAdd = false;
	
	void OnEnable ()
	{
		EventDelegate.Add (btn_add.onClick, OnClickAdd);
	}
	
	void OnDisable ()
	{
		EventDelegate.Remove (btn_add.onClick, OnClickAdd);
		// A refill timer stops here; the next Setup starts it again from the saved time.
		StopAllCoroutines ();
		pendingAdd = false;
	}
	
	public void Setup ()
	{
		maxHeart = GameSaveManager.MaxHeartSlot;
		if (FBManager.IsLoggedIn ()) {
			maxHeart = GameSaveManager.MAX_HEART_FB;

			// heartSpriteList needs at least six entries. The sixth sprite's image and visibility
			// are set here by login state, and SetupHearts changes it only when maxHeart exceeds
			// five.
			heartSpriteList [5].spriteName = "UI_Main_lifebar03";
			heartSpriteList [5].MakePixelPerfect ();

			heartSpriteList [5].enabled = false;

		} else {
			maxHeart = GameSaveManager.MAX_HEART;

			heartSpriteList [5].spriteName = "UI_Main_lifebar04";
			heartSpriteList [5].MakePixelPerfect ();

			heartSpriteList [5].enabled = true;
		}

		heartSpriteList [5].MakePixelPerfect ();

		SetupHearts (GameSaveManager.CurrentStamina);
	}
	
	private void SetupHearts (int heartNum)
	{
		currentHeart = heartNum;
		for (int i = 0; i < maxHeart; i++) {
			// Heart i shows when more than i hearts remain, e.g. 3 hearts light indices 0 to 2.
			heartSpriteList [i].enabled = (currentHeart > i);
		}

		// lb_ex holds the countdown below the cap and an overflow count above it, e.g. 7 hearts
		// with a cap of 5 shows +2.
		lb_ex.enabled = (currentHeart != maxHeart);
		if (currentHeart < maxHeart) {
			ProcessAddHeart ();
		} else {
			if (pendingAdd) {
				pendingAdd = false;
				GameTimeManager.ResetAddStaminaTime ();
				StopAllCoroutines ();
			}
			if (currentHeart > maxHeart) {
				lb_ex.text = "+" + (currentHeart - maxHeart);
			}
		}
	}
	
	private void AddHeart (int num)
	{
		GameSaveManager.CurrentStamina += num;
		SetupHearts (GameSaveManager.CurrentStamina);
	}
	
	private void ProcessAddHeart ()
	{
		if (pendingAdd) {
			return;
		}
		pendingAdd = true;
		
		long addTimeTicks = GameTimeManager.GetNextAddStaminaTimeTicks ();
		DateTime nowDateTime = DateTime.UtcNow;
		DateTime addDateTime = new DateTime (addTimeTicks);
		// Saved ticks are compared with DateTime.UtcNow ticks, so the stored time is UTC. Zero
		// falls through to the last branch, which saves a full interval.
		if (addTimeTicks > nowDateTime.Ticks) {
			StartCoroutine (UpdateStaminaTimer (addDateTime, () => {
				pendingAdd = false;
				GameTimeManager.ResetAddStaminaTime ();
				AddHeart (1);
			}));
		} else if (addTimeTicks != 0) {
			// offline hearts
			TimeSpan offlineTime = nowDateTime - addDateTime;

			// The +1 counts the heart due at the saved time itself, e.g. 700 s overdue with a 300
			// s interval gives 2 + 1 = 3 hearts, capped at maxHeart.
			int offlineHeart = (int)(offlineTime.TotalSeconds / GameTimeManager.STAMINA_ADD_INTERVAL) + 1;
			int CurrentStamina = GameSaveManager.CurrentStamina;
			CurrentStamina = Mathf.Min (maxHeart, CurrentStamina + offlineHeart);
			GameSaveManager.CurrentStamina = CurrentStamina;
			
			// The rest of the current interval becomes the wait for the next heart; e.g. 700 s
			// overdue gives 300 - 700 % 300 = 200 s.
			int remainTimeSec = GameTimeManager.STAMINA_ADD_INTERVAL - (int)offlineTime.TotalSeconds % GameTimeManager.STAMINA_ADD_INTERVAL;
			GameTimeManager.SetNextAddStaminaTime (remainTimeSec);
			// Below max the flag is cleared so SetupHearts starts the countdown; at max it stays
			// set so SetupHearts drops the saved time.
			pendingAdd = CurrentStamina >= maxHeart;
			// Below the cap this re-enters ProcessAddHeart, which now finds a future time and
			// starts the countdown.
			SetupHearts (CurrentStamina);
		} else {
			addTimeTicks = GameTimeManager.SetNextAddStaminaTime (GameTimeManager.STAMINA_ADD_INTERVAL);
			addDateTime = new DateTime (addTimeTicks);
			StartCoroutine (UpdateStaminaTimer (addDateTime, () => {
				pendingAdd = false;
				GameTimeManager.ResetAddStaminaTime ();
				AddHeart (1);
			}));
		}
	}

	private IEnumerator UpdateStaminaTimer (DateTime timeToAdd, GameDelegate.VoidDelegate callback)
	{
		TimeSpan timeLeft = timeToAdd - DateTime.UtcNow;
		while (timeLeft.TotalSeconds > 0) {
			timeLeft = timeToAdd - DateTime.UtcNow;
			// Only the minute and second components are shown, refreshed every 0.1 s until the
			// time passes.
			lb_ex.text = "- " + timeLeft.Minutes.ToString ("00") + ":" + timeLeft.Seconds.ToString ("00");
			yield return new WaitForSeconds (0.1f);
		}
		if (callback != null) {
			callback ();
		}
	}
	
	private void OnClickAdd ()
	{
		FlurryManager.LogLifeButtonPressed ();
		AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		if (currentHeart < maxHeart) {
			Hashtable param = new Hashtable ();
			param.Add (GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
			param.Add (GamePopup.POPUP_KEY.MSG, "LIFE_REFILL");
			param.Add (GamePopup.POPUP_KEY.BTN_LABLE_1, "OK");
			param.Add (GamePopup.POPUP_KEY.ICON_LIST, "UI_Main_Heart");
			GamePrepareManager.Instance.PopupController.PopImmediate (param, (popId, pState, pReturnVal) => {
				if (pState == GamePopup.PopupState.EventTrigged) {
					GamePrepareManager.Instance.PopupController.CloseByID (popId);

					int currentGemLeft = GameSaveManager.CurrentGems;
					// Gems and hearts are checked again inside the callback, since they can change
					// while the confirm popup is open. One gem fills the hearts to the cap.
					if (currentGemLeft < 1) {
						GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency (GameCurrency.GEM, 1);
					} else if (currentHeart < maxHeart) {
						currentGemLeft -= 1;
						GameSaveManager.CurrentGems = currentGemLeft;
						GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad ();
						
						currentHeart = maxHeart;
						GameSaveManager.CurrentStamina = currentHeart;
						GamePrepareManager.Instance.PopupController.PopMsg (Localization.Get ("SYS_MSG_ENERGY_REFILL"));
						// Setup redraws at the cap, which also cancels the pending timer and
						// resets the saved refill time.
						Setup ();
					}
				}
			});
		} else {
			GamePrepareManager.Instance.PopupController.PopMsg ("SYS_MSG_ENERGY_FULL");
		}
	}
}
