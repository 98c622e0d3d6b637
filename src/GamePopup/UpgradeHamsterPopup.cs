/*
 * Shows the upgrade offer for one hamster in a purchase popup and carries out the upgrade.
 * SetPopupData reads the stats row from the popup data and the saved level, and passes both to
 * UpdateHamsterData, which fills the name, description, badge, level, lifetime and price. On a
 * purchase click the character manager is asked to upgrade. On success the row for the new saved
 * level is redrawn, the caller's callback gets EventTrigged, and the popup closes.
 */
using UnityEngine;
using System.Collections;

namespace GamePopup
{
	public class UpgradeHamsterPopup : PurchasePopup
	{
		public UISprite sp_grade;
		public UILabel lb_level;
		public UILabel lb_time;
		public UILabel lb_name;
		private GoogleFu.HamsterStatsRow hamsterData;

		public override PopupType GetPopupType ()
		{
			return PopupType.UpgradeHamster;
		}

		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			
			hamsterData = (GoogleFu.HamsterStatsRow)pPopupData[POPUP_KEY.HAMSTER_DATA];
			// The saved level, not the row's own level field, decides which layout
			// UpdateHamsterData shows.
			int lv = GameSaveManager.GetHamsterLevel (hamsterData._HAMSTERID);
			UpdateHamsterData (hamsterData, lv);
		}

		private void UpdateHamsterData (GoogleFu.HamsterStatsRow data, int level)
		{
			hamsterData = data;
	
			lb_name.text = Localization.Get (hamsterData._NAME);
			lb_desc.text = Localization.Get (hamsterData._UPGRADEDESC);
			// The grade is zero-padded to two digits, e.g. grade 3 gives UI_Icon_Badge03.
			sp_grade.spriteName = "UI_Icon_Badge" + hamsterData._GRADE.ToString ("00");
	
			// Levels below one show only this row's stats, priced from the price table: level 0
			// uses the cost value with a coin or coupon icon, and any negative level uses the gem
			// price.
			if (level < 1) {//for new upgrade
				lb_level.text = hamsterData._LEVEL + "";
				lb_time.text = hamsterData._TIMELIFE + "";
				GoogleFu.PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow (hamsterData._HAMSTERID);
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
			} else if (CharacterManager.IsHamsterDefined (hamsterData._HAMSTERID, level + 1)) {
				string nextId = CharacterManager.GetHamsterLevelID (hamsterData._HAMSTERID, level + 1);
				GoogleFu.HamsterStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow (nextId);
				lb_level.text = hamsterData._LEVEL + "->" + nextLvData._LEVEL;
				lb_time.text = hamsterData._TIMELIFE + "->" + nextLvData._TIMELIFE;
				// The upgrade costs the current row's cost, and N0 prints it with group separators
				// and no decimals.
				lb_price.text = hamsterData._COST.ToString ("N0");
			} else {
				lb_level.text = hamsterData._LEVEL + "";
				lb_time.text = hamsterData._TIMELIFE + "";
				btn_purchase.gameObject.SetActive (false);
			}
			
			sp_pic.spriteName = hamsterData._SKIN;
		}
	
		protected override void HandleOnClickPurchase ()
		{
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.PURCHASE);
	
			if (GamePrepareManager.Instance.CharacterManager.UpgradeHamster (hamsterData._HAMSTERID)) {
				//hide after upgrade
				int lv = GameSaveManager.GetHamsterLevel (hamsterData._HAMSTERID);
				string lvId = CharacterManager.GetHamsterLevelID (hamsterData._HAMSTERID, lv);
				GoogleFu.HamsterStatsRow data = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow (lvId);
				UpdateHamsterData (data, lv);

				if (callback != null) {
					//invoke call back before close
					callback (id, PopupState.EventTrigged, 0);
				}
				controller.CloseByID (id);
			}
		}
	}
}
