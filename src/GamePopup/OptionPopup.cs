using System.Collections;
using UnityEngine;
using GamePopup;


namespace GamePopup
{
	public class OptionPopup : BasicPopup
	{
		/// <summary>
		/// Order matters: index i is cast to SettingOption and is read from bit i of the state
		/// mask.
		/// </summary>
		public UIButton[] btn_Options;
		/// <summary>
		/// The sprite names used for the on and off look of every option button.
		/// </summary>
		public string spNameOn; 
		public string spNameOff;

		public OptionPopup ()
		{
			
		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Option;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Needs a UIEventListener on each option button; OnDisable removes the same handler.
			foreach(UIButton btn in btn_Options)
				btn.GetComponent<UIEventListener>().onPress+= HandleOnPressOption;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			foreach(UIButton btn in btn_Options)
				btn.GetComponent<UIEventListener>().onPress-= HandleOnPressOption;
		}

		private void HandleOnPressOption (GameObject go, bool state)
		{
			// state is true on press and false on release; only the release runs an option.
			if (state)
			{
				AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
			}
			else
			{
				// Finds the released button's index. A GameObject that is not in the array does
				// nothing.
				for(int i = 0 ; i < btn_Options.Length ;++i)
					if(btn_Options[i].gameObject == go)
						OnClickSettingOption((GameGlobal.SettingOption)i);
			}
		}

		private void OnClickSettingOption(GameGlobal.SettingOption option)
		{
			switch (option)
			{
			case GameGlobal.SettingOption.Music:				// Music Setting
				// The bool returned by SwitchGameSettingState becomes the button's new on state,
				// and then the owner is told which option changed.
				SetButtonState((int)GameGlobal.SettingOption.Music,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.Music));
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.Music);
				break;
			case GameGlobal.SettingOption.SFX:					// SFX Setting
				SetButtonState((int)GameGlobal.SettingOption.SFX,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.SFX));
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.SFX);
				break;
			case GameGlobal.SettingOption.ControlSwitch:		// SwitchState
				SetButtonState((int)GameGlobal.SettingOption.ControlSwitch,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.ControlSwitch));
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.ControlSwitch);
				break;
			case GameGlobal.SettingOption.FBLogout:				// FB Login/Logout
				// Logout updates the account board and shows the off sprite at once. Login is
				// asynchronous: it opens a loading popup and does the rest inside FBManager's
				// callback.
				if(FBManager.IsLoggedIn())
				{
					FBManager.Logout ();
					GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
					SetButtonState((int)GameGlobal.SettingOption.FBLogout,false);
					callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.FBLogout);
				}
				else
				{
					int loadingID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
					FBManager.Login(delegate(int intValue) {
						GamePrepareManager.Instance.PopupController.CloseByID(loadingID);
						// NoNetwork and Error show a localized message; for Login the account
						// board is refreshed.
						switch((FBManager.FBLoginState)intValue)
						{
						case FBManager.FBLoginState.Login:
							GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
							break;
						case FBManager.FBLoginState.NoNetwork:
							GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET"));
							break;
						case FBManager.FBLoginState.Error:
							GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR"));
							break;
						}
						GamePrepareManager.Instance.PopupController.CloseByID(loadingID);
						// The button shows on only for a Login result, and the callback reports
						// FBLogin rather than FBLogout.
						SetButtonState((int)GameGlobal.SettingOption.FBLogout,intValue == (int)FBManager.FBLoginState.Login);
						callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.FBLogin);
					});
				}
				break;
			// Opening, Crdits and Languages hold no state here; they only notify the owner.
			case GameGlobal.SettingOption.Opening:				// Start Tutorial
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.Opening);
				break;
			case GameGlobal.SettingOption.Notification:			// notification
				SetButtonState((int)GameGlobal.SettingOption.Notification,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.Notification));
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.Notification);
				break;
			case GameGlobal.SettingOption.Crdits:				// Credits
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.Crdits);
				break;
			case GameGlobal.SettingOption.Languages:			// Languages
				callback(id,PopupState.EventTrigged,(int)GameGlobal.SettingOption.Languages);
				break;
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			if(pPopupData.ContainsKey(POPUP_KEY.OPTION_STATES))
			{
				// The value must be a boxed int, or the unboxing cast throws.
				int value = (int)pPopupData[POPUP_KEY.OPTION_STATES];
				SetButtonStates(value);
			}
		}

		public void SetButtonStates(int stateValue)
		{
			for(int i = 0 ; i < btn_Options.Length ; ++i)
			{
				// Bit i sets button i. For example, 5 (binary 101) turns buttons 0 and 2 on and
				// button 1 off.
				SetButtonState(i,((stateValue>>i)&1) == 1);
			}
		}

		private void SetButtonState(int idx,bool state)
		{
			btn_Options[idx].normalSprite = state?spNameOn:spNameOff;
		}
	}
}
