/*
 * Keeps one game object alive across scenes that carries a run's state: currentStates holds the
 * hamster, sidekick, upgrade, consumable and power-up values a run uses, and resultStates collects
 * score, coins, multipliers and collected people. Callers reach it through Instance, which reuses
 * a scene object or spawns the prefab. Before a run, the Setup and Update methods fill
 * currentStates from stats rows and saved data. UpdateUpgradesState adds to the dash, kata and
 * life values SetupHamster sets, so calling SetupHamster afterwards would overwrite those
 * upgrades. The Save, Load and Clear methods copy resultStates fields to and from GameSaveManager.
 */
using UnityEngine;

public class GameStateManager : MonoBehaviour 
{
#region Singleton Instance
    /// <summary>
    /// Cached on first access through Instance; while it is null, every access repeats the scene
    /// search and, failing that, the prefab spawn.
    /// </summary>
    private static GameStateManager _inst;
	public static string GameStateManagerPath = "Prefabs/GameStateManager";
	
	// Keep track of persistance global var
	[SerializeField]
	private GameStates currentStates;
    public GameStates CurrentStates
    {
        get { return currentStates; }
        set { currentStates = value; }
    }

    [SerializeField]
    private ResultStates resultStates;
    public ResultStates ResultStates
    {
        get { return resultStates; }
        set { resultStates = value; }
    }

	/// <summary>
	/// Checks the scene for an object named GameStateManager before instantiating the prefab, so an
	/// existing manager is reused rather than duplicated.
	/// </summary>
	public static GameStateManager Instance 
	{
		get 
		{
			if( _inst == null )
			{
				FindGameStateManager();
				if( _inst == null )
				{
					InitManager();
				}
			}
			return _inst;
		}
	}

    static void FindGameStateManager()
    {
        // Matches by object name only; an object with that name but without the component leaves
        // _inst null, which sends Instance on to InitManager.
        GameObject obj = GameObject.Find("GameStateManager");
        if (obj != null)
        {
            _inst = obj.GetComponent<GameStateManager>();
        }
    }

	static void InitManager()
	{
		// Loads the prefab at GameStateManagerPath as the component type and clones it, giving the
		// clone's component.
		_inst = (GameObject.Instantiate(Resources.Load (GameStateManagerPath, typeof(GameStateManager))) as GameStateManager);
		// Renaming drops the Unity "(Clone)" suffix, so FindGameStateManager can match this object
		// by name.
		_inst.name = "GameStateManager";
		
        // A new instance starts from empty states and is kept across scene loads.
        _inst.ResetState();

		DontDestroyOnLoad( _inst );
	}
#endregion

	void Awake () 
	{
	}
	
    /// <summary>
    /// Both state objects are replaced; SetupHamster and UpdateUpgradesState write into
    /// currentStates.hamsterData fields.
    /// </summary>
    public void ResetState()
    {
        currentStates = new GameStates();
        currentStates.hamsterData = new HamsterData();
        currentStates.sideKickData = new SideKickData();

        resultStates = new ResultStates();
    }

    /// <summary>
    /// The exp dictionary is always written, as the recorded result applies it. An empty coin
    /// dictionary is not written, so an earlier run's saved one stays in place.
    /// </summary>
    public void SaveInGameMultiple()
    {
        GameSaveManager.LastGameScoreMultiple = resultStates.scoreMultiple;

        GameSaveManager.LastGameExpMultipleDict = resultStates.expMultipleDict;

        if (resultStates.coinMultipleDict.Count > 0)
            GameSaveManager.LastGameCoinMultipleDict = resultStates.coinMultipleDict;
    }

    public void LoadInGameMultiple()
    {
        // Restores the three multiplier values saved by SaveInGameMultiple.
        resultStates.scoreMultiple = GameSaveManager.LastGameScoreMultiple;
        resultStates.expMultipleDict = GameSaveManager.LastGameExpMultipleDict;
        resultStates.coinMultipleDict = GameSaveManager.LastGameCoinMultipleDict;
    }

