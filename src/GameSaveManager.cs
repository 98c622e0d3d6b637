/*
 * Persists player progress, currencies, per-item levels, flags and last-run results as typed
 * values in one ES2 save file, each under its own tag. Every accessor goes through Save, Load and
 * Exists, which all prefix the tag with the same file path, so every key shares one namespace.
 * Getters check Exists before calling Load. Some getters write their default back on first read
 * and others only return it. Per-item keys join a prefix with an enum member name or a string id,
 * and two integers hold the settings and consumable states as bit flags.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class GameSaveManager {

	/// <summary>
	/// These strings are the tags that values are stored under, so changing one leaves existing
	/// saves under the old tag, where nothing reads them.
	/// </summary>
	public	static string	PLAYEDOPENING				= "PLAYEDOPENING";
	public	static string	PLAYEDFORMOPTION			= "PLAYEDFORMOPTION";
	public	static string	TUTORIALPROCESS				= "TUTORIALPROCESS";

	public	static string	CURRENT_RANK				= "CURRENT_RANK";
	public	static string	CURRENT_EXP					= "CURRENT_EXP";
	public	static string	CURRENT_COIN				= "CURRENT_COIN";
	public	static string	CURRENT_GEM					= "CURRENT_GEM";
	public	static string	CURRENT_COUPON				= "CURRENT_COUPON";

	public	static string	CURRENT_STAMINA				= "CURRENT_STAMINA";
	public	static string	MAX_HEART_SLOT_KEY			= "MAX_HS_KEY";
	/// <summary>
	/// MAX_HEART is the default that MaxHeartSlot returns and stores when no slot count has been
	/// saved.
	/// </summary>
	public	static int		MAX_HEART					= 5;
	public	static int		MAX_HEART_FB				= 6;

	public	static string	NUM_OF_PLAY_DAY				= "PLAY_DAY";
	public	static string	BONUS_GOT_COUNT				= "BGC";

	public	static string	FIRST_PLAY_TIME_TICKS		= "FIRST_PLAY_TIME_TICKS";
	public	static string	LAST_PLAY_TIME_TICKS		= "LAST_PLAY_TIME_TICKS";
	public	static string	LAST_QUIT_TIME_TICKS		= "LAST_QUIT_TIME_TICKS";

	public	static string	NEXT_ADD_STAMINA_TIME_TICKS	= "ADD_STAMINA_TIME_TICKS";
	
	public	static string	CURRENT_MISSION_ID			= "CURRENT_MISSION_ID";
	public	static string	CURRENT_REWARD_TYPE			= "CURRENT_REWARD_TYPE";
	public	static string	MISSION_PROCESS				= "MISSION_PROCESS";
	public	static string	MISSION_COMPLETE			= "MISSION_COMPLETE";

	public	static string	UPGRADES_LEVEL				= "UPGRADES_LEVEL";
	public	static string	CONSUMABLES_QTY				= "CONSUMABLES_QTY";
	public	static string	CONSUMABLES_STATE			= "CONSUMABLES_STATE";
	public	static string	HAMSTER_LEVEL				= "HAMSTER_LEVEL";
	public	static string	HAMSTER_SELECT_INDEX		= "HAMSTER_SELECT_INDEX";
	public	static string	SIDEKICK_LEVEL				= "SIDEKICK_LEVEL";
	public	static string	SIDEKICK_SELECT_INDEX		= "SIDEKICK_SELECT_INDEX";

	public	static string	PEOPLE_COLLECT				= "COLLECT";
	public  static string   COLLECTION_REWARD   		= "REWARD";

	public	static string	HIGHEST_GAME_SCORE_ALL		= "HG_SCORE_A";
	public	static string	HIGHEST_GAME_SCORE_WEEK		= "HG_SCORE_W";
	public	static string	IN_GAME_SCORE				= "IN_GAME_SCORE";
	public	static string	IN_GAME_COIN				= "IN_GAME_COIN";
	public	static string	IN_GAME_RUN_DIS				= "IN_GAME_RUN_DIS";
	public	static string	IN_GAME_STAGE				= "IN_GAME_STAGE";
	public	static string	IN_GAME_EVENT_OBJ			= "IN_GAME_EOB";
	public	static string	IN_GAME_SCOREM				= "IN_GAME_SCOREM";
	public	static string	IN_GAME_EXPM_KEY			= "IN_GAME_EXPMK";
	public	static string	IN_GAME_EXPM_VAL			= "IN_GAME_EXPMV";
	public	static string	IN_GAME_COINM_KEY			= "IN_GAME_COINMK";
	public	static string	IN_GAME_COINM_VAL			= "IN_GAME_COINMV";
	public  static string   IN_GAME_COLLECT_PPL			= "IN_GAME_CPPL";

	// Friend Rescure System 
	public	static string	INVITED_FRIEND_LIST			= "INVITED_LIST";

	// Game Setting
	public	static string	GAMESETTING_STATE			= "GAMESETTING_STATE";
	
	// Language Setting
	public	static string	LANGUAGES_INDEX				= "LANGUAGES_INDEX";
	
	// Rate us
	public	static string	RATED_KAY					= "RATED_KAY";
	public	static string	LATE_ASK_DAY				= "LATE_ASK_DAY";

	#region Basic ES2

	/// <summary>
	/// Writes value into FR_SAVE.txt under the tag given by identifier.
	/// </summary>
	public	static void	Save(object value, string identifier)
	{
		ES2.Save(value, "FR_SAVE.txt?tag=" + identifier);
	}

	/// <summary>
	/// Reads the tag back as T. Callers check Exists first and supply their own default, and they
	/// load with the same type they saved.
	/// </summary>
	public	static T	Load<T>(string identifier)
	{
		return ES2.Load<T>("FR_SAVE.txt?tag=" + identifier);
	}

	/// <summary>
	/// Reports whether the tag is present in the save file.
	/// </summary>
	public	static bool	Exists(string identifier)
	{
		return ES2.Exists("FR_SAVE.txt?tag=" + identifier);
	}

	#endregion

	#region Opening
	/// <summary>
	/// Returns false until a value has been saved. Unlike the rank and currency getters, reading
	/// does not write the default.
	/// </summary>
	public	static bool	PlayedOpening
	{
		get
		{
			if (Exists(PLAYEDOPENING))
			{
				return Load<bool>(PLAYEDOPENING);
			}
			else
			{
				return false;
			}
		}
		set
		{
			Save(value, PLAYEDOPENING);
		}
	}

	public	static bool	PlayedFromOption
	{
		get
		{
			if (Exists(PLAYEDFORMOPTION))
			{
				return Load<bool>(PLAYEDFORMOPTION);
			}
			else
			{
				return false;
			}
		}
		set
		{
			Save(value, PLAYEDFORMOPTION);
		}
	}

	public	enum	TutorialState
	{
		NOTYET,
		MENU,
		INGAME,
	}

	/// <summary>
	/// Stored as the enum's int value, so reordering or inserting TutorialState members changes
	/// what existing saves mean. An absent tag reads as NOTYET and is not written back.
	/// </summary>
	public	static TutorialState	TutorialProcess
	{
		get
		{
			if (Exists(TUTORIALPROCESS))
			{
				return (TutorialState)Load<int>(TUTORIALPROCESS);
			}
			else
			{
				return TutorialState.NOTYET;
			}
		}
		set
		{
			Save((int)value, TUTORIALPROCESS);
		}
	}
	#endregion

	#region Prefferences
	/// <summary>
	/// Saves rank 1 on first read, so after any read Exists(CURRENT_RANK) is true.
	/// </summary>
	public	static int	CurrentRank
	{
		get
		{
			if (Exists(CURRENT_RANK))		return Load<int>(CURRENT_RANK);
			Save(1, CURRENT_RANK);			return 1;
		}
		set
		{
			Save(value, CURRENT_RANK);
		}
	}

	/// <summary>
	/// Experience, gems and coupons follow the same pattern, each starting at 0 and saved on first
	/// read.
	/// </summary>
	public	static int	CurrentExp
	{
		get
		{
			if (Exists(CURRENT_EXP))		return Load<int>(CURRENT_EXP);
			Save(0, CURRENT_EXP);			return 0;
		}
		set
		{
			Save(value, CURRENT_EXP);
		}
	}

	public	static int	CurrentCoins
	{
		get
		{
			if (Exists(CURRENT_COIN))		return Load<int>(CURRENT_COIN);
			// A new player starts with GameGlobal.START_COINS, and that amount is stored at the
			// moment of the first read.
			Save(GameGlobal.START_COINS, CURRENT_COIN);		return GameGlobal.START_COINS;
		}
		set
		{
			Save(value, CURRENT_COIN);
		}
	}

	public	static int	CurrentGems
	{
		get
		{
			if (Exists(CURRENT_GEM))		return Load<int>(CURRENT_GEM);
			Save(0, CURRENT_GEM);			return 0;
		}
		set
		{
			Save(value, CURRENT_GEM);
		}
	}

	public	static int	CurrentCoupons
	{
		get
		{
			if (Exists(CURRENT_COUPON))		return Load<int>(CURRENT_COUPON);
			Save(0, CURRENT_COUPON);		return 0;
		}
		set
		{
			Save(value, CURRENT_COUPON);
		}
	}

	public	static int	CurrentStamina
	{
		get
		{
			if (Exists(CURRENT_STAMINA))	return Load<int>(CURRENT_STAMINA);
			// Stamina starts at 5 and is written back on first read. The setter stores any int
			// without clamping it to MaxHeartSlot.
			Save(5, CURRENT_STAMINA);		return 5;
		}
		set
		{
			Save(value, CURRENT_STAMINA);
		}
	}

	/// <summary>
	/// Defaults to MAX_HEART and stores it on first read. The setter stores any value as given.
	/// </summary>
	public	static int MaxHeartSlot
	{
		get
		{
			if (Exists(MAX_HEART_SLOT_KEY)) return Load<int>(MAX_HEART_SLOT_KEY);
			else
			{
				Save(MAX_HEART, MAX_HEART_SLOT_KEY);
				return MAX_HEART;
			}
		}
		set
		{
			Save(value, MAX_HEART_SLOT_KEY);
		}
	}

	/// <summary>
	/// Uses the caller's id as the tag as is, with no prefix, and stores true under it.
	/// </summary>
	public	static void DisableDiscountProduct(string id)
	{
		Save(true, id);
	}

	/// <summary>
	/// Returns the flag stored under id. It is false when DisableDiscountProduct has never run for
	/// that id.
	/// </summary>
	public	static bool NeedDiscountProduct(string id)
	{
		if (Exists(id))
		{
			return Load<bool>(id);
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// -1 is the first-read default and is stored, which keeps it distinct from a saved count of 0.
	/// </summary>
	public static int BonusGotCount
	{
		get
		{
			if (Exists(BONUS_GOT_COUNT)) return Load<int>(BONUS_GOT_COUNT);
			else
			{
				Save(-1, BONUS_GOT_COUNT);
				return -1;
			}
		}
		set
		{
			Save(value, BONUS_GOT_COUNT);
		}
	}

	/// <summary>
	/// The day count starts at 0 and is saved on first read.
	/// </summary>
	public	static int	NumOfPlayDay
	{
		get
		{
			if (Exists(NUM_OF_PLAY_DAY))	return Load<int>(NUM_OF_PLAY_DAY);
			Save(0, NUM_OF_PLAY_DAY);		return  0;
		}
		set
		{
			Save(value, NUM_OF_PLAY_DAY);
		}
	}

	/// <summary>
	/// Times are kept as long tick counts. 0 is stored and returned on first read, and the same
	/// holds for the last play, last quit and next stamina times.
	/// </summary>
	public	static long	FirstPlayTimeTicks
	{
		get
		{
			if (Exists(FIRST_PLAY_TIME_TICKS))	return Load<long>(FIRST_PLAY_TIME_TICKS);
			Save(0L, FIRST_PLAY_TIME_TICKS);	return  0;
		}
		set
		{
			Save(value, FIRST_PLAY_TIME_TICKS);
		}
	}

	public	static long	LastPlayTimeTicks
	{
		get
		{
			if (Exists(LAST_PLAY_TIME_TICKS))	return Load<long>(LAST_PLAY_TIME_TICKS);
			Save(0L, LAST_PLAY_TIME_TICKS);		return  0;
		}
		set
		{
			Save(value, LAST_PLAY_TIME_TICKS);
		}
	}

	public	static long	LastQuitTimeTicks
	{
		get
		{
			if (Exists(LAST_QUIT_TIME_TICKS))	return Load<long>(LAST_QUIT_TIME_TICKS);
			Save(0L, LAST_QUIT_TIME_TICKS);		return  0;
		}
		set
		{
			Save(value, LAST_QUIT_TIME_TICKS);
		}
	}

	public	static long	NextAddStaminaTimeTicks
	{
		get
		{
			if (Exists(NEXT_ADD_STAMINA_TIME_TICKS))	return Load<long>(NEXT_ADD_STAMINA_TIME_TICKS);
			Save(0L, NEXT_ADD_STAMINA_TIME_TICKS);		return  0;
		}
		set
		{
			Save(value, NEXT_ADD_STAMINA_TIME_TICKS);
		}
	}

	/// <summary>
	/// MissionComplete, CurrentMissionId and CurrentRewardType return false, null and -1 without
	/// saving them, so Exists stays false until a setter runs.
	/// </summary>
	public	static bool	MissionComplete
	{
		get
		{
			if (Exists(MISSION_COMPLETE))	return Load<bool>(MISSION_COMPLETE);
			else							return  false;
		}
		set
		{
			Save(value, MISSION_COMPLETE);
		}
	}

	public	static string	CurrentMissionId
	{
		get
		{
			if (Exists(CURRENT_MISSION_ID))	return Load<string>(CURRENT_MISSION_ID);
			else							return null;
		}
		set
		{
			Save(value, CURRENT_MISSION_ID);
		}
	}

	public	static int		CurrentRewardType
	{
		get
		{
			if (Exists(CURRENT_REWARD_TYPE))	return Load<int>(CURRENT_REWARD_TYPE);
			else								return -1;
		}
		set
		{
			Save(value, CURRENT_REWARD_TYPE);
		}
	}

	/// <summary>
	/// Builds MISSION_PROCESS_ followed by the MissionType member name. Renaming a member therefore
	/// moves its progress to a new, empty key.
	/// </summary>
	public	static string GetMissionProcessSaveID(MissionType type)
	{
		return MISSION_PROCESS + "_" + Enum.GetName(typeof(MissionType), type);
	}

	/// <summary>
	/// Returns true when a value already existed under the key and this call overwrote it, and
	/// false when the call created the key.
	/// </summary>
	public	static	bool	SaveMissionProcess(MissionType type, int process)
	{
		string saveID = GetMissionProcessSaveID(type);
		
		bool	exist = Exists(saveID);
		
		Save(process, saveID);

		return exist;
	}

	/// <summary>
	/// Progress that is missing starts at 1 and is saved through SaveMissionProcess, so the next
	/// call finds the key.
	/// </summary>
	public	static	int		GetMissionProcess(MissionType type)
	{
		int
		process = 1;
		
		string saveID = GetMissionProcessSaveID(type);
		
		if (Exists(saveID))
		{
			process = Load<int>(saveID);
		}
		else
		{
			SaveMissionProcess(type, process);
		}
		return process;
	}

	/// <summary>
	/// Upgrade levels use the same scheme as mission progress, keyed UPGRADES_LEVEL_ plus the
	/// UpgradesType member name.
	/// </summary>
	public	static string GetUpgradesLevelSaveID(UpgradesType type)
	{
		return UPGRADES_LEVEL + "_" + Enum.GetName(typeof(UpgradesType), type);
	}

	public	static	bool	SaveUpgradesLevel(UpgradesType type, int level)
	{
		string saveID = GetUpgradesLevelSaveID(type);
		
		bool	exist = Exists(saveID);
		
		Save(level, saveID);

		return exist;
	}

	/// <summary>
	/// Levels that are missing start at 1 and are saved before being returned.
	/// </summary>
	public	static	int		GetUpgradesLevel(UpgradesType type)
	{
		int
		level = 1;
		
		string saveID = GetUpgradesLevelSaveID(type);
		
		if (Exists(saveID))
		{
			level = Load<int>(saveID);
		}
		else
		{
			SaveUpgradesLevel(type, level);
		}
		return level;
	}

	/// <summary>
	/// Consumable quantities are keyed CONSUMABLES_QTY_ plus the ConsumablesType member name.
	/// </summary>
	public	static string GetConsumablesQtySaveID(ConsumablesType type)
	{
		return CONSUMABLES_QTY + "_" + Enum.GetName(typeof(ConsumablesType), type);
	}

	public	static	bool	SaveConsumablesQty(ConsumablesType type, int qty)
	{
		string saveID = GetConsumablesQtySaveID(type);
		
		bool	exist = Exists(saveID);
		
		Save(qty, saveID);

		return exist;
	}

	/// <summary>
	/// Quantities that are missing start at 0 and are saved on first read.
	/// </summary>
	public	static	int		GetConsumablesQty(ConsumablesType type)
	{
		int
		qty = 0;
		
		string saveID = GetConsumablesQtySaveID(type);
		
		if (Exists(saveID))
		{
			qty = Load<int>(saveID);
		}
		else
		{
			SaveConsumablesQty(type, qty);
		}
		return qty;
	}

	/// <summary>
	/// Returns the whole consumable bit mask, creating it as 0 on first read.
	/// </summary>
	public	static	int		GetConsumablesStates()
	{
		int
		consStates = 0;
		
		if (Exists(CONSUMABLES_STATE))
		{
			consStates = Load<int>(CONSUMABLES_STATE);
		}
		else
		{
			Save(consStates, CONSUMABLES_STATE);
		}
		return consStates;
	}

	/// <summary>
	/// Tests bit (int)type of the mask. With a saved mask of 5 (binary 101), types 0 and 2 read
	/// true and type 1 reads false. C# masks an int shift count to its low five bits, so enum
	/// values must stay below 32 to get distinct bits.
	/// </summary>
	public	static	bool	GetConsumablesState(ConsumablesType type)
	{
		int
		consStates = 0;
		
		if (Exists(CONSUMABLES_STATE))
		{
			consStates = Load<int>(CONSUMABLES_STATE);
		}
		else
		{
			Save(consStates, CONSUMABLES_STATE);
		}
		
		return (((consStates >> (int)type) & 0x01) == 1);
	}

	/// <summary>
	/// Loads the mask, or 0 if it is absent, then sets or clears only bit (int)type and saves the
	/// whole mask. For example, mask 5 with type 1 set gives 7, and then clearing type 0 gives 6.
	/// </summary>
	public	static	void	SetConsumablesState(ConsumablesType type, bool state)
	{
		int
		consStates = 0;
		
		if (Exists(CONSUMABLES_STATE))
		{
			consStates = Load<int>(CONSUMABLES_STATE);
		}
		
		if (state)	consStates |= (1 << (int)type);
		else		consStates &= ~(1 << (int)type);
		
		Save(consStates, CONSUMABLES_STATE);
	}

	/// <summary>
	/// The selected index defaults to 0 and is saved on first read.
	/// </summary>
	public	static int	SelectedHamsterIDX
	{
		get
		{
			if (Exists(HAMSTER_SELECT_INDEX))	return Load<int>(HAMSTER_SELECT_INDEX);
			Save(0, HAMSTER_SELECT_INDEX);		return 0;
		}
		set
		{
			Save(value, HAMSTER_SELECT_INDEX);
		}
	}

	/// <summary>
	/// Hamster keys use a string id rather than an enum name, giving HAMSTER_LEVEL_ plus the id.
	/// </summary>
	public static string GetHamsterLevelSaveID(string id)
	{
		return HAMSTER_LEVEL + "_" + id;
	}

	public	static	bool	SaveHamsterLevel(string id, int level)
	{
		string saveID = GetHamsterLevelSaveID(id);
		
		bool	exist = Exists(saveID);
		
		Save(level, saveID);

		return exist;
	}

	/// <summary>
	/// Returns -1 for a hamster with no stored level and does not save it, so -1 stays distinct
	/// from any level that has been saved.
	/// </summary>
	public	static	int		GetHamsterLevel(string id)
	{
		int
		level = -1;
		
		string saveID = GetHamsterLevelSaveID(id);
		
		if (Exists(saveID)) level = Load<int>(saveID);

		return level;
	}

	/// <summary>
	/// The selected sidekick index defaults to 0 and is saved on first read.
	/// </summary>
	public	static int	SelectedSideKickIDX
	{
		get
		{
			if (Exists(SIDEKICK_SELECT_INDEX))	return Load<int>(SIDEKICK_SELECT_INDEX);
			Save(0, SIDEKICK_SELECT_INDEX);		return 0;
		}
		set
		{
			Save(value, SIDEKICK_SELECT_INDEX);
		}
	}

	/// <summary>
	/// Sidekick levels follow the hamster scheme, keyed SIDEKICK_LEVEL_ plus the id.
	/// </summary>
	public static string GetSideKickLevelSaveID(string id)
	{
		return SIDEKICK_LEVEL + "_" + id;
	}

	public	static	bool	SaveSideKickLevel(string id, int level)
	{
		string saveID = GetSideKickLevelSaveID(id);
		
		bool	exist = Exists(saveID);
		
		Save(level, saveID);

		return exist;
	}

	/// <summary>
	/// Returns -1 without saving when no level is stored for the id.
	/// </summary>
	public	static	int		GetSideKickLevel(string id)
	{
		int
		level = -1;
		
		string saveID = GetSideKickLevelSaveID(id);
		
		if (Exists(saveID)) level = Load<int>(saveID);

		return level;
	}

	/// <summary>
	/// Collected people are boolean flags keyed COLLECT_ plus the id.
	/// </summary>
	public	static	string GetPeopleCollectID(string id)
	{
		return PEOPLE_COLLECT + "_" + id;
	}

	/// <summary>
	/// Returns false until SavePeopleCollectFlag has stored a flag for the id.
	/// </summary>
	public	static	bool	GetPeopleCollectFlag(string id)
	{
		string	saveID = GetPeopleCollectID(id);
		if (Exists(saveID)) return Load<bool>(saveID);
		else				return false;
	}

	public	static	void	SavePeopleCollectFlag(string id, bool flag)
	{
		string	saveID = GetPeopleCollectID(id);
		Save(flag, saveID);
	}
	/// <summary>
	/// Collection rewards use the same flag scheme, keyed REWARD_ plus the id.
	/// </summary>
	public	static	string GetCollectionRewardID(string id)
	{
		return COLLECTION_REWARD + "_" + id;
	}

	public	static	bool	GetCollectionRewardFlag (string id)
	{
		string	saveID = GetCollectionRewardID(id);
		if (Exists(saveID)) return Load<bool>(saveID);
		else				return false;
	}

	public	static	void	SaveCollectionRewardFlag(string id, bool flag)
	{
		string	saveID = GetCollectionRewardID(id);
		Save(flag, saveID);
	}

	/// <summary>
	/// Scores and last-run values default to 0 without being saved. The setter stores the value as
	/// given, so any comparison with the previous best happens in the caller.
	/// </summary>
	public	static int	HighestGameScoreOverAll
	{
		get
		{
			if (Exists(HIGHEST_GAME_SCORE_ALL))	return Load<int>(HIGHEST_GAME_SCORE_ALL);
			else								return 0;
		}
		set
		{
			Save(value, HIGHEST_GAME_SCORE_ALL);
		}
	}

	public	static int	HighestGameScoreWeekly
	{
		get
		{
			if (Exists(HIGHEST_GAME_SCORE_WEEK))	return Load<int>(HIGHEST_GAME_SCORE_WEEK);
			else									return 0;
		}
		set
		{
			Save(value, HIGHEST_GAME_SCORE_WEEK);
		}
	}

	public	static int	LastGameScore
	{
		get
		{
			if (Exists(IN_GAME_SCORE))	return Load<int>(IN_GAME_SCORE);
			else						return 0;
		}
		set
		{
			Save(value, IN_GAME_SCORE);
		}
	}

	public	static int	LastGameCoin
	{
		get
		{
			if (Exists(IN_GAME_COIN))	return Load<int>(IN_GAME_COIN);
			else						return 0;
		}
		set
		{
			Save(value, IN_GAME_COIN);
		}
	}

	public	static float	LastGameRunDistance
	{
		get
		{
			if (Exists(IN_GAME_RUN_DIS))	return Load<float>(IN_GAME_RUN_DIS);
			else							return 0;
		}
		set
		{
			Save(value, IN_GAME_RUN_DIS);
		}
	}

	public	static int		LastGameStateReach
	{
		get
		{
			if (Exists(IN_GAME_STAGE))	return Load<int>(IN_GAME_STAGE);
			else						return 0;
		}
		set
		{
			Save(value, IN_GAME_STAGE);
		}
	}

	public	static int		LastGameEventObj
	{
		get
		{
			if (Exists(IN_GAME_EVENT_OBJ))	return Load<int>(IN_GAME_EVENT_OBJ);
			else							return 0;
		}
		set
		{
			Save(value, IN_GAME_EVENT_OBJ);
		}
	}

	/// <summary>
	/// Returns null when no run has stored a value.
	/// </summary>
	public	static string LastGameCollectPeople
	{
		get
		{
			if (Exists(IN_GAME_COLLECT_PPL))return Load<string>(IN_GAME_COLLECT_PPL);
			else							return null;
		}
		set
		{
			Save(value, IN_GAME_COLLECT_PPL);
		}
	}

	/// <summary>
	/// Rebuilt on every read from two comma-joined strings, with the keys in one tag and the values
	/// in the other, paired by position. For example, keys a,b and values 1.5,2 give {a:1.5, b:2}.
	/// If either tag is missing or the counts differ, an empty dictionary is returned.
	/// </summary>
	public static Dictionary<string, float>	LastGameExpMultipleDict
	{
		get
		{
			Dictionary<string, float>	dict = new Dictionary<string, float>();
			if (Exists(IN_GAME_EXPM_KEY) && Exists(IN_GAME_EXPM_VAL))
			{
				string[] keys = Load<string>(IN_GAME_EXPM_KEY).Split(',');
				string[] vals = Load<string>(IN_GAME_EXPM_VAL).Split(',');
				// An empty stored key string splits into one empty element, and this check turns
				// that case into an empty dictionary.
				if (keys[0].Length > 0 && keys.Length == vals.Length)
				{
					for (int i = 0; i < keys.Length; i++)
					{
						// Values are written and read in the invariant culture, so a decimal
						// comma never splits a value.
						dict.Add(keys[i], float.Parse(vals[i], System.Globalization.CultureInfo.InvariantCulture));
					}
					return dict;
				}
			}
			return dict;
		}
		// Joins the entries in the dictionary's enumeration order and saves both strings.
		set
		{
			string	keySaved = string.Empty;
			string	valSaved = string.Empty;
			bool	isFirst = true;
			
			// An empty dictionary saves two empty strings, which load back as an empty dictionary.
			foreach (KeyValuePair<string, float> pair in value)
			{
				if (isFirst)
				{
					isFirst = false;
					keySaved += pair.Key;
					valSaved += pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					keySaved += ("," + pair.Key);
					valSaved += ("," + pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			Save(keySaved, IN_GAME_EXPM_KEY);
			Save(valSaved, IN_GAME_EXPM_VAL);
		}
	}

	/// <summary>
	/// Uses the same two-tag storage and parsing as LastGameExpMultipleDict, under the
	/// coin-multiplier tags.
	/// </summary>
	public static Dictionary<string, float>	LastGameCoinMultipleDict
	{
		get
		{
			Dictionary<string, float>	dict = new Dictionary<string, float>();
			if (Exists(IN_GAME_COINM_KEY) && Exists(IN_GAME_COINM_VAL))
			{
				string[] keys = Load<string>(IN_GAME_COINM_KEY).Split(',');
				string[] vals = Load<string>(IN_GAME_COINM_VAL).Split(',');
				if (keys[0].Length > 0 && keys.Length == vals.Length)
				{
					for (int i = 0; i < keys.Length; i++)
					{
						dict.Add(keys[i], float.Parse(vals[i], System.Globalization.CultureInfo.InvariantCulture));
					}
					return dict;
				}
			}
			return dict;
		}
		set
		{
			string	keySaved = string.Empty;
			string	valSaved = string.Empty;
			bool	isFirst = true;
			
			foreach (KeyValuePair<string, float> pair in value)
			{
				if (isFirst)
				{
					isFirst = false;
					keySaved += pair.Key;
					valSaved += pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
				}
				else
				{
					keySaved += ("," + pair.Key);
					valSaved += ("," + pair.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
				}
			}
			Save(keySaved, IN_GAME_COINM_KEY);
			Save(valSaved, IN_GAME_COINM_VAL);
		}
	}

	/// <summary>
	/// Returns 0 without saving when no multiplier is stored.
	/// </summary>
	public static float		LastGameScoreMultiple
	{
		get
		{
			if (Exists(IN_GAME_SCOREM))	return Load<float>(IN_GAME_SCOREM);
			else						return 0;
		}
		set
		{
			Save(value, IN_GAME_SCOREM);
		}
	}

	/// <summary>
	/// The list is stored as one comma-joined string and split on read. The getter returns null
	/// when nothing has been saved, and AddInvitedFriends checks for that.
	/// </summary>
	public	static string[] InvitedFriendList
	{
		get
		{
			if (Exists(INVITED_FRIEND_LIST))
			{
				string	idBuf = Load<string>(INVITED_FRIEND_LIST);
				return idBuf.Split(',');
			}
			else
			{
				return null;
			}
		}
		// Replaces the whole stored list, joining the entries with commas in array order.
		set
		{
			string	finalIds = string.Empty;
			for (int i = 0; i < value.Length; i++)
			{
				if (i == 0)
				{
					finalIds += value[i];
				}
				else
				{
					finalIds += ",";
					finalIds += value[i];
				}
			}
			Save(finalIds, INVITED_FRIEND_LIST);
		}
	}

	/// <summary>
	/// Appends ids to the saved list and rewrites it. Ids already present are not removed, so the
	/// list can hold duplicates.
	/// </summary>
	public	static void AddInvitedFriends(string[] ids)
	{
		string[]	oldFriends = InvitedFriendList;

		List<string>finalIds = new List<string>();
		
		if (oldFriends != null) finalIds.AddRange(oldFriends);

		finalIds.AddRange(ids);

		InvitedFriendList = finalIds.ToArray();
	}

	/// <summary>
	/// Returns -1 when no language index has been saved, and does not write that value back.
	/// </summary>
	public	static int	LanguagesIndex
	{
		get
		{
			if (Exists(LANGUAGES_INDEX))	return Load<int>(LANGUAGES_INDEX);
			else							return -1;
		}
		set
		{
			Save(value, LANGUAGES_INDEX);
		}
	}

	/// <summary>
	/// Reads the settings bit mask, storing the 0xf3 default on first read.
	/// </summary>
	public	static	int		GetGameSettingStates()
	{
		int
		setStates = 0xf3;
		
		if (Exists(GAMESETTING_STATE))
		{
			setStates = Load<int>(GAMESETTING_STATE);
		}
		else
		{
			Save(setStates, GAMESETTING_STATE);
		}
		return setStates;
	}

	/// <summary>
	/// Uses the same bit test as GetConsumablesState, indexed by the SettingOption value, and saves
	/// the 0xf3 default when no mask exists.
	/// </summary>
	public	static	bool	GetGameSettingState(GameGlobal.SettingOption option)
	{
		int
		setStates = 0xf3;

		if (Exists(GAMESETTING_STATE))
		{
			setStates = Load<int>(GAMESETTING_STATE);
		}
		else
		{
			Save(setStates, GAMESETTING_STATE);
		}
		
		return (((setStates >> (int)option) & 0x01) == 1);
	}

	/// <summary>
	/// Sets or clears one bit and saves the full mask. When no mask has been saved yet, it starts
	/// from 0xe3.
	/// </summary>
	public	static	void	SetGameSettingState(GameGlobal.SettingOption option, bool state)
	{
		int
		setStates = 0xe3;

		if (Exists(GAMESETTING_STATE))
		{
			setStates = Load<int>(GAMESETTING_STATE);
		}

		if (state)	setStates |= (1 << (int)option);
		else		setStates &= ~(1 << (int)option);
		
		Save(setStates, GAMESETTING_STATE);
	}

	/// <summary>
	/// Flips one bit and returns its new value. With a mask of 0 and option 3, bit 3 becomes set
	/// and true is returned, and a second call clears the bit and returns false.
	/// </summary>
	public	static	bool	SwitchGameSettingState(GameGlobal.SettingOption option)
	{
		int
		setStates = 0xe3;

		if (Exists(GAMESETTING_STATE))
		{
			setStates = Load<int>(GAMESETTING_STATE);
		}
		
		bool
		state = (((setStates >> (int)option) & 0x01) == 1);

		if (state)	setStates &= ~(1 << (int)option);
		else		setStates |= (1 << (int)option);
		
		Save(setStates, GAMESETTING_STATE);
		
		return !state;
	}

	/// <summary>
	/// The rated flag defaults to false and the last ask day to 0, and neither default is saved.
	/// </summary>
	public	static	bool	IsPlayerRated
	{
		get
		{
			if (Exists(RATED_KAY))	return Load<bool>(RATED_KAY);
			return false;
		}
		set
		{
			Save(value, RATED_KAY);
		}
	}

	public	static	int	LastAskRateDay
	{
		get
		{
			if (Exists(LATE_ASK_DAY))	return Load<int>(LATE_ASK_DAY);
			return 0;
		}
		set
		{
			Save(value, LATE_ASK_DAY);
		}
	}

	#endregion
}
