/*
 * Works out, from stat tables, whether characters and sidekicks are locked, which stat rows apply
 * at their saved level, and what buying or upgrading costs. Entries are keyed by strings built
 * from numbers, such as "hs03" for character 3 and "hs03_02" for its level 2. A string counts as
 * defined only when the matching table's rowIds enum has a member with that name. The saved level
 * holds the state: below 0 not yet unlocked, 0 unlocked but not bought, and 1 and up owned at that
 * level. The character and sidekick halves run the same logic over different tables and save
 * slots.
 */
using UnityEngine;

using GoogleFu;
using System.Collections.Generic;
using System;

public class CharacterManager : MonoBehaviour {

	public HamsterStats hamsterStats;
	public SkillStats skillStats;
	public SideKickStats sidekickStats;
	public PriceStats priceStats;


	public enum CharState
	{
		LOCKED,
		UNLOCKED,
		SELECTABLE
	}
	

	//Check char state
	public CharState GetCharState(string id)
	{
		// Unlock rules come from the price row for the id: AUTO entries are selectable, RANK
		// entries unlock once the saved rank reaches _UNLOCKVAL, and any other type stays LOCKED.
		// With _UNLOCKVAL 5, rank 5 returns UNLOCKED and rank 4 falls through to LOCKED.
		PriceStatsRow _row = this.priceStats.GetRow(id);
		if(_row._UNLOCKTYPE == "AUTO")
		{
			// AUTO
			return CharState.SELECTABLE;
		}
		else if(_row._UNLOCKTYPE == "RANK")
		{
			// RANK
			if(GameSaveManager.CurrentRank >= _row._UNLOCKVAL)
			{
				return CharState.UNLOCKED;
			}
		}

		return CharState.LOCKED;

	}


	#region Hamster Methods

	//Parse Hamster ID/Level into IDStr
	public static string GetHamsterID(int id)
	{
		// The number is padded to two digits: 3 gives "hs03" and 12 gives "hs12".
		return "hs" + id.ToString("00");
	}

	public static string GetHamsterLevelID(int id, int level)
	{
		string _id = GetHamsterID(id);
		return GetHamsterLevelID(_id, level);
	}
	
	public static string GetHamsterLevelID(string id, int level)
	{
		// Appends the level the same way, so ("hs03", 2) gives "hs03_02".
		return id + "_" + level.ToString("00");
	}

	//Check Hamster exist
	public static bool IsHamsterDefined(int id, int level)
	{
		string _id = GetHamsterLevelID(id, level);
		return IsHamsterDefined(_id);
		
	}

	public static bool IsHamsterDefined(string id, int level)
	{
		string _id = GetHamsterLevelID(id, level);
		return IsHamsterDefined(_id);
		
	}
	
	public static bool IsHamsterDefined(string id)
	{
		// Enum.IsDefined with a string matches member names exactly, including case.
		return System.Enum.IsDefined(typeof(HamsterStats.rowIds), id );
	}

	//Check unlock hamster with id and lv
	public int[] CheckUnlockHamster()
	{
		// IDs start at 1, and the scan stops at the first index with no level 1 row, so a gap in
		// numbering hides every later entry.
		int hIndex = 1;
		int currLv = 1;

		List<int> newUnlockIdx = new List<int>();

		CharacterManager.CharState _state = CharacterManager.CharState.LOCKED;

		string _hid = string.Empty;

		while(IsHamsterDefined(hIndex, 1))
		{
			_hid = GetHamsterID(hIndex);
			
			currLv = GameSaveManager.GetHamsterLevel(_hid);

			// Only entries still below level 0 are checked. AUTO entries become owned at level 1
			// without being reported, and rank-unlocked ones are set to 0, meaning buyable, and
			// reported. A LOCKED result leaves the level below 0, so a later call checks the entry
			// again.
			if(currLv < 0)
			{
				_state = GetCharState(_hid);

				if(_state == CharacterManager.CharState.SELECTABLE)
				{
					GameSaveManager.SaveHamsterLevel(_hid, 1);
				}
				else if(_state == CharacterManager.CharState.UNLOCKED)
				{

					newUnlockIdx.Add(hIndex);
					GameSaveManager.SaveHamsterLevel(_hid, 0);
				}

			}
			
			hIndex++;
		}

		// Holds 1-based indexes, not ID strings; a second call reports only entries unlocked since
		// the previous call.
		return newUnlockIdx.ToArray();
	}



	//Get Current Selected Hamster info 
	public GoogleFu.HamsterStatsRow GetSelectedHamsterStatsRow()
	{
		// The saved selection index is 0-based while IDs start at 1, so index 0 maps to "hs01".
		string _id = GetHamsterID(GameSaveManager.SelectedHamsterIDX + 1);

		return this.GetHamsterStatsRow(_id);
	}

	public GoogleFu.HamsterStatsRow GetHamsterStatsRow(int hID)
	{
		return GetHamsterStatsRow(GetHamsterID(hID));
	}