    public void SaveGameRecord()
    {
        GameSaveManager.LastGameScore = resultStates.score;
        GameSaveManager.LastGameCoin = resultStates.coin;
        GameSaveManager.LastGameEventObj = resultStates.eventObj;
        GameSaveManager.LastGameRunDistance = resultStates.runDistance;

        GameSaveManager.LastGameStateReach = resultStates.stateReach;

        // Joins names with commas and no trailing separator, e.g. [a, b, c] gives "a,b,c"; an
        // empty list stores an empty string.
        string people = string.Empty;
        for (int i = 0; i < resultStates.collectPeopleList.Count; i++)
        {
            if (i == 0)
                people += resultStates.collectPeopleList[i];
            else
                people += "," + resultStates.collectPeopleList[i];
        }

        GameSaveManager.LastGameCollectPeople = people;
    }

    public void ClearGameRecord()
    {
        // Run distance and stage reach keep their saved values.
        GameSaveManager.LastGameScore = 0;
        GameSaveManager.LastGameCoin = 0;
        GameSaveManager.LastGameEventObj = 0;

        GameSaveManager.LastGameCollectPeople = string.Empty;
    }

    public void SetPlayRankScoreMultiple(float m)
    {
        resultStates.scoreMultiple = m;
    }

    public void SetupInGameSetting(GoogleFu.InGameSettingStatsRow inGameSettingStatsRow)
    {
        // The distance-experience multiplier goes into the results, and obstacle damage into the
        // run state.
        resultStates.disExpMultiple = inGameSettingStatsRow._DISTEXP;

        currentStates.obsDamage = inGameSettingStatsRow._OBSDAMAGE;
    }

    public void SetupHamster(GoogleFu.HamsterStatsRow hamsterData, GoogleFu.SkillStatsRow skillData)
    {
        currentStates.maxTimeLife = hamsterData._TIMELIFE;
        currentStates.lifeConsumeSpeed = hamsterData._TIMECONSUMSP;
        currentStates.timeBarSize = hamsterData._TIMEBARSIZE;

        // The cast truncates toward zero, so a fractional value such as 12.7 becomes 12.
        currentStates.maxKataEN = (int)hamsterData._KATAEN;
        currentStates.kataENConsumeSpeed = hamsterData._KATACONSUMSP;
        currentStates.kataBarSize = hamsterData._KATABARSIZE;

        // copy basic attribute to run-time state
        currentStates.hamsterData.runSpeed = hamsterData._SPEED;
        currentStates.hamsterData.maxJump = hamsterData._JUMP;
        currentStates.hamsterData.dashSpeed = hamsterData._DASHSPEED;
        currentStates.hamsterData.dashTime = hamsterData._DASHTIME;
        currentStates.hamsterData.magnetSize = hamsterData._MAGNETSIZE;

        // Skill
        if(skillData == null)
            currentStates.hamsterData.skillData = new HamsterSkillData();
        else
            currentStates.hamsterData.skillData = new HamsterSkillData(skillData);

        // Skin
        currentStates.hamsterData.skin = hamsterData._SKIN;
    }

    public void SetupSideKick(SideKickData data)
    {
        currentStates.sideKickData = data;
    }

    public void SetupPeople(GoogleFu.PeopleStatsRow[] data, bool[] collectFlags)
    {
        currentStates.peopleStatsRows = data;
        currentStates.peopleCollectFlags = collectFlags;
    }

    public void UpdateUpgradesState(Upgrades[] upgrades)
    {
        // DASH, KATA and LIFE add to or subtract from existing values, so calling this twice
        // stacks them, while MAGNET and SEED overwrite.
        foreach (Upgrades upgradeItem in upgrades)
        {
            switch (upgradeItem.type)
            {
                case UpgradesType.DASH:
                    {
                        currentStates.hamsterData.dashSpeed += upgradeItem.value1;
                        currentStates.hamsterData.dashTime += upgradeItem.value2;
                        break;
                    }
                case UpgradesType.KATA:
                    {
                        // Example: bar size 100 and consume speed 5 with value1 20 and value2 1
                        // become 120 and 4.
                        currentStates.kataBarSize += upgradeItem.value1;
                        currentStates.kataENConsumeSpeed -= upgradeItem.value2;
                        break;
                    }
                case UpgradesType.LIFE:
                    {
                        currentStates.lifeIcon = upgradeItem.icon;
                        currentStates.maxTimeLife += upgradeItem.value1;
                        break;
                    }
                case UpgradesType.MAGNET:
                    {
                        currentStates.magnetIcon = upgradeItem.icon;
                        // Set outright, and the size goes to currentStates.magnetSize, not the
                        // hamsterData.magnetSize from SetupHamster.
                        currentStates.magnetTime = upgradeItem.value1;
                        currentStates.magnetSize = upgradeItem.value2;
                        break;
                    }
                case UpgradesType.SEED:
                    {
                        currentStates.seedIcon = upgradeItem.icon;

                        // Key 101 is written in both tables whether or not it exists;
                        // UpdateInGamePupsState only adds missing keys, so these values win when
                        // upgrades are applied before it.
                        if (currentStates.inGamePowupsKataEnList.ContainsKey(101))
                            currentStates.inGamePowupsKataEnList[101] = upgradeItem.value1;
                        else
                            currentStates.inGamePowupsKataEnList.Add(101, upgradeItem.value1);

                        if (currentStates.inGamePowupsScoreList.ContainsKey(101))
                            currentStates.inGamePowupsScoreList[101] = upgradeItem.value2;
                        else
                            currentStates.inGamePowupsScoreList.Add(101, upgradeItem.value2);
                        break;
                    }
            }
        }
    }

