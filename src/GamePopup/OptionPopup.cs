using System.Collections;
using UnityEngine;
using GamePopup;


namespace GamePopup
{
	/// <summary>
	/// Settings popup; each button's position in btn_Options must match the numeric value of
	/// GameGlobal.SettingOption.
	/// </summary>
	public class OptionPopup : BasicPopup
	{
		public UIButton[] btn_Options;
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
			foreach(UIButton btn in btn_Options)
				btn.GetComponent<UIEventListener>().onPress+= HandleOnPressOption;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			foreach(UIButton btn in btn_Options)
				btn.GetComponent<UIEventListener>().onPress-= HandleOnPressOption;
		}

		/// <summary>
		/// The press plays the sound, and the release picks the option by the button's index in the
		/// array.
		/// </summary>
		private void HandleOnPressOption (GameObject go, bool state)
		{
			if (state)
			{
				AudioManager.PlayInGameSFX(0);
			}
			else
			{
				for(int i = 0 ; i < btn_Options.Length ;++i)
					if(btn_Options[i].gameObject == go)
						OnClickSettingOption((GameGlobal.SettingOption)i);
			}
		}

		private void OnClickSettingOption(GameGlobal.SettingOption option)
		{
			// The event values sent to the callback do not follow the option order, so callers
			// must use these exact numbers: Music 0, SFX 1, Control 2, logout 3, Credits 4,
			// Notification 5, Opening 6, Languages 7, login result 8.
			switch (option)
			{
			case GameGlobal.SettingOption.Music:				// Music Setting
				// The save manager flips the setting and returns the new state, and that state
				// sets the button sprite.
				SetButtonState(0,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.Music));
				callback(id,PopupState.EventTrigged,0);
				break;
			case GameGlobal.SettingOption.SFX:					// SFX Setting
				SetButtonState(1,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.SFX));
				callback(id,PopupState.EventTrigged,1);
				break;
			case GameGlobal.SettingOption.ControlSwitch:		// SwitchState
				SetButtonState(2,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.ControlSwitch));
				callback(id,PopupState.EventTrigged,2);
				break;
			case GameGlobal.SettingOption.FBLogout:				// FB Login/Logout
				if(FBManager.IsLoggedIn())
				{
					FBManager.Logout ();
					GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
					SetButtonState(3,false);
					callback(id,PopupState.EventTrigged,3);
				}
				else
				{
					// Login is asynchronous, so a loading popup stays up until the result callback
					// arrives.
					int loadingID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
					FBManager.Login(delegate(int intValue) {
						GamePrepareManager.Instance.PopupController.CloseByID(loadingID);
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
						// Result value 1 is shown as logged in; any other result shows the button
						// as off.
						SetButtonState(3,intValue == 1);
						callback(id,PopupState.EventTrigged,8);
					});
				}
				break;
			case GameGlobal.SettingOption.Opening:				// Start Tutorial
				callback(id,PopupState.EventTrigged,6);
				break;
			case GameGlobal.SettingOption.Notification:			// notification
				SetButtonState(5,GameSaveManager.SwitchGameSettingState(GameGlobal.SettingOption.Notification));
				callback(id,PopupState.EventTrigged,5);
				break;
			case GameGlobal.SettingOption.Crdits:				// Credits
				callback(id,PopupState.EventTrigged,4);
				break;
			case GameGlobal.SettingOption.Languages:			// Languages
				callback(id,PopupState.EventTrigged,7);
				break;
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			if(pPopupData.ContainsKey(POPUP_KEY.OPTION_STATES))
			{
				int value = (int)pPopupData[POPUP_KEY.OPTION_STATES];
				SetButtonStates(value);
			}
		}

		/// <summary>
		/// Bit i of stateValue sets button i. For example, 5 (binary 101) turns buttons 0 and 2 on
		/// and the rest off.
		/// </summary>
		public void SetButtonStates(int stateValue)
		{
			for(int i = 0 ; i < btn_Options.Length ; ++i)
			{
				SetButtonState(i,((stateValue>>i)&1) == 1);
			}
		}

		private void SetButtonState(int idx,bool state)
		{
			btn_Options[idx].normalSprite = state?spNameOn:spNameOff;
		}
	}
}
