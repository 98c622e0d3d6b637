/*
 * Prepares the menu scene after a run and sets up the next one. It hands stat tables found under a
 * data holder to the child manager components and applies the saved audio settings. It shows a
 * result popup for the last run, then rank-up and mission popups after it. It also fills
 * GameStateManager before a new run starts. The static Instance is set in Start, or looked up by
 * object name if it is read earlier. Rewards, high scores and follow-up popups are applied from
 * popup state callbacks, so nothing changes until the result popup reaches Disappear.
 */
using System.Collections;
using UnityEngine;
using GoogleFu;

public class GamePrepareManager : MonoBehaviour
{
    public static string GameManagerPrefabPath = "Prefabs/GameManager";

    private static GamePrepareManager _inst;

    /// <summary>
    /// If this is read before Start has run, FindGameManager finds the instance by object name.
    /// Once _inst is set, later reads skip that lookup.
    /// </summary>
    public static GamePrepareManager Instance
    {
        get
        {
            if (_inst == null)
            {
                FindGameManager();
            }

            return _inst;
        }
    }

    /// <summary>
    /// Parent object whose children carry the stat table components. FindGameData searches it for
    /// each table.
    /// </summary>
    public GameObject gameDataHolder;
    public InGameSettingStats inGameSettingStats;

    [SerializeField]
    private MenuUIController menuUIController;
    [SerializeField]
    private GamePopup.PopupController popupController;
    [SerializeField]
    private CharacterManager characterManager;
    [SerializeField]
    private PowerupsManager powerupsManager;
    [SerializeField]
    private MissionManager missionManager;
    [SerializeField]
    private PlayerDataManager playerDataManager;
    [SerializeField]
    private IAPManager iapManager;
    [SerializeField]
    private CollectionManager collectionManager;
    [SerializeField]
    private DailyBonusManager dailyBonusManager;
    [SerializeField]
    private TapjoyManager tapjoyManager;

    /// <summary>
    /// Takes each stats component from gameDataHolder's children and assigns it to the manager that
    /// uses it. It reads the serialized fields directly, not the lazy properties, so those fields
    /// must already be set in the inspector. GetComponentInChildren returns null for a missing
    /// table, which silently leaves that manager's field null.
    /// </summary>
    public void FindGameData()
    {
        inGameSettingStats = gameDataHolder.GetComponentInChildren<InGameSettingStats>();

        powerupsManager.upgradesStats = gameDataHolder.GetComponentInChildren<UpgradesStats>();
        powerupsManager.consumablesStats = gameDataHolder.GetComponentInChildren<ConsumablesStats>();
        powerupsManager.inGamePupsStats = gameDataHolder.GetComponentInChildren<InGamePupsStats>();
        playerDataManager.playerRankStats = gameDataHolder.GetComponentInChildren<PlayerRankStats>();
        missionManager.missionStats = gameDataHolder.GetComponentInChildren<MissionStats>();
        missionManager.rewardStats = gameDataHolder.GetComponentInChildren<MissionRewardStats>();
        collectionManager.peopleStats = gameDataHolder.GetComponentInChildren<PeopleStats>();
        collectionManager.collectionStats = gameDataHolder.GetComponentInChildren<CollectionStats>();

        characterManager.hamsterStats = gameDataHolder.GetComponentInChildren<HamsterStats>();
        characterManager.skillStats = gameDataHolder.GetComponentInChildren<SkillStats>();
        characterManager.sidekickStats = gameDataHolder.GetComponentInChildren<SideKickStats>();
        characterManager.priceStats = gameDataHolder.GetComponentInChildren<PriceStats>();
        iapManager.iapPackageStats = gameDataHolder.GetComponentInChildren<IAPPackageStats>();
        dailyBonusManager.dailyBonusStats = gameDataHolder.GetComponentInChildren<DailyBonusStats>();
    }