	public GoogleFu.HamsterStatsRow GetHamsterStatsRow(string hID)
	{
		// The level is raised to at least 1, so locked (below 0) and unbought (0) entries still
		// get their level 1 row.
		int _curLvl = Mathf.Max(1, GameSaveManager.GetHamsterLevel(hID));
		
		if(IsHamsterDefined(hID, _curLvl))
		{
			string _id = GetHamsterLevelID(hID, _curLvl);

			return this.hamsterStats.GetRow(_id);
		}
		else
		{
			return null;
		}
	}

	public GoogleFu.HamsterStatsRow[] GetHamsterStatsRowList()
	{
		List<GoogleFu.HamsterStatsRow> rows = new List<GoogleFu.HamsterStatsRow>();

		int index = 1;
		while(IsHamsterDefined(index,1))
		{
	
			GoogleFu.HamsterStatsRow newRow = this.GetHamsterStatsRow(index);

			if(newRow != null)
			{
				rows.Add(newRow);
			}
			else
			{
				// One missing row makes the whole result null rather than a shorter array.
				return null;
			}

			index++;
		}

		return rows.ToArray();
	}

	public bool UpgradeHamster(string id)
	{
		int hLv = GameSaveManager.GetHamsterLevel(id);
		// Below level 1 this is a purchase, not an upgrade. At level 0 the price row's own
		// currency type and _COSTVAL apply; below 0 the entry is still locked and is bought for
		// _GEM gems. Both paths set level 1.
		if(hLv < 1)	// Not unlock yet
		{
			PriceStatsRow _priceRow = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(id);
			if(hLv == 0) //not purchase yet
			{
				//convert to coin/gem
				if(GamePrepareManager.Instance.ChangeCurrency((GameCurrency)_priceRow._COSTTYPE, -_priceRow._COSTVAL))
				{
					GameSaveManager.SaveHamsterLevel(id, 1);
					
					FlurryManager.LogCharactersPurchased(id);
					
					return true;
				}
				else
				{
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency((GameCurrency)_priceRow._COSTTYPE, _priceRow._COSTVAL);
					return false;
				}


			}
			else
			{
				int gemVal = _priceRow._GEM;
				
				//Check buy hamster
				if(GamePrepareManager.Instance.ChangeCurrency(GameCurrency.GEM, -gemVal))
				{
					GameSaveManager.SaveHamsterLevel(id, 1);

					FlurryManager.LogCharactersPurchased(id);

					return true;
				}
				else
				{
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.GEM, gemVal);
					return false;
				}
			}
		} 
		else if(IsHamsterDefined(id, hLv+1))
		{
			//use current lv to build id			
			string currLvID = GetHamsterLevelID(id, hLv);
			// Reached only when a row for the next level exists. The cost is the current level's
			// _COST in coins, so going from level 2 to 3 charges the _COST of "hs01_02" for
			// "hs01".
			GoogleFu.HamsterStatsRow _currLevelRow = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(currLvID);

			if(GamePrepareManager.Instance.ChangeCurrency(GameCurrency.COIN, -_currLevelRow._COST))
			{
				GameSaveManager.SaveHamsterLevel(id, hLv+1);
				
				FlurryManager.LogCharactersUpgraded(id, hLv+1);		
				// hLv is the level before the upgrade, so this fires when "hs01" goes from 4 to 5.
				if (hLv+1==5 && id=="hs01") {
					GamePrepareManager.Instance.TapjoyManager.CompletePPAJoeReachLv5();			

				}
				return true;
			}
			else
			{
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, _currLevelRow._COST);
				
				return false;
			}
		}
		
		
		// Reached when the entry is owned and already at its highest defined level; no popup is
		// shown.
		return false;
	}
	#endregion

	#region SkillStats Methods

	public static bool IsSkillDefined(string id)
	{
		// Same exact-name enum check as IsHamsterDefined, with no level suffix added.
		return System.Enum.IsDefined(typeof(SkillStats.rowIds), id);
	}
	
	public GoogleFu.SkillStatsRow GetSkillStatsRow(string sID)
	{
		if(IsSkillDefined(sID))
		{
			return this.skillStats.GetRow(sID);
		}
		else
		{
			return null;
		}
	}
	
	#endregion

	#region SideKick Methods

	//Parse SideKick ID/Level into IDStr
	public static string GetSideKickID(int id)
	{
		// Same scheme as character IDs with the "sk" prefix: 4 gives "sk04", and its level 1 is
		// "sk04_01".
		return "sk" + id.ToString("00");
	}
	
	public static string GetSideKickLevelID(int id, int level)
	{
		string _id = GetSideKickID(id);
		return GetSideKickLevelID(_id, level);
	}
	
	public static string GetSideKickLevelID(string id, int level)
	{
		return id + "_" + level.ToString("00");
	}
	
	//Check SideKick exist
	public static bool IsSideKickDefined(int id, int level)
	{
		string _id = GetSideKickLevelID(id, level);
		return IsSideKickDefined(_id);
		
	}
	
	public static bool IsSideKickDefined(string id, int level)
	{
		string _id = GetSideKickLevelID(id, level);
		return IsSideKickDefined(_id);
		
	}
	
	public static bool IsSideKickDefined(string id)
	{
		return System.Enum.IsDefined(typeof(SideKickStats.rowIds), id );
	}
	//Check unlock sidekick with id and lv
	public int[] CheckUnlockSideKick()
	{
		int hIndex = 1;
		int currLv = 1;
		
		List<int> newUnlockIdx = new List<int>();
		
		CharacterManager.CharState _state = CharacterManager.CharState.LOCKED;
		
		string _hid = string.Empty;
		
		while(IsSideKickDefined(hIndex, 1))
		{
			_hid = GetSideKickID(hIndex);
			
			currLv = GameSaveManager.GetSideKickLevel(_hid);
			
			// Same rules as CheckUnlockHamster, using the sidekick save slots; the unlock type is
			// still looked up in priceStats by the sidekick id.
			if(currLv < 0)
			{
				_state = GetCharState(_hid);
				
				if(_state == CharacterManager.CharState.SELECTABLE)
				{
					GameSaveManager.SaveSideKickLevel(_hid, 1);
				}
				else if(_state == CharacterManager.CharState.UNLOCKED)
				{
					
					newUnlockIdx.Add(hIndex);
					GameSaveManager.SaveSideKickLevel(_hid, 0);
				}
				
			}
			
			hIndex++;
		}
		
		return newUnlockIdx.ToArray();
	}
	
	//Get Current Selected SideKick info 
	public GoogleFu.SideKickStatsRow GetSelectedSideKickStatsRow()
	{
		// Same 0-based to 1-based mapping as the character selection: index 0 gives "sk01".
		string _id = GetSideKickID(GameSaveManager.SelectedSideKickIDX + 1);
		
		return this.GetSideKickStatsRow(_id);
	}
	
	public GoogleFu.SideKickStatsRow GetSideKickStatsRow(int sID)
	{
		return GetSideKickStatsRow(GetSideKickID(sID));
	}
	
	public GoogleFu.SideKickStatsRow GetSideKickStatsRow(string sID)
	{
		int _curLvl = Mathf.Max(1, GameSaveManager.GetSideKickLevel(sID));
		
		if(IsSideKickDefined(sID, _curLvl))
		{
			string _id = GetSideKickLevelID(sID, _curLvl);
			
			return this.sidekickStats.GetRow(_id);
		}
		else
		{
			return null;
		}
	}
	
	public GoogleFu.SideKickStatsRow[] GetSideKickStatsRowList()
	{
		List<GoogleFu.SideKickStatsRow> rows = new List<GoogleFu.SideKickStatsRow>();
		
		int index = 1;
		while(IsSideKickDefined(index,1))
		{
			
			GoogleFu.SideKickStatsRow newRow = this.GetSideKickStatsRow(index);
			
			if(newRow != null)
			{
				rows.Add(newRow);
			}
			else
			{
				// As with characters, one missing row makes the whole list null.
				return null;
			}
			
			index++;
		}
		
		return rows.ToArray();
	}

	public bool UpgradeSideKick(string id)
	{
		int hLv = GameSaveManager.GetSideKickLevel(id);
		// Purchase paths match UpgradeHamster: level 0 pays the price row's currency, below 0 pays
		// _GEM gems, and both set level 1.
		if(hLv < 1)	// Not unlock yet
		{
			PriceStatsRow _priceRow = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(id);
			if(hLv == 0) //not purchase yet
			{
				//convert to coin/gem
				if(GamePrepareManager.Instance.ChangeCurrency((GameCurrency)_priceRow._COSTTYPE, -_priceRow._COSTVAL))
				{
					GameSaveManager.SaveSideKickLevel(id, 1);
					
					FlurryManager.LogSidekicksPurchased(id);

					return true;
				}
				else
				{
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency((GameCurrency)_priceRow._COSTTYPE, _priceRow._COSTVAL);
					return false;
				}
				
			}
			else
			{
				int gemVal = _priceRow._GEM;
				
				//Check buy sidekick
				if(GamePrepareManager.Instance.ChangeCurrency(GameCurrency.GEM, -gemVal))
				{
					GameSaveManager.SaveSideKickLevel(id, 1);

					FlurryManager.LogSidekicksPurchased(id);

					return true;
				}
				else
				{
					GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.GEM, gemVal);
					return false;
				}
			}
		} 
		else if(IsSideKickDefined(id, hLv+1))
		{
			
			//use current lv to build id			
			string currLvID = GetSideKickLevelID(id, hLv);
			GoogleFu.SideKickStatsRow _currLevelRow = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(currLvID);
			
			// Costs the current level's _COST in coins; unlike the character upgrade, no extra
			// call is made at level 5.
			if(GamePrepareManager.Instance.ChangeCurrency(GameCurrency.COIN, -_currLevelRow._COST))
			{
				GameSaveManager.SaveSideKickLevel(id, hLv+1);
				
				FlurryManager.LogSidekicksUpgraded(id, hLv+1);

				return true;
			}
			else
			{
				GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, _currLevelRow._COST);
				
				return false;
			}
		}
		
		// Reached when the sidekick is owned and already at its highest defined level.
		return false;
	}

	#endregion

}
