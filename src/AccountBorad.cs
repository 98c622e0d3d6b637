/*
 * Shows the player's coin and gem totals, stamina and experience on a menu board, and opens the
 * shop from either add button. Setup sets the counters straight to the saved totals. UpdateBoard
 * later moves them toward newer saved totals with a sound, and UpdateExp pushes rank and progress
 * into the bar. Button handlers are attached in OnEnable and detached in OnDisable, so they exist
 * only while the board is active.
 */
using UnityEngine;
using System.Collections;

public class AccountBorad : UIBoard {
	public PulsateNumber coinNumber;
	public UIButton btn_addcoin;
	public PulsateNumber gemNumber;
	public UIButton btn_addgem; 
	public StaminaSlot staminaSlot;
	public ExpBar expBar;
	void OnEnable()
	{
		EventDelegate.Add(btn_addcoin.onClick, OnClickAddCoin);
		EventDelegate.Add(btn_addgem.onClick, OnClickAddGem);
	}
	
	void OnDisable()
	{
		EventDelegate.Remove(btn_addcoin.onClick, OnClickAddCoin);
		EventDelegate.Remove(btn_addgem.onClick, OnClickAddGem);
	}
	
	public void Setup()
	{
		// Assigns CurrentNum directly, unlike UpdateBoard, which goes through Add.
		coinNumber.CurrentNum = GameSaveManager.CurrentCoins;
		gemNumber.CurrentNum = GameSaveManager.CurrentGems;
		staminaSlot.Setup();
	}
	
	public void UpdateBoard ()
	{
		int tempCoin = GameSaveManager.CurrentCoins;
		int tempGem = GameSaveManager.CurrentGems;
		// Compares against and adds the gap to the target, so a count-up still running is
		// extended rather than restarted, and one already heading to the total is left alone.
		if (tempCoin != coinNumber.TargetNum) 
		{
			PlayAddCoinSFX();
			coinNumber.Add (tempCoin-coinNumber.TargetNum);
		}
		if (tempGem != gemNumber.TargetNum) 
		{
			// Gems get one coin sound, while coins get the repeated burst from PlayAddCoinSFX.
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			gemNumber.Add (tempGem-gemNumber.TargetNum);
		}

		// Stamina is set up again on every update, whether or not coins or gems changed.
		staminaSlot.Setup ();

	}
	
	void PlayAddCoinSFX()
	{
		// Plays the coin sound ten times, waiting 0.03 seconds after each.
		StartCoroutine (IEnumeratorPlayAddCoinSFX (10, 0.03f));
	}
	
	IEnumerator IEnumeratorPlayAddCoinSFX(int count, float interval)
	{
		for (int i=0; i<count; ++i) 
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.COIN);
			yield return new WaitForSeconds (interval);
		}
	}
	
	public void UpdateExp(int rank, int exp, int maxExp)
	{
		expBar.UpdateRank (rank);
		expBar.UpdateExp (exp, maxExp);
	}
	
	void OnClickAddCoin()
	{
		AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		GamePrepareManager.Instance.PopupController.PopShop ();
	}
	
	void OnClickAddGem()
	{
		AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		GamePrepareManager.Instance.PopupController.PopShop ();
	}
}
