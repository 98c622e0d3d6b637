using System.Collections;
using UnityEngine;
using GamePopup;

namespace GamePopup
{
	public class RankPopup : BasicPopup
	{
		public UILabel lb_levelBonus;
		public UILabel lb_coin;
		public UILabel lb_gem;
		public UIButton btn_share;

		public RankPopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Rank;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Expects a UIEventListener on the share button; OnDisable removes the same handler.
			btn_share.GetComponent<UIEventListener>().onPress += HandleOnPressShare;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			btn_share.GetComponent<UIEventListener>().onPress -= HandleOnPressShare;
		}

		private void HandleOnPressShare (GameObject go, bool state)
		{
			if (state)
			{
				AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
			}
			else
			{
				// The null check means a popup opened without a callback ignores the share
				// release.
				if (callback != null)
				{
					callback(id, PopupState.EventTrigged,1);
				}
			}
		}



		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			// Each key is optional and must hold a boxed int. The bonus gets a percent sign, so 15
			// shows as "15%". The counts use N0 grouping, such as 12,500 in an en-US culture.
			if (pPopupData.ContainsKey(POPUP_KEY.S_BONUS)) {
				lb_levelBonus.text = ((int)pPopupData [POPUP_KEY.S_BONUS]).ToString ()+"%";
			}
			if (pPopupData.ContainsKey(POPUP_KEY.COIN)) {
				lb_coin.text = ((int)pPopupData[POPUP_KEY.COIN]).ToString("N0");
			}
			if (pPopupData.ContainsKey(POPUP_KEY.GEM)) {
				lb_gem.text = ((int)pPopupData[POPUP_KEY.GEM]).ToString("N0");
			}
		}
	}
}
