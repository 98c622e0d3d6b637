/*
 * Shows the selected hamster (a Spine skeleton) and sidekick (a tk2d sprite animation) in their
 * idle poses, and queues a popup with a banner for either one when its button is tapped. Setup
 * reads the saved selection indices, looks up each stats row and applies that row's skin. Button
 * handlers are hooked only while the board is enabled.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class CharacterBoard : UIBoard {
	public tk2dSpriteAnimator sidekick;
	public SkeletonAnimation hamster;
	
	public UIButton btn_hamster;
	public UIButton btn_sidekick;
	
	void OnEnable()
	{
		EventDelegate.Add (btn_hamster.onClick, OnClickHamster);
		EventDelegate.Add (btn_sidekick.onClick, OnClickSideKick);
	}
	
	void OnDisable()
	{
		EventDelegate.Remove (btn_hamster.onClick, OnClickHamster);
		EventDelegate.Remove (btn_sidekick.onClick, OnClickSideKick);
	}
	
	void OnClickHamster()
	{
		AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		
		Hashtable paraTemp = new Hashtable();
		paraTemp.Add (GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Hamster);
		paraTemp.Add (GamePopup.POPUP_KEY.SHOW_BANNER, true);
		// The completion callback is empty, so nothing on this board reacts when the popup closes.
		GamePrepareManager.Instance.PopupController.AddToQueue(paraTemp, delegate(int targetId, GamePopup.PopupState state, int returnVal) {
		});
	}
	
	void OnClickSideKick()
	{
		AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		
		Hashtable paraTemp = new Hashtable();
		paraTemp.Add (GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.SideKick);
		paraTemp.Add (GamePopup.POPUP_KEY.SHOW_BANNER, true);
		GamePrepareManager.Instance.PopupController.AddToQueue(paraTemp, delegate(int targetId, GamePopup.PopupState state, int returnVal) {
		});
		
	}

	public void Setup()
	{
		// Saved indices start at 0 while the rows are looked up by index plus one; index 0 asks
		// for row 1.
		GoogleFu.HamsterStatsRow dataTemp = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow (GameSaveManager.SelectedHamsterIDX+1);
		ChangeHamster (dataTemp._SKIN);
		
		// The sidekick uses the same plus-one mapping as the hamster.
		GoogleFu.SideKickStatsRow dataTemp2 = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRow (GameSaveManager.SelectedSideKickIDX+1);
		ChangeSideKick (dataTemp2._SKIN);
	}

	public void ChangeHamster(string skinID)
	{
		hamster.initialSkinName = skinID;
		// Reset is called after initialSkinName changes so the skeleton is rebuilt with the new
		// skin; idle is then set on track 0, looping.
		hamster.Reset ();
		hamster.state.SetAnimation (0, "Idle", true);
	}
	
	public void ChangeSideKick(string skinID)
	{
		// Clip names are the skin ID followed by "_idle", so each skin needs a clip with that
		// name.
		sidekick.Play (skinID + "_idle");
	}
}