    public void UpdateConsumablesState(Consumables[] consumables)
    {
        // Takes a fresh snapshot of the saved consumable states; only consumables whose saved
        // state is true are applied, and types outside the switch are skipped.
        currentStates.consStates = GameSaveManager.GetConsumablesStates();

        foreach (Consumables consumableItem in consumables)
        {
            if (GameSaveManager.GetConsumablesState(consumableItem.type))
            {
                switch (consumableItem.type)
                {
                    case ConsumablesType.ADDLIFE:
                        {
                            currentStates.additionalTimeLife = consumableItem.value;

                            FlurryManager.LogConsumableUsed("Extra Energy");
                            break;
                        }
                    case ConsumablesType.DASHSTART:
                        {
                            currentStates.canDashStart = true;
                            currentStates.dashStartTime = consumableItem.value;

                            FlurryManager.LogConsumableUsed("Rocket Start");
                            break;
                        }
                    case ConsumablesType.EXTRAEXP:
                        {
                            // Stored under the key EXTRAEXP in the exp dictionary that
                            // SaveInGameMultiple always writes, replacing any earlier value.
                            if (resultStates.expMultipleDict.ContainsKey("EXTRAEXP"))
                                resultStates.expMultipleDict["EXTRAEXP"] = consumableItem.value;
                            else
                                resultStates.expMultipleDict.Add("EXTRAEXP", consumableItem.value);

                            FlurryManager.LogConsumableUsed("Extra Exp");
                            break;
                        }
                    case ConsumablesType.PUPSEX:
                        {
                            currentStates.powerupExtend = true;
                            FlurryManager.LogConsumableUsed("Longer Duration");
                            break;
                        }
                    case ConsumablesType.RESURRECT:
                        {
                            currentStates.canResurrect = true;
                            currentStates.resurrectTime = consumableItem.value;

                            FlurryManager.LogConsumableUsed("Resurrection");
                            break;
                        }
                }
            }
        }
    }

    public void UpdateInGamePupsState(GoogleFu.InGamePupsStats inGamePupsStats)
    {
        // Each nonzero value is added under the row's _ID only when that ID is missing, so
        // existing entries, such as key 101 from a SEED upgrade, are kept, and duplicate rows keep
        // the first value.
        foreach (GoogleFu.InGamePupsStatsRow row in inGamePupsStats.Rows)
        {
            if (row._KATAEN != 0 && !currentStates.inGamePowupsKataEnList.ContainsKey(row._ID))
                currentStates.inGamePowupsKataEnList.Add(row._ID, row._KATAEN);

            if (row._SCORE != 0 && !currentStates.inGamePowupsScoreList.ContainsKey(row._ID))
                currentStates.inGamePowupsScoreList.Add(row._ID, row._SCORE);

            // A row with ID 901 never enters the coin table, whatever its coin value.
            if (row._COIN != 0 && !currentStates.inGamePowupsCoinList.ContainsKey(row._ID)
                && row._ID != 901)
                currentStates.inGamePowupsCoinList.Add(row._ID, row._COIN);

            if (row._VALUE != 0 && !currentStates.inGamePowupsValueList.ContainsKey(row._ID))
                currentStates.inGamePowupsValueList.Add(row._ID, row._VALUE);
        }
    }
}
