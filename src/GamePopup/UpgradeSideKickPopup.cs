/*
 * Shows the upgrade offer for one sidekick in a purchase popup and performs the upgrade.
 * SetPopupData pulls the sidekick row from the popup data and looks up its saved level.
 * UpdateSidekickData then fills the name, description, badge, level, skill cooldown and price. A
 * successful purchase redraws from the row of the newly saved level, raises EventTrigged through
 * the callback, and closes the popup by its id.
 */
using UnityEngine;
using System.Collections;


namespace GamePopup
{
	public class UpgradeSideKickPopup : PurchasePopup
	{
		public UISprite sp_grade;
		public UILabel lb_level;
		public UILabel lb_skill;
		public UILabel lb_name;
		private GoogleFu.SideKickStatsRow sidekickData;

		public override PopupType GetPopupType ()
		{
			return PopupType.UpgradeSideKick;
		}

		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			
			sidekickData = (GoogleFu.SideKickStatsRow)pPopupData[POPUP_KEY.SIDEKICK_DATA];
			// The saved level, rather than the row passed in, picks among the new, next-level and
			// last-level layouts.
			int lv = GameSaveManager.GetSideKickLevel (sidekickData._SIDEKICKID);
			UpdateSidekickData (sidekickData, lv);
		}

		private void UpdateSidekickData (GoogleFu.SideKickStatsRow data, int level)
		{
			sidekickData = data;
	
			lb_name.text = Localization.Get (sidekickData._NAME);
			lb_desc.text = Localization.Get (sidekickData._UPGRADEDESC);
			// Two-digit grade padding, e.g. grade 12 gives UI_Icon_Badge12 and grade 4 gives
			// UI_Icon_Badge04.
			sp_grade.spriteName = "UI_Icon_Badge" + sidekickData._GRADE.ToString ("00");
	
			// Below level one the price comes from the price table keyed by sidekick id: level 0
			// shows the cost value with a coin or coupon icon, while negative levels show the gem
			// price.
			if (level < 1) {//for new upgrade
				lb_level.text = sidekickData._LEVEL + "";
				lb_skill.text = sidekickData._SKILLCD + "";
				GoogleFu.PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow (data._SIDEKICKID);
				if (level == 0) {
					lb_price.text = priceData._COSTVAL.ToString ("N0");
					if (priceData._COSTTYPE == (int)GameCurrency.COIN) {
						sp_currency.spriteName = "UI_Coins";
					} else {
						sp_currency.spriteName = "UI_Coupon";
					}
				} else {
					lb_price.text = priceData._GEM + "";
					sp_currency.spriteName = "UI_Gem";
				}
			} else if (CharacterManager.IsSideKickDefined (sidekickData._SIDEKICKID, level + 1)) {
				string nextId = CharacterManager.GetSideKickLevelID (sidekickData._SIDEKICKID, level + 1);
				GoogleFu.SideKickStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow (nextId);
				lb_level.text = sidekickData._LEVEL + "->" + nextLvData._LEVEL;
				lb_skill.text = sidekickData._SKILLCD + "->" + nextLvData._SKILLCD;
				// The price shown is the cost on the current level's row, not the next one.
				lb_price.text = sidekickData._COST.ToString ("N0");
			} else {
				lb_level.text = sidekickData._LEVEL + "";
				lb_skill.text = sidekickData._SKILLCD + "";
				btn_purchase.gameObject.SetActive (false);
			}
			
			sp_pic.spriteName = sidekickData._SKIN;
		}
	
		protected override void HandleOnClickPurchase ()
		{
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.PURCHASE);
	
			if (GamePrepareManager.Instance.CharacterManager.UpgradeSideKick (sidekickData._SIDEKICKID)) {
				//hide after upgrade
				int lv = GameSaveManager.GetSideKickLevel (sidekickData._SIDEKICKID);
				string lvId = CharacterManager.GetSideKickLevelID (sidekickData._SIDEKICKID, lv);
				GoogleFu.SideKickStatsRow data = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow (lvId);
				UpdateSidekickData (data, lv);

				if (callback != null) {
					//invoke call back before close
					callback (id, PopupState.EventTrigged, 0);
				}
				controller.CloseByID (id);
			}
		}
	}
}
