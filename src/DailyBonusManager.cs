/*
 * Grants daily login bonuses from a stats table keyed by week and slot, with a default DBL_ list
 * used when a week has no rows of its own. GameSaveManager holds the play-day count and the number
 * of bonuses already claimed. ProcessGetDailyBonus walks each unclaimed day, picks a row and hands
 * it to ReceiveBonus, which credits currency, items, sidekicks, hamsters or stamina and refreshes
 * the menu UI. A row can chain to another row through _EXTRA.
 */
using UnityEngine;
using GoogleFu;

public class DailyBonusManager : MonoBehaviour {
	public DailyBonusStats dailyBonusStats;

	public static int BonusWeekLength = 7;
	public static string GetDailyBonusID(int week, int id){
		// Week 2, slot 3 gives DB_02_03; the one-argument overload below gives the
		// week-independent DBL_03.
		return "DB_"+ week.ToString("00") +"_" + id.ToString("00");
	}

	public static string GetDailyBonusID(int id){
		return "DBL_" + id.ToString("00");
	}

	public static bool IsDailyBonusDefined(int week, int id){
		string aID = GetDailyBonusID(week, id);
		return IsDailyBonusDefined(aID);
	}

	public static bool IsDailyBonusDefined(int id){
		string aID = GetDailyBonusID(id);
		return IsDailyBonusDefined(aID);
	}

	public static bool IsDailyBonusDefined(string id){
		return System.Enum.IsDefined(typeof(DailyBonusStats.rowIds),id);
	}

	public DailyBonusStatsRow GetDailyBonusStatsRow(int id){
		return GetDailyBonusStatsRow(GetDailyBonusID(id));
	}
	public DailyBonusStatsRow GetDailyBonusStatsRow(int week, int id){
		return GetDailyBonusStatsRow(GetDailyBonusID(week, id));
	}
	public DailyBonusStatsRow GetDailyBonusStatsRow(string pID){
		return dailyBonusStats.GetRow(pID);
	}

	public int GetCurrentBonusWeek(){
		// Integer division maps play days 0 to 6 to week 1, days 7 to 13 to week 2, and so on.
		return GameSaveManager.NumOfPlayDay / BonusWeekLength + 1;
	}

	public DailyBonusStatsRow[] GetDailyBonusStatsRows(){
		return GetDailyBonusStatsRows(GetCurrentBonusWeek());
	}

	public DailyBonusStatsRow[] GetDailyBonusStatsRows(int week){
		System.Collections.Generic.List<DailyBonusStatsRow> list = new System.Collections.Generic.List<DailyBonusStatsRow>();
		int id = 1;
		string bonusId = GetDailyBonusID(week, id);
		
		//Get Special Bonus
		while(IsDailyBonusDefined(bonusId)){
			list.Add(GetDailyBonusStatsRow(bonusId));
			
			if(!string.IsNullOrEmpty(list[list.Count - 1]._EXTRA)){
				list.Add(GetDailyBonusStatsRow(list[list.Count - 1]._EXTRA));
				break;
			}
			id++;
			bonusId = GetDailyBonusID(week, id);
		}
		
		// The default DBL_ list is read only when the week has no rows at all, and it follows the
		// same stop rules.
		if(list.Count == 0){
			//Get Default Bonus
			id = 1;
			bonusId = GetDailyBonusID(id);
			while(IsDailyBonusDefined(bonusId)){
				list.Add(GetDailyBonusStatsRow(bonusId));

				if(!string.IsNullOrEmpty(list[list.Count - 1]._EXTRA)){
					list.Add(GetDailyBonusStatsRow(list[list.Count - 1]._EXTRA));
					break;
				}
				id++;
				bonusId = GetDailyBonusID(id);
			}
		}
		
		
		return list.ToArray();
	}

	public bool IsNeedToProcessBonus(){
		return GameSaveManager.NumOfPlayDay - GameSaveManager.BonusGotCount > 0;
	}

	public void ProcessGetDailyBonus(){
		int nGetCount = GameSaveManager.BonusGotCount;
		int nTotalDay = GameSaveManager.NumOfPlayDay;
		int nWeek = 1;
		while(nTotalDay - nGetCount > 0){
			nWeek = nGetCount / BonusWeekLength + 1; 
			// Each unclaimed day maps to week nGetCount / 7 + 1 and slot nGetCount % 7 + 2. Count
			// 0 gives DB_01_02, count 6 gives DB_01_08, and count 7 gives DB_02_02. If neither
			// that ID nor the DBL_ ID with the same slot exists, the day is still counted.
			string bonusId = GetDailyBonusID(nWeek, nGetCount % BonusWeekLength + 2);
			if(IsDailyBonusDefined(bonusId)){
				ReceiveBonus(bonusId);
			}else{
				bonusId = GetDailyBonusID(nGetCount % BonusWeekLength + 2);
				if(IsDailyBonusDefined(bonusId)){
					ReceiveBonus(bonusId);
				}
			}
			nGetCount++;
		}
		FlurryManager.LogDailyBonusPressed(nGetCount);
		// Saved after the loop, so IsNeedToProcessBonus reports false until NumOfPlayDay grows
		// again.
		GameSaveManager.BonusGotCount = nGetCount;
	}

	private void ReceiveBonus(string bonusID){
		DailyBonusStatsRow row = GetDailyBonusStatsRow(bonusID);
		
		if(row._TYPE == "Currency"){
			// Enum.Parse throws if _SUBTYPE is not the name of a GameCurrency member.
			GameCurrency itemtype = (GameCurrency)System.Enum.Parse(typeof(GameCurrency), row._SUBTYPE);
			if(itemtype == GameCurrency.COIN){
				GameSaveManager.CurrentCoins += row._QTY;
			}else if(itemtype == GameCurrency.COUPON){
				GameSaveManager.CurrentCoupons += row._QTY;
			}else if(itemtype == GameCurrency.GEM){
				GameSaveManager.CurrentGems += row._QTY;
			}
			
			GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
		}else if(row._TYPE == "Item"){
			ConsumablesType itemtype = (ConsumablesType)System.Enum.Parse(typeof(ConsumablesType), row._SUBTYPE);
			int currentQty = GameSaveManager.GetConsumablesQty(itemtype);
			currentQty += row._QTY;
			GameSaveManager.SaveConsumablesQty(itemtype,currentQty);
			
			GamePrepareManager.Instance.MenuUIController.UpdateConsumables(itemtype);
		}else if(row._TYPE == "SideKick"){
			int currLvl = GameSaveManager.GetSideKickLevel(row._SUBTYPE);
			// An unowned sidekick is unlocked at level 1; if it is already owned, _QTY is paid out
			// as coins instead. The hamster branch below follows the same rule.
			if(currLvl < 1){
				GameSaveManager.SaveSideKickLevel(row._SUBTYPE,1);
			}else{
				GameSaveManager.CurrentCoins += row._QTY;
				GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
			}
		}else if(row._TYPE == "Hamster"){
			int currLvl = GameSaveManager.GetHamsterLevel(row._SUBTYPE);
			if(currLvl < 1){
				GameSaveManager.SaveHamsterLevel(row._SUBTYPE,1);
			}else{
				GameSaveManager.CurrentCoins += row._QTY;
				GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
			}
		}else if(row._TYPE == "Life"){
			GameSaveManager.CurrentStamina += row._QTY;
			GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
		}
		
		// Granting recurses along _EXTRA, so a row that links to another grants both, in order.
		if(!string.IsNullOrEmpty(row._EXTRA))
			ReceiveBonus(row._EXTRA);
	}
}
