/*
 * Reads people and collection rows from two stats tables, builds their string IDs from numbers,
 * and keeps collect and reward flags through GameSaveManager. Numeric IDs go through GetPeopleID
 * or GetCollectionID and are checked against the tables' rowIds enums before any lookup, so
 * unknown IDs yield null instead of reaching GetRow.
 */
using UnityEngine;
using GoogleFu;

public class CollectionManager : MonoBehaviour {
	public PeopleStats peopleStats;

	public CollectionStats collectionStats;
	public static string GetPeopleID(int id){
		// The "00" format pads to at least two digits: 3 gives PPL_03, while 123 gives PPL_123.
		return "PPL_" + id.ToString("00");
	}

	public static bool IsPeopleDefined(int id){
		string aID = GetPeopleID(id);
		return IsPeopleDefined(aID);
	}

	public static bool IsPeopleDefined(string id){
		// Enum.IsDefined with a string matches member names exactly and case-sensitively, so an ID
		// counts only if rowIds has a member with that exact name.
		return System.Enum.IsDefined(typeof(PeopleStats.rowIds),id);
	}

	public PeopleStatsRow GetPeopleStatsRow(int id){
		return GetPeopleStatsRow(GetPeopleID(id));
	}

	public PeopleStatsRow GetPeopleStatsRow(string pID){
		if(IsPeopleDefined(pID))
			return peopleStats.GetRow(pID);
		return null;
	}

	public PeopleStatsRow[] GetInGamePeopleData(){
		System.Collections.Generic.List<PeopleStatsRow> list = new System.Collections.Generic.List<PeopleStatsRow>();
		int currRank = GameSaveManager.CurrentRank;
		foreach(PeopleStatsRow row in peopleStats.Rows){
			// Rows are kept in table order when their level requirement is at most the current
			// rank; with rank 2, a row needing 3 is left out.
			if(row._LEVELREQ <= currRank)
				list.Add(row);
		}
		return list.ToArray();
	}

	public PeopleStatsRow[] GetPeopleStatsRows(params string[] pIDs){
		//element order by param order
		PeopleStatsRow[] rows = new PeopleStatsRow[pIDs.Length];
		for(int i = 0; i < pIDs.Length; i++)
			rows[i] = GetPeopleStatsRow(pIDs[i]);
		return rows;
	}

	public void SetPeopleCollected(params string[] pIDs){
		for(int i = 0; i < pIDs.Length; i++){
			GameSaveManager.SavePeopleCollectFlag(pIDs[i],true);
		}
	}

	public bool[] GetPeopleCollectFlags(params string[] pIDs){
		//element order by param order
		bool[] ret = new bool[pIDs.Length];
		for(int i = 0; i < pIDs.Length; i++)
			ret[i] = GameSaveManager.GetPeopleCollectFlag(pIDs[i]);
		return ret;
	}

	public bool[] GetPeopleCollectFlags(params PeopleStatsRow[] rows){
		//element order by param order
		bool[] ret = new bool[rows.Length];
		for(int i = 0; i < rows.Length; i++)
			ret[i] = GameSaveManager.GetPeopleCollectFlag(rows[i]._ID);
		return ret;
	}

	public static string GetCollectionID(int id){
		return "COL_" + id.ToString("00");
	}

	public static bool IsCollectionDefined(int id){
		string aID = GetCollectionID(id);
		return IsCollectionDefined(aID);
	}

	public static bool IsCollectionDefined(string id){
		return System.Enum.IsDefined(typeof(CollectionStats.rowIds),id);
	}

	public CollectionStatsRow GetCollectionStatsRow(int id){
		return GetCollectionStatsRow(GetCollectionID(id));
	}
	
	public CollectionStatsRow GetCollectionStatsRow(string cID){
		if(IsCollectionDefined(cID))
			return collectionStats.GetRow(cID);
		return null;
	}

	public CollectionStatsRow[] GetAllCollectionStatsRow(){
		System.Collections.Generic.List<CollectionStatsRow> list = new System.Collections.Generic.List<CollectionStatsRow>();
		// The scan starts at COL_01 and stops at the first undefined number, so with COL_01,
		// COL_02 and COL_04 only two rows come back.
		for(int i = 1;IsCollectionDefined(i);i++){
			list.Add(GetCollectionStatsRow(i));
		}
		return list.ToArray();
	}

	public bool GetCollectionReward(CollectionStatsRow row){
		if(!GameSaveManager.GetCollectionRewardFlag(row._ID))
		{
			// The flag is saved before crediting, so each row pays once and later calls return
			// false. A reward type other than the three listed still sets the flag and returns
			// true with nothing credited.
			GameSaveManager.SaveCollectionRewardFlag(row._ID,true);
			if(row._REWARDTYPE == "COIN")
				GameSaveManager.CurrentCoins += row._REWARDVAL;
			else if(row._REWARDTYPE == "COUPON")
				GameSaveManager.CurrentCoupons += row._REWARDVAL;
			else if(row._REWARDTYPE == "GEM")
				GameSaveManager.CurrentGems += row._REWARDVAL;
			return true;
		}
		return false;
	}
}