    void Start()
    {
        // Set before anything else so that popup callbacks and other code reaching Instance do not
        // need the name lookup.
        _inst = this;
        // Both controllers are initialized before any popup is queued or popped below.
        PopupController.InitController();
        MenuUIController.InitController();

        // inGameSettingStats must already be set, either by FindGameData or in the inspector,
        // because only its first row is read here.
        GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);
        // resultSaved means a run finished in this session and its live ResultStates are shown.
        // Otherwise a positive LastGameScore means a persisted record is shown, with fromRecord
        // true. If neither holds, no result popup appears.
        if (GameStateManager.Instance.ResultStates.resultSaved)
        {
            LoadResultPopup(false);
        }
        else if (GameSaveManager.LastGameScore > 0)
        {
            LoadResultPopup(true);
        }
        SetupSound();
        ShowRateGame();

        AdManager.Instance.ShouldShowInterstitial = true;
        // Runs only when exactly one day has passed since the start date, not on day 0 or day 2
        // and later.
        if (GameTimeManager.GetDaysFromStartDate() == 1)
        {
            TapjoyManager.CompletePPAReturnNextDay();
        }
    }

    /// <summary>
    /// Queries java.util.Locale.getDefault through Unity's Android bridge. Any failure, including a
    /// platform without the bridge, returns the literal "Error" instead of throwing, so callers
    /// must treat that string as a failure value.
    /// </summary>
    public static string GetLanguage()
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>("getDefault");
            return ajo.Call<string>("getLanguage");
        }
        catch (System.Exception)
        {
            return "Error";
        }
    }

    /// <summary>
    /// Same bridge call as GetLanguage, but returns the locale's country code. It also returns
    /// "Error" on any failure.
    /// </summary>
    public static string GetCountry()
    {
        try
        {
            AndroidJavaClass ajc = new AndroidJavaClass("java.util.Locale");
            AndroidJavaObject ajo = ajc.CallStatic<AndroidJavaObject>("getDefault");
            return ajo.Call<string>("getCountry");
        }
        catch (System.Exception)
        {
            return "Error";
        }
    }

    /// <summary>
    /// The prompt appears at most once per play-day count. LastAskRateDay is moved up before
    /// queuing, so with NumOfPlayDay 3 and LastAskRateDay 2 it shows once, and later calls on day 3
    /// skip it. Once IsPlayerRated is true it never shows again.
    /// </summary>
    private void ShowRateGame()
    {
        if (!GameSaveManager.IsPlayerRated && GameSaveManager.NumOfPlayDay > GameSaveManager.LastAskRateDay)
        {
            GameSaveManager.LastAskRateDay = GameSaveManager.NumOfPlayDay;
            Hashtable popTable = new Hashtable();
            popTable.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
            popTable.Add(GamePopup.POPUP_KEY.MSG, "RATE");
            popTable.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "OK");
            PopupController.AddToQueue(popTable, new GamePopup.PopupCallback(delegate(int id, GamePopup.PopupState state, int returnVal)
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    // Only returnVal 1 marks the player as rated and opens the store page. Every
                    // triggered event closes the popup, whatever the value.
                    if (returnVal == 1)
                    {
                        FlurryManager.LogRatingConfirm(GameSaveManager.NumOfPlayDay);
                        GameSaveManager.IsPlayerRated = true;
                        Application.OpenURL("market://details?id=com.example.app");
                    }
                    PopupController.CloseByID(id);                       
                }
                else if (state == GamePopup.PopupState.Closing)
                {
                    FlurryManager.LogRatingExit();
                }
            }));
        }       

    }

    /// <summary>
    /// Applies the saved Music and SFX toggles. Music is started or stopped right away, while SFX
    /// only sets a flag.
    /// </summary>
    private void SetupSound()
    {
        if (GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Music))
        {
            AudioManager.PlayMusic();
        }
        else
        {
            AudioManager.StopMusic();
        }
        AudioManager.PlaySFX = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.SFX);
    }

    /// <summary>
    /// Builds the result popup either from the persisted record (fromRecord) or from the live
    /// ResultStates. Score is the raw score times scoreMultiple, truncated, so 1000 × 1.25 gives
    /// 1250. Exp is run distance × disExpMultiple × the product of the exp multipliers, truncated,
    /// so 500 × 0.2 × 1.5 gives 150.
    /// </summary>
    private void LoadResultPopup(bool fromRecord)
    {
        string[] pplList;

        float scoreMultiple = 0;
        int score = 0;
        int coin = 0;
        int exp = 0;
        string ppl = string.Empty;
        // The consumable exp multipliers (Extra Exp) of the run also scale the distance exp.
        float expMultiple = 1f;
        foreach (float m in (fromRecord ? GameSaveManager.LastGameExpMultipleDict : GameStateManager.Instance.ResultStates.expMultipleDict).Values)
            expMultiple *= m;

        if (fromRecord)
        {
            scoreMultiple = GameSaveManager.LastGameScoreMultiple;
            score = (int)(GameSaveManager.LastGameScore * scoreMultiple);
            coin = GameSaveManager.LastGameCoin;
            // In the record branch disExpMultiple still comes from the live ResultStates, not from
            // the saved record.
            exp = (int) (GameSaveManager.LastGameRunDistance * GameStateManager.Instance.ResultStates.disExpMultiple * expMultiple);


            TapjoyManager.CompletePPAReachStage(GameSaveManager.LastGameStateReach);

            ppl = GameSaveManager.LastGameCollectPeople;
            // The saved people are one comma-separated string. Splitting an empty string yields
            // one empty element, so pplList.Length alone cannot show that nobody was collected.
            pplList = ppl.Split(',');

        }
        else
        {
            scoreMultiple = GameStateManager.Instance.ResultStates.scoreMultiple;
            score = (int)(GameStateManager.Instance.ResultStates.score * scoreMultiple);
            coin = GameStateManager.Instance.ResultStates.coin;
            exp = (int) (GameStateManager.Instance.ResultStates.runDistance * GameStateManager.Instance.ResultStates.disExpMultiple * expMultiple);

            TapjoyManager.CompletePPAReachStage(GameStateManager.Instance.ResultStates.stateReach);

            pplList = GameStateManager.Instance.ResultStates.collectPeopleList.ToArray();

        }

        Hashtable popTable = new Hashtable();
        popTable.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Result);
        popTable.Add(GamePopup.POPUP_KEY.SCORE, score);
        // Converts the multiplier into a percent bonus for display: 1.25 becomes 25 and 1.0
        // becomes 0.
        popTable.Add(GamePopup.POPUP_KEY.S_BONUS, (int) ((scoreMultiple - 1f) * 100f));
        popTable.Add(GamePopup.POPUP_KEY.COIN, coin);
        popTable.Add(GamePopup.POPUP_KEY.EXP, exp);
        popTable.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
        if (fromRecord)
        {
            // Checks ppl as well as the length, because of the single empty element that Split
            // returns for an empty string.
            if (!string.IsNullOrEmpty(ppl) && pplList.Length > 0)
            {
                popTable.Add(GamePopup.POPUP_KEY.PPL_UNLOCK, pplList);
            }
        }
        else
        {
            if (pplList.Length > 0)
            {
                popTable.Add(GamePopup.POPUP_KEY.PPL_UNLOCK, pplList);
            }
        }       
        PopupController.PopImmediate(popTable, new GamePopup.PopupCallback(delegate(int id, GamePopup.PopupState state, int returnVal)
        {
            if (state == GamePopup.PopupState.Disappear)
            {
                // This runs as an asynchronous callback, so the weekly high score and the upload
                // can finish after the steps below. They only run when this score beats both the
                // Facebook score (-1 when logged out or on error) and the saved weekly best.
                FBManager.GetPlayerScore(new GameDelegate.IntDelegate(delegate(int intValue)
                {
                    if (score > Mathf.Max(intValue, GameSaveManager.HighestGameScoreWeekly))
                    {
                        GameSaveManager.HighestGameScoreWeekly = score;
                        FBManager.UploadScore(score, new GameDelegate.BoolDelegate(delegate(bool boolValue)
                        {
                            MenuUIController.SetupLeaderBoardScore();
                        }));
                    }
                })); 

                // The all-time best is updated at once and locally, unlike the weekly score above.
                if (score > GameSaveManager.HighestGameScoreOverAll)
                {
                    GameSaveManager.HighestGameScoreOverAll = score;
                }

                // Clears whichever source was shown, so the next Start does not show the same
                // result again.
                if (fromRecord)
                {
                    GameStateManager.Instance.ClearGameRecord();
                }
                else
                {
                    GameStateManager.Instance.ResultStates.resultSaved = false;
                }

                // AddExp's result is used as the number of rank popups to chain. For example, 2
                // shows two rank popups one after another and 0 shows none.
                LoadRankPopup(PlayerDataManager.AddExp(exp));

                // The coin reward is credited only once the popup has gone, together with the
                // account board refresh.
                GameSaveManager.CurrentCoins += coin;
                MenuUIController.UpdateAccountBorad();

                if (pplList.Length > 0)
                {
                    CollectionManager.SetPeopleCollected(pplList);
                }

                MenuUIController.SetupLocalScore();

                // Called last, so the mission popup is queued after the rank popup has been
                // started above.
                ShowMissionResult();
            }
            else if (state == GamePopup.PopupState.EventTrigged)
            {
                // A triggered event on the result popup shares the final multiplied score, not the
                // raw one.
                FBManager.ShareScore(Localization.Get("FB_FR_DESC"), Localization.Get("FB_SCORE"), score);
            }
        }));
    }

    /// <summary>
    /// Queues the mission popup only when GameSaveManager.MissionComplete is set.
    /// </summary>
    private void ShowMissionResult()
    {
        if (GameSaveManager.MissionComplete)
        {
            Hashtable popTable = new Hashtable();
            popTable.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Mission);           
            Instance.PopupController.AddToQueue(popTable, new GamePopup.PopupCallback(delegate(int targetId, GamePopup.PopupState state, int returnVal)
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    
                }
            }));
        }
    }

    /// <summary>
    /// Shows one rank popup per level and recurses with level − 1 from its Disappear handler, so
    /// the popups appear one at a time. Each popup's coin and gem reward is read when that popup is
    /// built and paid only when it disappears. A level of zero or less ends the chain.
    /// </summary>
    private void LoadRankPopup(int level)
    {
        if (level > 0)
        {
            PlayerRankStatsRow row = PlayerDataManager.GetRankStatsRow();
            float multiple = row._MULTIPLIER;
            int coin = row._REWARDCOIN;
            int gem = row._REWARDGEM;

            Hashtable popTable = new Hashtable();
            popTable.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Rank);
            // Same percent conversion as the result bonus: a multiplier of 1.1 gives 10.
            popTable.Add(GamePopup.POPUP_KEY.S_BONUS, (int)((multiple - 1f) * 100f));
            popTable.Add(GamePopup.POPUP_KEY.COIN, coin);
            popTable.Add(GamePopup.POPUP_KEY.GEM, gem);

            PopupController.PopImmediate(popTable, new GamePopup.PopupCallback(delegate(int id, GamePopup.PopupState state, int returnVal)
            {
                if (state == GamePopup.PopupState.Popping)
                {
                    // The level-up sound is tied to the Popping state, so it plays once for each
                    // chained popup.
                    AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.LEVELUP);
                }
                if (state == GamePopup.PopupState.Disappear)
                {
                    GameSaveManager.CurrentCoins += coin;
                    GameSaveManager.CurrentGems += gem;
                    MenuUIController.UpdateAccountBorad();
                    MenuUIController.SetupLocalScore();
                    LoadRankPopup(level - 1);
                }
                else if (state == GamePopup.PopupState.EventTrigged)
                {

                }
            }));
        }
    }

    /// <summary>
    /// This and the manager properties below all follow the same pattern: the serialized field is
    /// used if set, or else it is found among this object's children and cached. If no such child
    /// exists the property returns null, and the search repeats on each read.
    /// </summary>
    public MenuUIController MenuUIController
    {
        get
        {
            if (menuUIController == null)
            {
                menuUIController = gameObject.GetComponentInChildren<MenuUIController>();
            }
            return menuUIController;
        }
    }

    public GamePopup.PopupController PopupController
    {
        get
        {
            if (popupController == null)
            {
                popupController = gameObject.GetComponentInChildren<GamePopup.PopupController>();
            }
            return popupController;
        }
    }

    public CharacterManager CharacterManager
    {
        get
        {
            if (characterManager == null)
            {
                characterManager = gameObject.GetComponentInChildren<CharacterManager>();
            }
            return characterManager;
        }
    }

    public PowerupsManager PowerupsManager
    {
        get
        {
            if (powerupsManager == null)
            {
                powerupsManager = gameObject.GetComponentInChildren<PowerupsManager>();
            }
            return powerupsManager;
        }
    }

    public MissionManager MissionManager
    {
        get
        {
            if (missionManager == null)
            {
                missionManager = gameObject.GetComponentInChildren<MissionManager>();
            }
            return missionManager;
        }
    }

    public PlayerDataManager PlayerDataManager
    {
        get
        {
            if (playerDataManager == null)
            {
                playerDataManager = gameObject.GetComponentInChildren<PlayerDataManager>();
            }
            return playerDataManager;
        }
    }    

    public IAPManager IAPManager
    {
        get
        {
            if (iapManager == null)
            {
                iapManager = gameObject.GetComponentInChildren<IAPManager>();
            }
            return iapManager;
        }
    }    

    public CollectionManager CollectionManager
    {
        get
        {
            if (collectionManager == null)
            {
                collectionManager = gameObject.GetComponentInChildren<CollectionManager>();
            }
            return collectionManager;
        }
    }    

    public DailyBonusManager DailyBonusManager
    {
        get
        {
            if (dailyBonusManager == null)
            {
                dailyBonusManager = gameObject.GetComponentInChildren<DailyBonusManager>();
            }
            return dailyBonusManager;
        }
    }

    public TapjoyManager TapjoyManager
    {
        get
        {
            if (tapjoyManager == null)
            {
                tapjoyManager = gameObject.GetComponentInChildren<TapjoyManager>();
            }
            return tapjoyManager;
        }
    }

    /// <summary>
    /// GameObject.Find only returns an active object with this exact name. If none exists,
    /// GetComponent is called on null and throws.
    /// </summary>
    private static void FindGameManager()
    {
        Debug.Log("FindInGameManager");
        _inst = GameObject.Find("GameManager").GetComponent<GamePrepareManager>();
    }

    /// <summary>
    /// Adds val, which is negative when spending, only if the balance stays at zero or above. With
    /// 50 coins, −80 returns false and changes nothing, while −30 leaves 20 and returns true.
    /// Coupon changes do not refresh the account board. An unknown currency returns false.
    /// </summary>
    public bool ChangeCurrency(GameCurrency type, int val)
    {
        switch (type)
        {
            case GameCurrency.COIN:
                if (GameSaveManager.CurrentCoins + val < 0)
                {
                    return false;
                }
                GameSaveManager.CurrentCoins += val;
                MenuUIController.UpdateAccountBorad();
                break;
            case GameCurrency.COUPON:
                if (GameSaveManager.CurrentCoupons + val < 0)
                {
                    return false;
                }
                GameSaveManager.CurrentCoupons += val;
                break;
            case GameCurrency.GEM:
                if (GameSaveManager.CurrentGems + val < 0)
                {
                    return false;
                }
                GameSaveManager.CurrentGems += val;
                MenuUIController.UpdateAccountBorad();
                break;
            default:
                return false;
        }
        return true;
    }

    /// <summary>
    /// Copies the selected sidekick's row into a SideKickData.
    /// </summary>
    private SideKickData GetSideKickData()
    {
        SideKickData data = new SideKickData();
        SideKickStatsRow row = characterManager.GetSelectedSideKickStatsRow();
       
        data.skin = row._SKIN;
        data.skillCD = row._SKILLCD;
        // Enum.Parse is case-sensitive and throws if _SKILLTYPE matches no SKSkillType name.
        data.skillType = (SKSkillType)System.Enum.Parse(typeof(SKSkillType), row._SKILLTYPE);
        data.skillVal = row._SKILLVAL;

        // For POWERUP sidekicks, skillVal is used as a row id in inGamePupsStats. That row's id,
        // value and icon are copied into a TileData's info.
        if (data.skillType == SKSkillType.POWERUP)
        {
            InGamePupsStatsRow pupRow = powerupsManager.inGamePupsStats.GetRow(data.skillVal);
            data.pupData = new TileData();
            data.pupData.info.intVal = pupRow._ID;
            data.pupData.info.floatVal = pupRow._VALUE;
            data.pupData.info.stringVal = pupRow._ICON;
        }
        return data;
    }

    /// <summary>
    /// The order matters. ResetState runs first so no value from the last run carries over, and
    /// then the setting, rank multiplier, hamster with its skill row, sidekick, upgrades,
    /// consumables, in-game powerups and people are applied.
    /// </summary>
    public void PrepareNewInGame(Upgrades[] upgradesList, Consumables[] consumablesList)
    {
        GameStateManager.Instance.ResetState();
        GameStateManager.Instance.SetupInGameSetting(inGameSettingStats.Rows[0]);
        GameStateManager.Instance.SetPlayRankScoreMultiple(PlayerDataManager.GetRankStatsRow()._MULTIPLIER);
        HamsterStatsRow hamsterRow = characterManager.GetSelectedHamsterStatsRow();
        GameStateManager.Instance.SetupHamster(hamsterRow, characterManager.GetSkillStatsRow(hamsterRow._SKILL));
        GameStateManager.Instance.SetupSideKick(GetSideKickData());
        GameStateManager.Instance.UpdateUpgradesState(upgradesList);
        GameStateManager.Instance.UpdateConsumablesState(consumablesList);
        GameStateManager.Instance.UpdateInGamePupsState(PowerupsManager.inGamePupsStats);
        PeopleStatsRow[] pplRows = CollectionManager.GetInGamePeopleData();
        // The people rows are fetched once and the same array is used to get their collected
        // flags, so the flags line up with the rows.
        GameStateManager.Instance.SetupPeople(pplRows, CollectionManager.GetPeopleCollectFlags(pplRows));

        // Called only after every setup call above has been applied.
        GameStateManager.Instance.SaveInGameMultiple();

        // ClearGameRecord is the same call the result popup makes after showing a saved record.
        // Here it drops any record left over before the new run starts.
        GameStateManager.Instance.ClearGameRecord();

        // The saved Music, SFX and control toggles are copied into CurrentStates at the start of
        // each run.
        GameStateManager.Instance.CurrentStates.playBGM = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Music);
        GameStateManager.Instance.CurrentStates.playSFX = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.SFX);
        GameStateManager.Instance.CurrentStates.switchControl = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.ControlSwitch);

        GameStateManager.Instance.CurrentStates.currentMission = MissionManager.GetCurrentMission();

    }
}
