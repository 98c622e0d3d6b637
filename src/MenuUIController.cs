/*
 * Drives the main menu screen. It listens to clicks from the button and leaderboard boards,
 * switches between the Leaderboard and Upgrade states, and shows or hides the boards through
 * animation callbacks. InitController must run first, because it builds upgradesList and
 * consumablesList from the serialized button sequences, and every selection and purchase handler
 * indexes those lists by currentSelectIdx. Purchases deduct coins through GameSaveManager and then
 * refresh the account board. Popups are described by Hashtables keyed by GamePopup.POPUP_KEY and
 * passed to the shared PopupController along with a callback that reacts to EventTrigged or
 * Closing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Hashtable = System.Collections.Hashtable;

public class MenuUIController : MonoBehaviour
{
    /// <summary>
    /// Leaderboard is the main page, with the character board shown. Upgrade replaces the character
    /// board with the upgrade and consumable board.
    /// </summary>
    public enum MenuState
    {
        Leaderboard,
        Upgrade,
    }
    [SerializeField]
    private TipsBoard tipsBoard;
    [SerializeField]
    private AccountBorad board_ac;
    [SerializeField]
    private MenuButtonBorad board_btn;
    [SerializeField]
    private CharacterBoard board_char;
    [SerializeField]
    private LeaderBoard board_leader;
    [SerializeField]
    private UpgradeBoard board_upgrade;
    /// <summary>
    /// Sets the order of the upgrade buttons. SetupUpgradeBoard fills upgradesList so that entry i
    /// belongs to button i.
    /// </summary>
    [SerializeField]
    private UpgradesType[] upgradesBtnSeq;
    [SerializeField]
    private Upgrades[] upgradesList;
    /// <summary>
    /// Sets the order of the consumable buttons. UpdateConsumables uses this array to turn a
    /// consumable type back into its button position.
    /// </summary>
    [SerializeField]
    private ConsumablesType[] consumablesBtnSeq;
    [SerializeField]
    private Consumables[] consumablesList;
    [SerializeField]
    private MenuState state;
    /// <summary>
    /// Position of the selected item, in upgradesList when selectUpgrades is true and in
    /// consumablesList when selectConsumables is true. Only one of the two flags is set at a time.
    /// </summary>
    int currentSelectIdx;
    bool selectUpgrades;
    bool selectConsumables;
    /// <summary>
    /// True until the first visit to the Leaderboard state. That first visit animates in every
    /// board, and later visits only swap the upgrade board back out for the character board.
    /// </summary>
    bool playStartAnimation = true;

    /// <summary>
    /// Set while a start is in progress, so a second START press before the scene loads does
    /// nothing.
    /// </summary>
    bool startingInGame;

    List<ConsumablesType> tempPayedConsum = new List<ConsumablesType>(); // 暫時扣錢的消耗品(如按了Back回來要退錢用）

    #region UNITY_FUNCTION
    /// <summary>
    /// These subscriptions are paired with the removals in OnDisable, so a disabled menu gets no
    /// board clicks. The upgrade board's events are subscribed separately in SetupUpgradeBoard.
    /// </summary>
    private void OnEnable()
    {
        board_btn.OnClickButton += HandleOnClickButtonInButtonBorad;
        board_leader.OnClickButton += HandleOnClickButtonInLeaderBoard;
    }

    private void OnDisable()
    {
        board_btn.OnClickButton -= HandleOnClickButtonInButtonBorad;
        board_leader.OnClickButton -= HandleOnClickButtonInLeaderBoard;
    }

    /// <summary>
    /// Escape acts as Back only when no popup is shown or waiting in the queue. Otherwise it closes
    /// the top popup instead.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GamePrepareManager.Instance.PopupController.NumOfPopupInScene() == 0 &&
                GamePrepareManager.Instance.PopupController.NumOfPopupInQueue() == 0)
            {
                // On the main page, Escape asks whether to quit. Return value 1 is the first
                // button (EXIT_YES), which quits, and 2 only closes the popup.
                if (state == MenuState.Leaderboard)
                {
                    Hashtable hash = new Hashtable();
                    hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
                    hash.Add(GamePopup.POPUP_KEY.MSG, "EXIT_MSG");
                    hash.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "EXIT_YES");
                    hash.Add(GamePopup.POPUP_KEY.BTN_LABLE_2, "EXIT_NO");
                    hash.Add(GamePopup.POPUP_KEY.HIDE_CLOSE, true);
                    hash.Add(GamePopup.POPUP_KEY.ICON_LIST, "UI_QuitGame");
                    GamePrepareManager.Instance.PopupController.PopImmediate(hash, delegate(int popId, GamePopup.PopupState pState, int pReturnVal)
                    {
                        if (pState == GamePopup.PopupState.EventTrigged)
                        {
                            if (pReturnVal == 1)
                            {
                                Application.Quit();
                            }
                            else if (pReturnVal == 2)
                            {
                                GamePrepareManager.Instance.PopupController.CloseByID(popId);    
                            }
                        }
                    });
                }
                else if (state == MenuState.Upgrade)
                {
                    FlurryManager.EndGameSessionBreakdown("Upgrade Page");
                    FlurryManager.StartGameSessionBreakdown("Main Page");
                    UpdateMenuBoards(MenuState.Leaderboard);
                    board_btn.ChangeMode(false);
                }
            }
            else
            {
                // Basic popups are left open. Escape closes only the other popup types.
                if (GamePrepareManager.Instance.PopupController.GetLastPopupType() != GamePopup.PopupType.Basic)
                {
                    GamePrepareManager.Instance.PopupController.CloseTopPopup();
                }
            }
        }

    }
    #endregion

    #region YELLOW_BUTTON
    /// <summary>
    /// intValue is a MenuButtonBorad.ButtonID sent as an int. START and BACK act only on the
    /// Upgrade page, and NEXT acts only on the main page.
    /// </summary>
    private void HandleOnClickButtonInButtonBorad(int intValue)
    {
        switch ((MenuButtonBorad.ButtonID)intValue)
        {
            case MenuButtonBorad.ButtonID.START:
                if (state == MenuState.Upgrade)
                {
                    // Stamina is checked here and spent inside StartInGame, so a player with zero
                    // stamina gets the no-energy message and never reaches StartInGame.
                    if (GameSaveManager.CurrentStamina > 0)
                    {
                        StartInGame();
                    }
                    else
                    {
                        FlurryManager.LogNotEnoughLife();
                        GamePrepareManager.Instance.PopupController.PopMsg("SYS_MSG_NO_ENERGY");
                    }
                }
                break;
            case MenuButtonBorad.ButtonID.NEXT:
                if(state == MenuState.Leaderboard)
                {
                    FlurryManager.EndGameSessionBreakdown("Main Page");
                    FlurryManager.StartGameSessionBreakdown("Upgrade Page");
                    UpdateMenuBoards(MenuState.Upgrade);
                }
                break;
            case MenuButtonBorad.ButtonID.MISSION:
                Hashtable hash1 = new Hashtable();
                hash1.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Mission);
                hash1.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                // The mission popup goes into the queue rather than showing at once, so it waits
                // behind any popup already open.
                GamePrepareManager.Instance.PopupController.AddToQueue(hash1, delegate(int targetId, GamePopup.PopupState state, int returnVal)
                {
                    if (state == GamePopup.PopupState.EventTrigged)
                    {
                    }
                });
                break;
            case MenuButtonBorad.ButtonID.FREEGEM:
                GamePrepareManager.Instance.TapjoyManager.ShowOffers();
                
                break;
            case MenuButtonBorad.ButtonID.BACK:
                if (state == MenuState.Upgrade)
                {
                    FlurryManager.EndGameSessionBreakdown("Upgrade Page");
                    FlurryManager.StartGameSessionBreakdown("Main Page");
                    UpdateMenuBoards(MenuState.Leaderboard);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Finds every consumable that is selected but has no stock left and offers to buy them all
    /// together for one total price. Example: two such items costing 100 and 250 give a popup with
    /// both icons, comma-joined, and totalCost 350. With none found, the callback gets true at once
    /// and no popup appears.
    /// </summary>
    void CheckConsumables(GameDelegate.BoolDelegate callback)
    {
        List<ConsumablesType> consTypeList = new List<ConsumablesType>();
        string iconStr = string.Empty;
        int totalCost = 0;
        foreach (var cons in consumablesList)
        {
            if (GameSaveManager.GetConsumablesState(cons.type) && GameSaveManager.GetConsumablesQty(cons.type) < 1)
            {
                if (consTypeList.Count == 0)
                {
                    iconStr += cons.icon;
                }
                else
                {
                    iconStr += ("," + cons.icon);
                }
                consTypeList.Add(cons.type);
                totalCost += cons.cost;
            }
        }
        if (consTypeList.Count == 0)
        {
            callback(true);
        }
        else
        {
            Hashtable hash = new Hashtable();
            hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
            hash.Add(GamePopup.POPUP_KEY.MSG, "SYS_MSG_BUY_CONSUM");
            hash.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "OK");
            hash.Add(GamePopup.POPUP_KEY.ICON_HEIGHT, 80);
            hash.Add(GamePopup.POPUP_KEY.ICON_LIST, iconStr);
            // When OK is pressed, the coins are compared with totalCost. Either all the listed
            // items are bought and paid for, or, if coins are short, none are and the callback
            // gets false. Closing the popup also reports false.
            GamePrepareManager.Instance.PopupController.PopImmediate(hash, delegate(int popId, GamePopup.PopupState pState, int pReturnVal)
            {
                if (pState == GamePopup.PopupState.EventTrigged)
                {
                    GamePrepareManager.Instance.PopupController.CloseByID(popId);
                    // Coins are read when the button is pressed, not when the popup opened, so
                    // spending in between is taken into account.
                    int coin = GameSaveManager.CurrentCoins;
                    if (coin < totalCost)
                    {
                        GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, totalCost);
                        callback(false);
                    }
                    else
                    {
                        BuyConsumables(consTypeList);
                        coin -= totalCost;
                        GameSaveManager.CurrentCoins = coin;
                        GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
                        callback(true);
                    }
                }
                else if (pState == GamePopup.PopupState.Closing)
                {
                    callback(false);
                }
            });
        }
    }

    /// <summary>
    /// Only adds the items. The caller takes the coins, so this method must not be used alone as a
    /// paid purchase.
    /// </summary>
    void BuyConsumables(List<ConsumablesType> consTypeList)
    {
        foreach (var type in consTypeList)
        {
            GamePrepareManager.Instance.PowerupsManager.PurchaseConsumables(type);
        }
    }

    /// <summary>
    /// When the tutorial has reached INGAME, the method spends one stamina, hides every board, and
    /// only after the upgrade board finishes hiding prepares the run and loads the Loading scene.
    /// Otherwise it first shows the tutorial popup and then calls itself again once that popup is
    /// confirmed.
    /// </summary>
    void StartInGame()
    {
        if (startingInGame)
            return;
        startingInGame = true;
        if (GameSaveManager.TutorialProcess == GameSaveManager.TutorialState.INGAME)
        {
            GameSaveManager.CurrentStamina--;
            board_ac.UpdateBoard();
            // Stops any pending WaitToProcessBonus, so a daily bonus popup cannot be queued while
            // the menu is leaving.
            StopAllCoroutines();
            board_ac.HideBoard(null);
            board_btn.HideBoard(null);
            board_leader.HideBoard(null);
            board_upgrade.HideBoard(delegate()
            {
                ShowLoading();
                FlurryManager.EndGameSessionBreakdown("Upgrade Page");
                FlurryManager.StartGameSessionBreakdown("Loading InGame Page");
                // 設定道具
                GamePrepareManager.Instance.PrepareNewInGame(upgradesList, consumablesList);
                AdManager.Instance.ShouldShowBanner = false;
                AdManager.Instance.ShouldShowInterstitial = false;
                // The flag is cleared just before the scene change, so it blocks any repeat start
                // for the whole hide animation.
                startingInGame = false;
                Application.LoadLevel("Loading");
            });
        }
        else
        {
            // The tutorial stage is set before the popup opens, so the recursive StartInGame call
            // from the callback takes the first branch and starts the game.
            GameSaveManager.TutorialProcess = GameSaveManager.TutorialState.INGAME;
            Hashtable hash = new Hashtable();
            hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Tutorial);
            // The flag is cleared here because the recursive call below would otherwise return at
            // the guard and never start the game.
            startingInGame = false;
            GamePrepareManager.Instance.PopupController.PopImmediate(hash, delegate(int popId, GamePopup.PopupState pState, int pReturnVal)
            {
                if (pState == GamePopup.PopupState.EventTrigged)
                {
                    StartInGame();
                }
            });
        }
    }
    #endregion

    #region BLUE_BOARD
    /// <summary>
    /// Callback for the Option popup. returnVal is the GameGlobal.SettingOption that changed, and
    /// each case reads the saved setting state rather than a value passed in.
    /// </summary>
    private void HandleOnClickSettingOption(int id, GamePopup.PopupState pState, int returnVal)
    {
        if (pState == GamePopup.PopupState.EventTrigged)
        {
            var settingOp = (GameGlobal.SettingOption)returnVal;
            switch (settingOp)
            {
                case GameGlobal.SettingOption.Music:
                    if (GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Music))
                    {
                        AudioManager.PlayMusic();
                    }
                    else
                    {
                        AudioManager.StopMusic();
                    }
                    break;
                case GameGlobal.SettingOption.SFX:
                    AudioManager.PlaySFX = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.SFX);
                    break;
                case GameGlobal.SettingOption.ControlSwitch:
                    break;
                // The panel swap happens only on the main page, because the leaderboard panels are
                // not shown on the Upgrade page.
                case GameGlobal.SettingOption.FBLogout:
                    if (state == MenuState.Leaderboard)
                    {
                        board_leader.ShowLoginPanel();
                    }
                    break;
                case GameGlobal.SettingOption.FBLogin:
                    // After a login from settings, scores are fetched only if the leaderboard does
                    // not already have them.
                    if (state == MenuState.Leaderboard && FBManager.IsLoggedIn())
                    {
                        board_leader.ShowScorePanel();
                        if (!board_leader.scoresReady)
                        {
                            SetupLeaderBoardScore();
                        }
                    }
                    break;
                case GameGlobal.SettingOption.Opening:
                    Hashtable hash = new Hashtable();
                    hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Confirm);
                    hash.Add(GamePopup.POPUP_KEY.MSG, "LOAD_OPENING");
                    hash.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "Yes");
                    GamePrepareManager.Instance.PopupController.PopImmediate(hash, delegate(int popId, GamePopup.PopupState ps, int pReturnVal)
                    {
                        if (ps == GamePopup.PopupState.EventTrigged)
                        {
                            // The flag is saved before the Opening scene loads, so that scene can
                            // tell it was started from the options.
                            GameSaveManager.PlayedFromOption = true;
                            Application.LoadLevel("Opening");
                        }
                    });
                    break;
                case GameGlobal.SettingOption.Notification:
                    break;
                case GameGlobal.SettingOption.Crdits:
                    Hashtable hash1 = new Hashtable();
                    hash1.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Credits);
                    GamePrepareManager.Instance.PopupController.PopImmediate(hash1, delegate(int popId, GamePopup.PopupState ps, int pReturnVal)
                    {
                    });
                    break;
                case GameGlobal.SettingOption.Languages:
                    Hashtable hash2 = new Hashtable();
                    hash2.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Languages);
                    hash2.Add(GamePopup.POPUP_KEY.SELECTED_INDEX, GameSaveManager.LanguagesIndex);
                    GamePrepareManager.Instance.PopupController.PopImmediate(hash2, delegate(int popId, GamePopup.PopupState ps, int pReturnVal)
                    {
                        if (ps == GamePopup.PopupState.EventTrigged)
                        {
                            // pReturnVal is both the index into Localization.knownLanguages and
                            // the saved LanguagesIndex, so the list order must stay the same
                            // between runs.
                            Localization.language = Localization.knownLanguages[pReturnVal];
                            GameSaveManager.LanguagesIndex = pReturnVal;
                        }
                    });
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// intValue is a LeaderBoard.ButtonID sent as an int.
    /// </summary>
    private void HandleOnClickButtonInLeaderBoard(int intValue)
    {
        switch ((LeaderBoard.ButtonID)intValue)
        {
            case LeaderBoard.ButtonID.DAILYBONUS:
                Hashtable hash = new Hashtable();
                hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
                // Builds the same popup data as WaitToProcessBonus, but shows it at once instead
                // of queueing it.
                hash.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA, GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
                hash.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSaveManager.BonusGotCount);
                hash.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSaveManager.NumOfPlayDay);
                hash.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                GamePrepareManager.Instance.PopupController.PopImmediate(hash, delegate(int id, GamePopup.PopupState state, int returnVal)
                {
                    if (state == GamePopup.PopupState.EventTrigged)
                    {
                        GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                    }
                });
                break;
            case LeaderBoard.ButtonID.COLLECTION:
                Hashtable hash1 = new Hashtable();
                hash1.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Collection);
                hash1.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                GamePrepareManager.Instance.PopupController.PopImmediate(hash1, delegate(int id, GamePopup.PopupState state, int returnVal)
                {
                });
                break;
            case LeaderBoard.ButtonID.SETTING:
                // The FBLogout option is set from the live login state before the states are read,
                // so the options popup shows the player's real login status.
                GameSaveManager.SetGameSettingState(GameGlobal.SettingOption.FBLogout, FBManager.IsLoggedIn());
                var hash2 = new Hashtable();
                hash2.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Option);
                hash2.Add(GamePopup.POPUP_KEY.OPTION_STATES, GameSaveManager.GetGameSettingStates());
                hash2.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
                GamePrepareManager.Instance.PopupController.PopImmediate(hash2, HandleOnClickSettingOption);
                break;
            case LeaderBoard.ButtonID.NEWS:
                break;
            case LeaderBoard.ButtonID.LOGIN:
                LoginFB();
                break;
            case LeaderBoard.ButtonID.BUY:
                ProcessBuy();
                break;
            case LeaderBoard.ButtonID.RELOAD:
                // Reapplies the current state. Because playStartAnimation is already false by
                // then, on the main page this refreshes the score or login panel without replaying
                // the intro.
                UpdateMenuBoards(state);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The loading popup's id is kept so the login callback closes exactly that popup, whatever
    /// else has opened since.
    /// </summary>
    void LoginFB()
    {
        int id = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
        FBManager.Login((int intValue) =>
        {
            GamePrepareManager.Instance.PopupController.CloseByID(id);
            switch ((FBManager.FBLoginState)intValue)
            {
                case FBManager.FBLoginState.Login:
                    board_ac.Setup();
                    board_leader.ShowScorePanel();
                    break;
                case FBManager.FBLoginState.NoNetwork:
                    GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("NO_INTERNET"));
                    break;
                case FBManager.FBLoginState.Error:
                    GamePrepareManager.Instance.PopupController.PopMsg(Localization.Get("FB_LOGIN_ERROR"));
                    break;
                default:
                    break;
            }
            // Scores are queried after every login outcome, including errors and no network.
            SetupLeaderBoardScore();
        });
    }

    #endregion

    #region METHOD

    /// <summary>
    /// The unlock checks run first so that the character board setup sees any newly unlocked
    /// characters. All boards are set up before UpdateMenuBoards, because its Upgrade branch
    /// indexes the lists built in SetupUpgradeBoard.
    /// </summary>
    public void InitController()
    {
        GamePrepareManager.Instance.CharacterManager.CheckUnlockHamster();
        GamePrepareManager.Instance.CharacterManager.CheckUnlockSideKick();

        // Reset so the first Leaderboard update animates in every board again.
        playStartAnimation = true;
        SetupAccountBorad();
        SetupCharacterBoard();
        SetupLeaderBoard();
        SetupUpgradeBoard();
        FlurryManager.EndGameSessionBreakdown("Loading Menu Page");
        FlurryManager.StartGameSessionBreakdown("Main Page");
        UpdateMenuBoards(MenuState.Leaderboard);
        // The menu tips come first for a new player (NOTYET); their callback moves the tutorial to
        // the MENU stage and runs the daily bonus check instead of here.
        if (GameSaveManager.TutorialProcess == GameSaveManager.TutorialState.NOTYET)
        {
            ShowMenuTips();
        }
        else
        {
            ShowDailyBonus();
        }
    }

    /// <summary>
    /// The popup is delayed 0.1 seconds through a coroutine. StartInGame's StopAllCoroutines
    /// cancels a delay that is still pending.
    /// </summary>
    public void ShowDailyBonus()
    {
        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus())
        {
            StartCoroutine(WaitToProcessBonus(0.1f));
        }
    }

    #region TUTORIAL
    public void ShowMenuTips()
    {
        tipsBoard.ShowMenuTips(()=>
        {
            GameSaveManager.TutorialProcess = GameSaveManager.TutorialState.MENU;
            ShowDailyBonus();
        });
    }
    #endregion

    /// <summary>
    /// After the wait, checks again that a bonus is due and that no DailyBonus popup is already
    /// waiting in the queue, so repeated calls do not queue duplicates.
    /// </summary>
    IEnumerator WaitToProcessBonus(float time)
    {
        yield return new WaitForSeconds(time);
        if (GamePrepareManager.Instance.DailyBonusManager.IsNeedToProcessBonus() &&
            !GamePrepareManager.Instance.PopupController.CheckPopupInQueue(GamePopup.PopupType.DailyBonus))
        {
            Hashtable hash = new Hashtable();
            hash.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.DailyBonus);
            hash.Add(GamePopup.POPUP_KEY.DAILYBONUSD_ATA, GamePrepareManager.Instance.DailyBonusManager.GetDailyBonusStatsRows());
            hash.Add(GamePopup.POPUP_KEY.BONUS_GOT, GameSaveManager.BonusGotCount);
            hash.Add(GamePopup.POPUP_KEY.BONUS_GIVE, GameSaveManager.NumOfPlayDay);
            hash.Add(GamePopup.POPUP_KEY.SHOW_BANNER, true);
            GamePrepareManager.Instance.PopupController.AddToQueue(hash, delegate(int id, GamePopup.PopupState state, int returnVal)
            {
                if (state == GamePopup.PopupState.EventTrigged)
                {
                    GamePrepareManager.Instance.DailyBonusManager.ProcessGetDailyBonus();
                }
            });
        }
    }
    #endregion

    #region ACCOUNT_BOARD_CONTROL
    /// <summary>
    /// The experience bar's maximum comes from the _EXP column of the current rank's stats row.
    /// </summary>
    private void SetupAccountBorad()
    {
        board_ac.Setup();
        int rank = GameSaveManager.CurrentRank;
        UpdateExp(rank, GameSaveManager.CurrentExp, GamePrepareManager.Instance.PlayerDataManager.GetRankStatsRow(rank)._EXP);
    }

    public void UpdateAccountBorad()
    {
        board_ac.UpdateBoard();
    }

    public void UpdateExp(int rank, int exp, int maxExp)
    {
        board_ac.UpdateExp(rank, exp, maxExp);
    }
    #endregion

    #region CHARACTER_BOARD_CONTROL
    private void SetupCharacterBoard()
    {
        board_char.Setup();
    }
    public void ChangeHamster(string skinID)
    {
        board_char.ChangeHamster(skinID);
    }
    public void ChangeSidekick(string skinID)
    {
        board_char.ChangeSideKick(skinID);
    }
    #endregion

    #region LEADER_BOARD_CONTROL
    private void SetupLeaderBoard()
    {
        SetupLocalScore();
    }

    public void SetupLocalScore()
    {
        // "N0" gives digit grouping with no decimals, so 1234567 becomes "1,234,567" under an
        // English culture.
        board_leader.LocalScore = GameSaveManager.HighestGameScoreWeekly.ToString("N0");
    }

    /// <summary>
    /// Scores arrive through a callback. On failure the board keeps whatever it showed before.
    /// </summary>
    public void SetupLeaderBoardScore()
    {
        FBManager.QueryScores((isSuccessful, scorelist) =>
        {
            if (isSuccessful)
            {
                board_leader.SetupScores(scorelist);
            }
        });
    }
    #endregion

    #region UPGRADE_BOARD_CONTROL
    /// <summary>
    /// Replaces the serialized lists with fresh entries from PowerupsManager in button order. It
    /// then preselects the first upgrade, so upgradesBtnSeq must not be empty.
    /// </summary>
    private void SetupUpgradeBoard()
    {
        upgradesList = new Upgrades[upgradesBtnSeq.Length];
        for(int i=0; i < upgradesBtnSeq.Length; i++)
        {
            upgradesList[i] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(upgradesBtnSeq[i]);
        }
        // Handlers are added here and not removed anywhere in this class, so each call to this
        // method adds another subscription.
        board_upgrade.OnClickUpgrades += HandleOnClickUpgradesBtn;
        board_upgrade.SetUpgradesButtons(upgradesList);

        consumablesList = new Consumables[consumablesBtnSeq.Length];
        for (int i = 0; i < consumablesBtnSeq.Length; i++)
        {
            consumablesList[i] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesBtnSeq[i]);
        }
        board_upgrade.OnClickConsumables += HandleOnClickConsumablesBtn;
        board_upgrade.SetConsumablesButtons(consumablesList);

        currentSelectIdx = 0;
        selectUpgrades = true;
        selectConsumables = false;
        board_upgrade.SelectItem(true, currentSelectIdx);
        // The second argument asks whether level + 1 exists for the selected upgrade. For example,
        // an upgrade at level 3 asks about level 4, so the board can tell whether another level
        // can be bought.
        board_leader.PresetInfo(upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type, upgradesList[currentSelectIdx].level + 1));
    }

    /// <summary>
    /// Maps a consumable type to its button position through consumablesBtnSeq. Types that have no
    /// button return -1 and are ignored.
    /// </summary>
    public void UpdateConsumables(ConsumablesType type)
    {
        var idx = Array.IndexOf(consumablesBtnSeq, type);
        if (idx != -1)
        {
            board_upgrade.UpdateConsumablesButton(consumablesList[idx], idx);
        }
    }
    #endregion

    #region BOARD_CONTROL
    /// <summary>
    /// state is stored before the switch, so Escape and button handlers see the new page even while
    /// the board animations are still running.
    /// </summary>
    void UpdateMenuBoards(MenuState pState)
    {
        state = pState;
        switch (state)
        {
            case MenuState.Leaderboard:
                if (playStartAnimation)
                {
                    playStartAnimation = false;
                    board_ac.ShowBoard(null);
                    board_btn.ShowBoard(null);
                    board_char.ShowBoard(null);
                    board_leader.ShowBoard(() =>
                    {
                        if (FBManager.IsLoggedIn())
                        {
                            board_leader.ShowScorePanel();
                            if (!board_leader.scoresReady)
                            {
                                SetupLeaderBoardScore();
                            }
                        }
                        else
                        {
                            board_leader.ShowLoginPanel();
                        }
                    });
                }
                else
                {
                    // On a return from the Upgrade page, the character board and the leaderboard
                    // panel are shown only after the upgrade board has finished hiding.
                    board_upgrade.HideBoard(() =>
                    {
                        board_char.ShowBoard(null);
                        if (FBManager.IsLoggedIn())
                        {
                            board_leader.ShowScorePanel();
                            if (!board_leader.scoresReady)
                            {
                                SetupLeaderBoardScore();
                            }
                        }
                        else
                        {
                            board_leader.ShowLoginPanel();
                        }
                    });
                }
                break;
            case MenuState.Upgrade:
                // Runs on every entry to the Upgrade page, so selected consumables with no stock
                // are bought, or deselected, before the page appears.
                TempPurchaseConsumables();
                board_char.HideBoard(() =>
                {
                    board_upgrade.ShowBoard(null);
                });
                // The info panel shows the item still selected, an upgrade or a consumable.
                if (selectConsumables)
                    board_leader.ShowConsumablesContent(consumablesList[currentSelectIdx], true);
                else
                    board_leader.ShowUpgradesContent(upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type, upgradesList[currentSelectIdx].level + 1));

                break;

        }
    }
    #endregion

    #region UPGRADES_BUTTON_HANDLER
    /// <summary>
    /// Buys one item of whichever kind is selected. The coin check comes first. Coins are taken
    /// only when PowerupsManager does not return -1, and the list entry is then fetched again so
    /// the button and panel show the new level or quantity.
    /// </summary>
    void ProcessBuy()
    {
        if (selectUpgrades)
        {
            if (upgradesList[currentSelectIdx].upgradeCost > GameSaveManager.CurrentCoins)
            {
                GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, upgradesList[currentSelectIdx].upgradeCost);
                return;
            }
            if (GamePrepareManager.Instance.PowerupsManager.PurchaseUpgrades(upgradesList[currentSelectIdx].type) != -1)
            {
                GameSaveManager.CurrentCoins -= upgradesList[currentSelectIdx].upgradeCost;
                UpdateAccountBorad();
                upgradesList[currentSelectIdx] = GamePrepareManager.Instance.PowerupsManager.GetUpgrades(upgradesList[currentSelectIdx].type);
                board_upgrade.UpdateUpgradesButtons(upgradesList[currentSelectIdx], currentSelectIdx);
                board_leader.ShowUpgradesContent(upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type, upgradesList[currentSelectIdx].level + 1));
            }

        }
        else if (selectConsumables)
        {
            if (consumablesList[currentSelectIdx].cost > GameSaveManager.CurrentCoins)
            {
                GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, consumablesList[currentSelectIdx].cost);
                return;
            }
            if (GamePrepareManager.Instance.PowerupsManager.PurchaseConsumables(consumablesList[currentSelectIdx].type) != -1)
            {
                GameSaveManager.CurrentCoins -= consumablesList[currentSelectIdx].cost;
                UpdateAccountBorad();
                consumablesList[currentSelectIdx] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesList[currentSelectIdx].type);
                board_upgrade.UpdateConsumablesButton(consumablesList[currentSelectIdx], currentSelectIdx);
            }
        }
    }

    /// <summary>
    /// intValue is the button position in upgradesList. It becomes the current selection, which the
    /// BUY button then acts on.
    /// </summary>
    void HandleOnClickUpgradesBtn(int intValue)
    {
        AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
        currentSelectIdx = intValue;
        selectUpgrades = true;
        selectConsumables = false;
        board_leader.ShowUpgradesContent(upgradesList[currentSelectIdx], GamePrepareManager.Instance.PowerupsManager.IsUpgradesDefined(upgradesList[currentSelectIdx].type, upgradesList[currentSelectIdx].level + 1));
    }
    #endregion

    #region CONSUMABLES_BUTTON_HANDLER
    /// <summary>
    /// states is a bit mask in which bit i belongs to position i of consumablesList. For example,
    /// states 5 (binary 101) marks positions 0 and 2.
    /// </summary>
    public void TempPurchaseConsumables()
    {
        int coins = 0;
        int states = GameSaveManager.GetConsumablesStates();
        int currQty = 0;
        for (int i = 0; i < consumablesList.Length; i++)
        {
            // Coins are read again on each pass, so an item bought earlier in the loop lowers what
            // later items can spend.
            coins = GameSaveManager.CurrentCoins;
            currQty = GameSaveManager.GetConsumablesQty(consumablesList[i].type);
            if (currQty == 0 && ((states >> i) & 1) == 1) // 沒有Qty, 且單元爲true
            {
                if (coins >= consumablesList[i].cost)
                {
                    // 執行購買
                    if (GamePrepareManager.Instance.PowerupsManager.PurchaseConsumables(consumablesList[i].type) != -1)
                    {
                        GameSaveManager.CurrentCoins -= consumablesList[i].cost;
                        // Recording the type lets HandleOnClickConsumablesBtn refund this
                        // automatic purchase if the player deselects it.
                        tempPayedConsum.Add(consumablesList[i].type);
                        consumablesList[i] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesList[i].type);
                        board_upgrade.UpdateConsumablesButton(consumablesList[i], i);
                    }
                }
                else
                {
                    // 金幣不足, 改狀態爲false
                    GameSaveManager.SetConsumablesState(consumablesList[i].type, false);
                    board_upgrade.UpdateConsumablesButton(consumablesList[i], i, false);
                }
            }
        }
        UpdateAccountBorad();
    }

    /// <summary>
    /// Toggles a consumable. Deselecting it refunds a purchase recorded in tempPayedConsum.
    /// Selecting it uses existing stock if there is any, or otherwise buys one.
    /// </summary>
    void HandleOnClickConsumablesBtn(int intValue)
    {
        AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
        // intValue is used both as the ConsumablesType and as the position in consumablesList, so
        // the enum order and the button order must match.
        var isSelected = GameSaveManager.GetConsumablesState((ConsumablesType)intValue);
        var currQty = GameSaveManager.GetConsumablesQty((ConsumablesType)intValue);
        if (isSelected)
        {
            // 退還臨時購買
            if (tempPayedConsum.Contains((ConsumablesType)intValue))
            {
                // The refund undoes the temporary purchase: it returns the cost, forgets the
                // entry, and lowers the saved quantity by one. For example, a quantity of 1 goes
                // back to 0.
                GameSaveManager.CurrentCoins += consumablesList[intValue].cost;
                tempPayedConsum.Remove((ConsumablesType)intValue);
                GameSaveManager.SaveConsumablesQty((ConsumablesType)intValue, currQty - 1);
                UpdateAccountBorad();
                consumablesList[intValue] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesList[intValue].type);
                board_upgrade.UpdateConsumablesButton(consumablesList[intValue], intValue);
            }
            isSelected = false;
        }
        else
        {
            // Existing stock is selected without spending coins and without recording a temporary
            // purchase, so deselecting it later refunds nothing.
            if (currQty > 0)
            {
                GameSaveManager.SetConsumablesState((ConsumablesType)intValue, true);
                isSelected = true;
            }
            else if (GameSaveManager.CurrentCoins < consumablesList[intValue].cost)
            {
                GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(GameCurrency.COIN, consumablesList[intValue].cost);
            }
            else
            {
                if (GamePrepareManager.Instance.PowerupsManager.PurchaseConsumables(consumablesList[intValue].type) != -1)
                {
                    GameSaveManager.CurrentCoins -= consumablesList[intValue].cost;
                    tempPayedConsum.Add(consumablesList[intValue].type);
                    isSelected = true;
                    UpdateAccountBorad();
                    consumablesList[intValue] = GamePrepareManager.Instance.PowerupsManager.GetConsumables(consumablesList[intValue].type);
                    board_upgrade.UpdateConsumablesButton(consumablesList[intValue], intValue);
                }
            }
        }
        // If the player is short of coins, isSelected stays false, so the item is shown and saved
        // as unselected.
        board_upgrade.UpdateConsumablesButtonState(intValue, isSelected);
        GameSaveManager.SetConsumablesState((ConsumablesType)intValue, isSelected);

        // The clicked consumable becomes the current selection, so BUY and the info panel act on
        // it.
        currentSelectIdx = intValue;
        selectUpgrades = false;
        selectConsumables = true;
        board_leader.ShowConsumablesContent(consumablesList[intValue], true);
    }
    #endregion

#region UTIL_METHOD
    public void ShowLoading()
    {
    }

    public void HideLoading()
    {
    }
    #endregion
}
