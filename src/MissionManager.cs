/*
 * Chooses, persists and advances the player's current mission and its reward, using mission and
 * reward stats tables and values saved in GameSaveManager. A mission ID joins a type's short name
 * with that type's saved progress level, so each type advances on its own. The mission is cached
 * in memory after first lookup; NextMission replaces it with one of a different type and a freshly
 * rolled reward, while completing or skipping credits or charges currency before moving on.
 */
using UnityEngine;

public class MissionManager : MonoBehaviour {

	public GoogleFu.MissionStats missionStats;
	public GoogleFu.MissionRewardStats rewardStats;

	/// <summary>
	/// Indexed by the MissionType numeric value, so the order must match the enum's declaration
	/// order.
	/// </summary>
	private string[] missionTypeShortNames = {"RD", "DO", "JT", "RK", "DB", "EP", "CC", "CS"};
	private string missionRewardShortName = "MRID";

	private Mission currentMission;

	MissionType GetRandomMissionType()
	{
		System.Array values = System.Enum.GetValues(typeof(MissionType));
		return (MissionType) values.GetValue(Random.Range(0, values.Length));
	}
	MissionRewardType GetRandomRewardType()
	{
		// Random.Range with integers excludes the upper bound, so this yields 0, 1 or 2.
		int idx = Random.Range(0, 3);
		return (MissionRewardType) idx;
	}
	MissionType GetRandomMissionType(MissionType except)
	{
		System.Array values = System.Enum.GetValues(typeof(MissionType));
		MissionType type = except;
		while(type == except)
		{
			type = (MissionType) values.GetValue(Random.Range(0, values.Length));
		}
		return type; 
	}
	
	string GetMissionStatsID(MissionType targetType, int process)
	{
		// For example, a type whose short name is RD at progress 3 gives RD_03.
		return missionTypeShortNames[(int)targetType] + "_" + process.ToString("00");
	}

	string GetNextRandomMissionID()
	{
		MissionType type = GetRandomMissionType();
		int process = GameSaveManager.GetMissionProcess(type);
		return GetMissionStatsID(type, process);
	}

	string GetNextRandomMissionID(MissionType except)
	{
		MissionType type = GetRandomMissionType(except);
		int process = GameSaveManager.GetMissionProcess(type);
		return GetMissionStatsID(type, process);
	}

	public string GetMissionRewardStatsID(int id)
	{
		return missionRewardShortName + "_" + id.ToString("00");
	}

	/// <summary>
	/// Reuses the saved reward type unless none is saved (negative) or rerandom is set, so the
	/// reward stays the same across sessions for the same mission.
	/// </summary>
	public MissionReward GetMissionReward(GoogleFu.MissionStatsRow statsRow, bool rerandom)
	{
		MissionRewardType type;
		int value = 0;
		
		string rewardID = GetMissionRewardStatsID(statsRow._REWARDID);
		GoogleFu.MissionRewardStatsRow reward = rewardStats.GetRow(rewardID);
		
		int cachedRewardType = GameSaveManager.CurrentRewardType;
		if(cachedRewardType < 0 || rerandom)
		{
			// The order coins, gems, coupons matters: the chosen index is cast straight to
			// MissionRewardType, so it must line up with that enum's values.
			int[] rates = {reward._COINSRATE, reward._GEMSRATE, reward._COUPONSRATE};
			type = (MissionRewardType) GameTools.ChooseWithRates(rates);
			GameSaveManager.CurrentRewardType = (int) type;
		}
		else
		{
			type = (MissionRewardType) cachedRewardType;
		}
		switch(type)
		{
		case MissionRewardType.Coins:
			value = reward._COINS;
			break;
		case MissionRewardType.Coupons:
			value = reward._COUPONS;
			break;
		case MissionRewardType.Gems:
			value = reward._GEMS;
			break;

		}
		return new MissionReward(rewardID, type, value);
	}

	public Mission GetCurrentMission()
	{
		if(currentMission != null)
		{
			return currentMission;
		}
		// A saved ID survives sessions; only when none is saved is a random one generated and
		// stored.
		string id = GameSaveManager.CurrentMissionId;
		if(id == null)
		{
			id = GetNextRandomMissionID();
			GameSaveManager.CurrentMissionId = id;
		}
		GoogleFu.MissionStatsRow statsRow = missionStats.GetRow(id);
		currentMission = new Mission(id, statsRow, GetMissionReward(statsRow, false));
		return currentMission;
	}

	public Mission NextMission()
	{
		string nextID = GameSaveManager.CurrentMissionId;
		if(nextID == null)
		{
			nextID = GetNextRandomMissionID();
			GameSaveManager.CurrentMissionId = nextID;
		}
		else
		{
			GoogleFu.MissionStatsRow statsRow = missionStats.GetRow(nextID);
			// Excluding the current type ensures the next mission is of a different type.
			MissionType currentType = (MissionType) System.Enum.Parse(typeof(MissionType), statsRow._TYPE);
			nextID = GetNextRandomMissionID(currentType);
			GameSaveManager.CurrentMissionId = nextID;
		}
		GoogleFu.MissionStatsRow nextRow = missionStats.GetRow(nextID);
		// Passing true rerolls the reward type and overwrites the saved one.
		currentMission = new Mission(nextID, nextRow, GetMissionReward(nextRow, true));

		return currentMission;
	}

	public bool RenewMission()
	{
		// Relies on currentMission already being loaded, as Start does via GetCurrentMission; with
		// too few coins nothing changes.
		if(GameSaveManager.CurrentCoins < currentMission.refreshcoins)
		{
			return false;
		}
		else
		{
			GameSaveManager.CurrentCoins -= currentMission.refreshcoins;
			//Main script to update gems WHEREVER it is.
			GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
			FlurryManager.LogMissionSkipped(System.Enum.GetName(typeof(MissionType), currentMission.type) ,currentMission.level ,System.Enum.GetName(typeof(MissionRewardType), currentMission.reward.type));
			NextMission();
			return true;
		}

	}
	
	public void CompleteMission(Mission target)
	{
		// Progress advances only when the next level's row exists, so at the last defined level
		// that type keeps yielding the same mission; completing level 5 saves 6 only if its row ID
		// is defined.
		if (IsMissionDefined(target.type, target.level + 1))
			GameSaveManager.SaveMissionProcess(target.type, target.level + 1);
	}

	public bool IsMissionDefined(MissionType type, int level)
	{
		string fileID = GetMissionStatsID(type,level);
		return System.Enum.IsDefined(typeof(GoogleFu.MissionStats.rowIds),fileID);
	}

	public void CompleteCurrentMission()
	{
		GetCurrentMission();
		FlurryManager.LogMissionCompletion(System.Enum.GetName(typeof(MissionType), currentMission.type), currentMission.level, System.Enum.GetName(typeof(MissionRewardType), currentMission.reward.type));

		if(currentMission.reward.type == MissionRewardType.Coins)
		{
			GameSaveManager.CurrentCoins += currentMission.reward.value;
		}
		else if(currentMission.reward.type == MissionRewardType.Gems)
		{
			GameSaveManager.CurrentGems += currentMission.reward.value;
		}
		else if(currentMission.reward.type == MissionRewardType.Coupons)
		{
			GameSaveManager.CurrentCoupons += currentMission.reward.value;
		}

		GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
		// Progress is saved before NextMission, which still reads the completed mission's saved ID
		// to exclude its type.
		CompleteMission(currentMission);
		NextMission();
	}
	// Use this for initialization
	void Start ()
	{
		GetCurrentMission();
	}
}
