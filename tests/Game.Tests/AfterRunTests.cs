// After the run (jobs J37-J54): results, rank and exp, missions, options, social, ads and analytics.
using System;
using System.Collections.Generic;
using Xunit;
using UnityEngine;

public class AfterRunTests : LoggedGameTest
{
    /// <summary>The last game as the game's own save holds it after a quit during a run.</summary>
    static void Record(int score, float multiple, int coin, float distance, string people = "", int stage = 0)
    {
        // These static save fields stand for a run that ended without its results being shown; the
        // next Menu start reads them, opens the Result popup and pays out only when it closes, as
        // J37 checks.
        GameSaveManager.LastGameScore = score;
        GameSaveManager.LastGameScoreMultiple = multiple;
        GameSaveManager.LastGameCoin = coin;
        GameSaveManager.LastGameRunDistance = distance;
        // The stage defaults to 0; J54 passes 2 so that reaching a stage is reported on the next
        // Menu start.
        GameSaveManager.LastGameStateReach = stage;
        // People are a comma-separated list of ids, e.g. "PPL_01,PPL_02", and J37 expects each one
        // to become a COLLECT_PPL_ tag set to True.
        GameSaveManager.LastGameCollectPeople = people;
    }

    /// <summary>From the Menu: Upgrade page, the given taps there, START, then an idle run until it ends back in the Menu.</summary>
    string PlayRun(params string[] onUpgradePage)
    {
        // The first btn_next moves from the first Menu page to the Upgrade page, and the wait lets
        // the page swap finish, since a press during the swap is ignored.
        List<string> c = new List<string> { "click btn_next", "wait 1" };
        c.AddRange(onUpgradePage);
        // The second btn_next is START; skipBtn closes the tutorial if one opens, and 65 seconds
        // of idling is expected to let the run end and the game return to the Menu.
        c.AddRange(new[] { "click btn_next", "wait 1", "click skipBtn", "wait 60", "wait 5" });
        // Only the console output is returned; Logged drops the string that Run itself yields.
        return Logged(() => Run(c.ToArray()));
    }

    /// <summary>
    /// Closes the top popup again and again until one of the wanted type is on top or none is left,
    /// and returns the console output of all the closes joined in order.
    /// </summary>
    string CloseUntil(string type)
    {
        string log = "";
        // The loop stops after eight closes, so a popup that will not close, or a chain that never
        // reaches the wanted type, cannot loop forever; TopType is read fresh each time because
        // closing one popup may open the next.
        for (int i = 0; i < 8 && TopType() != type && TopType() != "none"; i++)
            log += Logged(() => Run("click btn_close", "wait 1"));
        return log;
    }

    /// <summary>
    /// Returns the text of the first label whose path key matches exactly, or null when no label
    /// has it, so an assert against a missing label fails instead of throwing.
    /// </summary>
    string L(string key)
    {
        foreach (KeyValuePair<string, string> p in s.Labels()) if (p.Key == key) return p.Value;
        return null;
    }

    [Fact]
    public void J37_Results_FromRecordShownThenGrantedOnClose()
    {
        // Score 1200 at multiple 1.25 gives the shown 1,500 and the "25%" bonus; the recorded 150
        // coins and a distance of 50 show as 150 coins and 50 exp.
        Record(1200, 1.25f, 150, 50, "PPL_01,PPL_02");
        // The close button is tapped 0.2 s after the Menu starts; the log line shows that the tap
        // reached the button while its collider was still off.
        string log = Logged(() => Play("Menu", "wait 0.2", "click btn_close"));
        Assert.Contains("btn_close cannot be touched (collider off)", log);
        Run("wait 4");
        Assert.Equal("Result", TopType());
        Assert.Equal("1,500", L("lb_score/numText"));
        Assert.Equal("Level bonus: 25%", L("ResultPopup(Clone)/lb_levelBonus"));
        Assert.Equal("150", L("lb_coin/numText"));
        Assert.Equal("50", L("lb_exp/numText"));
        // Before the close, the 3000 coins of a fresh save are untouched; the 150 are added only
        // on close, making 3150.
        Assert.Equal("3000", Tag("CURRENT_COIN"));
        Run("click btn_close", "wait 1");
        Assert.Equal("3150", Tag("CURRENT_COIN"));
        Assert.Equal("50", Tag("CURRENT_EXP"));
        Assert.Equal("1500", Tag("HG_SCORE_A"));
        Assert.Equal("1500", Tag("HG_SCORE_W"));
        Assert.Equal("True", Tag("COLLECT_PPL_02"));
        // Closing also clears the in-run score, so the same record is not shown again.
        Assert.Equal("0", Tag("IN_GAME_SCORE"));
        Assert.Equal("none", TopType());
    }

    [Fact]
    public void J37_Results_NoScoreShowsNothing()
    {
        // A zero score means no game is pending: no popup opens, and the 150 recorded coins are
        // never added.
        Record(0, 1f, 150, 50);
        Menu("wait 2");
        Assert.Equal("none", TopType());
        Assert.Equal("3000", Tag("CURRENT_COIN"));
    }

    [Fact]
    public void J37_Results_LiveRunAppliesExtraExpMultiplier()
    {
        Menu();
        // Tapping the consumable buys one and the run then uses it, which is why its stock is back
        // to 0 afterwards.
        PlayRun("click cons_EXTRAEXP");
        Assert.Equal("Menu", s.Scene);
        Assert.Equal("0", Tag("CONSUMABLES_QTY_EXTRAEXP"));
        float dist = GameStateManager.Instance.ResultStates.runDistance;
        Assert.True(dist > 0);
        // With the consumable, the exp is the run distance doubled, truncated to an int and
        // formatted with group separators; e.g. 123.7 gives 247.
        Assert.Equal(((int)(dist * 2f)).ToString("N0"), L("lb_exp/numText"));
    }

    [Fact]
    public void J37_Results_RecordAppliesExtraExpMultiplier()
    {
        Record(100, 1f, 0, 40);
        // The record path reads the multipliers from the save, keyed by consumable name; a
        // distance of 40 times 2 gives the expected 80.
        GameSaveManager.LastGameExpMultipleDict = new Dictionary<string, float> { { "EXTRAEXP", 2f } };
        Menu("wait 2");
        Assert.Equal("80", L("lb_exp/numText"));
    }

    [Fact]
    public void J37_WeeklyBest_OnlyReplacedByHigherScore()
    {
        // The weekly best of 5000 beats the run's 1000 and stays, while the all-time best, empty
        // in a fresh save, takes 1000.
        GameSaveManager.HighestGameScoreWeekly = 5000;
        Record(1000, 1f, 0, 10);
        Menu("wait 2", "click btn_close", "wait 1");
        Assert.Equal("5000", Tag("HG_SCORE_W"));
        Assert.Equal("1000", Tag("HG_SCORE_A"));
    }

    [Fact]
    public void J38_RankUp_ShowsRankPopupAndPaysItsReward()
    {
        // 90 exp plus the run's 30 makes 120; the asserts expect rank 2 with 20 left over, so 100
        // goes into the rank.
        GameSaveManager.CurrentExp = 90;
        Record(100, 1f, 0, 30);
        Menu("wait 2", "click btn_close", "wait 1");
        Assert.Equal("2", Tag("CURRENT_RANK"));
        Assert.Equal("20", Tag("CURRENT_EXP"));
        Assert.Equal("Rank", TopType());
        // The rank reward is shown first and paid on close: 3000 + 500 coins makes 3500, plus one
        // gem.
        Assert.Equal("500", L("RankPopup(Clone)/lb_coin"));
        Run("click btn_close", "wait 1");
        Assert.Equal("3500", Tag("CURRENT_COIN"));
        Assert.Equal("1", Tag("CURRENT_GEM"));
        Assert.Equal("none", TopType());
    }

    [Fact]
    public void J38_RankUp_TopRankStaysWithoutPopup()
    {
        // The test takes rank 5 as the top rank; even with exp doubled by the 2.0 multiple, the
        // rank stays the same and no popup opens.
        GameSaveManager.CurrentRank = 5;
        Record(100, 2f, 0, 30);
        Menu("wait 2", "click btn_close", "wait 1");
        Assert.Equal("5", Tag("CURRENT_RANK"));
        Assert.Equal("none", TopType());
    }

    [Fact]
    public void J39_Mission_CompletedInRunPaysRewardAndMovesOn()
    {
        // With reward type 0, the test expects the mission to pay exactly 200 coins.
        GameSaveManager.CurrentMissionId = "CS_01";
        GameSaveManager.CurrentRewardType = 0;
        Menu();
        PlayRun();
        Assert.Equal("True", Tag("MISSION_COMPLETE"));
        // Result and rank popups may come first, so they are closed until the Mission popup is on
        // top.
        CloseUntil("Mission");
        Assert.Equal("Mission", TopType());
        // Coins are read only now, because the run's own coins were paid when the result closed.
        int coins = GameSaveManager.CurrentCoins;
        Run("click btn_complete", "wait 1");
        Assert.Equal(coins + 200, GameSaveManager.CurrentCoins);
        // The seed mission's progress moves to 2 and the completed flag is cleared for the next
        // mission.
        Assert.Equal("2", Tag("MISSION_PROCESS_CollectSeeds"));
        Assert.Equal("False", Tag("MISSION_COMPLETE"));
        Assert.NotEqual("CS_01", Tag("CURRENT_MISSION_ID"));
    }

    [Fact]
    public void J39_Mission_LastLevelIsNotAdvanced()
    {
        GameSaveManager.CurrentMissionId = "CS_02";
        GameSaveManager.CurrentRewardType = 0;
        // CS_02 with progress 2 and the flag already set stands for the seed mission's last level;
        // completing it keeps progress at 2 instead of moving on.
        GameSaveManager.SaveMissionProcess(MissionType.CollectSeeds, 2);
        GameSaveManager.MissionComplete = true;
        // A pending record is needed so that the Menu start opens the popups, ending with the
        // Mission popup after the result closes.
        Record(100, 1f, 0, 10);
        Menu("wait 2", "click btn_close", "wait 1");
        Assert.Equal("Mission", TopType());
        Run("click btn_complete", "wait 1");
        Assert.Equal("2", Tag("MISSION_PROCESS_CollectSeeds"));
        Assert.Equal("False", Tag("MISSION_COMPLETE"));
    }

    /// <summary>
    /// True when any live engine object named MusicSource has a playing AudioSource; the null check
    /// skips destroyed entries in the object list.
    /// </summary>
    static bool MusicPlaying()
    {
        foreach (GameObject go in EngineHost.AllObjects)
            if (go != null && go.name == "MusicSource" && go.GetComponent<AudioSource>().isPlaying) return true;
        return false;
    }

    [Fact]
    public void J40_Music_OptionStopsAndRestartsMusic()
    {
        Menu("click btn_setting", "wait 2");
        // A sound effect is started first so that its slot can be compared after the music
        // restarts.
        AudioObject firstSlot = AudioManager.PlayInGameSFX(0);
        Assert.True(MusicPlaying());
        Run("click opt_Music");
        Assert.False(MusicPlaying());
        // Turning the music off is also saved as the Music setting.
        Assert.False(GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Music));
        Run("click opt_Music");
        Assert.True(MusicPlaying());
        // Restarting the music leaves the sound that was playing to free its slot.
        Run("wait 2");
        Assert.Same(firstSlot, AudioManager.PlayInGameSFX(0));
    }

    [Fact]
    public void J41_Sfx_OptionSilencesButtonSounds()
    {
        Menu("click btn_setting", "wait 1", "click opt_SFX");
        Assert.False(GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.SFX));
        // With SFX off, the audio manager's flag is cleared and PlayInGameSFX returns null instead
        // of a slot.
        Assert.False(AudioManager.PlaySFX);
        Assert.Null(AudioManager.PlayInGameSFX(0));
        Run("click opt_SFX");
        Assert.NotNull(AudioManager.PlayInGameSFX(0));
        // With SFX back on, an out-of-range index such as 999 still yields null.
        Assert.Null(AudioManager.PlayInGameSFX(999));
    }

    [Fact]
    public void J42_ControlSwitch_OptionIsSaved()
    {
        bool before = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.ControlSwitch);
        Menu("click btn_setting", "wait 1", "click opt_ControlSwitch");
        Assert.NotEqual(before, GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.ControlSwitch));
    }

    [Fact]
    public void J43_Notification_OptionIsSavedOnly()
    {
        bool before = GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Notification);
        Menu("click btn_setting", "wait 1", "click opt_Notification");
        Assert.NotEqual(before, GameSaveManager.GetGameSettingState(GameGlobal.SettingOption.Notification));
        // The Notification option only flips its saved state; the Option popup stays on top and
        // nothing else opens.
        Assert.Equal("Option", TopType());
    }

    [Fact]
    public void J44_Language_ChoiceIsAppliedAndSaved()
    {
        Menu("click btn_setting", "wait 1", "click opt_Languages", "wait 1");
        Assert.Equal("Languages", TopType());
        // Before the choice, language 2's button shows the off sprite; after it, the on sprite.
        Assert.Equal("UI_btn_off", s.Find("lang_2").GetComponent<UIButton>().normalSprite);
        try
        {
            Run("click lang_2", "wait 1");
            Assert.Equal("2", Tag("LANGUAGES_INDEX"));
            Assert.Equal(Localization.knownLanguages[2], Localization.language);
            Assert.Equal("UI_btn_on", s.Find("lang_2").GetComponent<UIButton>().normalSprite);
        }
        finally { Localization.language = Localization.knownLanguages[0]; }
    }

    [Fact]
    public void J45_Credits_OpenAndClose()
    {
        Menu("click btn_setting", "wait 1", "click opt_Crdits", "wait 1");
        Assert.Equal("Credits", TopType());
        Run("click btn_close", "wait 1");
        Assert.Equal("Option", TopType());
    }

    [Fact]
    public void J46_ReplayOpening_YesPlaysItAndReturnsToMenu()
    {
        // The first opt_Opening prompt is answered with btn_close, which leaves the Menu scene as
        // it is.
        Menu("click btn_setting", "wait 1", "click opt_Opening", "wait 1", "click btn_close", "wait 1");
        Assert.Equal("Menu", s.Scene);
        Run("click opt_Opening", "wait 1", "click btn_ok", "wait 1");
        Assert.Equal("Opening", s.Scene);
        // The saved flag is set for an opening started from the options; after 60 s the scene is
        // the Menu again rather than Title.
        Assert.Equal("True", Tag("PLAYEDFORMOPTION"));
        Run("wait 60");
        Assert.Equal("Menu", s.Scene);
    }

    [Fact]
    public void J47_FacebookLogin_GivesSixthHeartAndLogoutFromOptions()
    {
        Menu("click btn_login", "wait 2");
        Assert.True(FBManager.IsLoggedIn());
        // Logging in turns the sixth heart to the lifebar03 sprite, and logging out puts back
        // lifebar04, the one a fresh save shows.
        Assert.Equal("UI_Main_lifebar03", s.Find("heart_5").GetComponent<UISprite>().spriteName);
        Run("click btn_setting", "wait 1", "click opt_FBLogout", "wait 1");
        Assert.False(FBManager.IsLoggedIn());
        Assert.Equal("UI_Main_lifebar04", s.Find("heart_5").GetComponent<UISprite>().spriteName);
    }

    [Fact]
    public void J47_FacebookLogin_OfflineShowsNoInternet()
    {
        // Setting GAME_OFFLINE to "1" makes the game act as if there were no network; environment
        // variables are process-wide.
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        string log = Menu("click btn_login", "wait 2");
        Assert.Contains("[popup] open Message", log);
        Assert.DoesNotContain("[FB] Login", log);
        Assert.False(FBManager.IsLoggedIn());
        // The popups are closed and a logout is tried anyway; the login button must still be on
        // the Menu afterwards.
        Run("click btn_close", "click btn_setting", "wait 1", "click opt_FBLogout", "wait 1", "click btn_close", "wait 1", "click btn_close", "wait 1");
        Assert.NotNull(s.Find("btn_login"));
    }

    [Fact]
    public void J48_Leaderboard_ShowsUploadedScoreAfterRun()
    {
        Menu("click btn_login", "wait 2");
        // The run's log and the popup closes are joined so that the score upload can be found in
        // either.
        string log = PlayRun() + CloseUntil("none");
        Assert.Contains("[FB] API POST /me/scores", log);
        int score = GameStateManager.Instance.ResultStates.score;
        Assert.True(score > 0);
        Assert.Equal(score.ToString(), Tag("HG_SCORE_W"));
        // Row 001 of the leaderboard holds the local player, named "player", with the run score in
        // N0 format.
        Assert.Equal("player", L("001/lb_name"));
        Assert.Equal(score.ToString("N0"), L("001/lb_score"));
    }

    [Fact]
    public void J49_ShareScore_LoggedOutLogsInThenOpensFeed()
    {
        Record(300, 1f, 0, 10);
        // The three-second wait lets the Result popup open before share is tapped.
        string log = Menu("wait 3", "click btn_share", "wait 1");
        Assert.Contains("[FB] Login", log);
        Assert.Contains("[FB] Feed dialog", log);
        Assert.True(FBManager.IsLoggedIn());
        // Sharing leaves the Result popup on top.
        Assert.Equal("Result", TopType());
    }

    [Fact]
    public void J49_ShareScore_OfflineShowsNoInternet()
    {
        Environment.SetEnvironmentVariable("GAME_OFFLINE", "1");
        Record(300, 1f, 0, 10);
        string log = Menu("wait 3", "click btn_share", "wait 1");
        Assert.DoesNotContain("[FB] Feed", log);
        // With no network, share opens a Message popup and no feed dialog.
        Assert.Equal("Message", TopType());
    }

    [Fact]
    public void J50_InviteFriends_ClosedDialogSavesNothing()
    {
        string log = Menu("click btn_login", "wait 2", "click addFriendListener", "wait 1");
        Assert.Contains("[FB] AppRequest dialog", log);
        // Closing the invite dialog without a choice leaves the invited list empty, shown as
        // "(none)".
        Assert.Equal("(none)", Tag("INVITED_LIST"));
        Assert.Equal("none", TopType());
    }

    [Fact]
    public void J50_InviteFriends_SendsToOtherLocalUser_OnlyOnce()
    {
        // A local friends file with one other user, id 200, gives the invite dialog someone to
        // send to.
        System.IO.File.WriteAllText(System.IO.Path.Combine(saveDir, "fb_local.json"), "{\"data\":[{\"score\":900,\"user\":{\"id\":\"200\",\"name\":\"friend\"}}]}");
        Menu("click btn_login", "wait 2", "click addFriendListener", "wait 1");
        Assert.Equal("200", Tag("INVITED_LIST"));
        Run("click addFriendListener", "wait 1");
        // Inviting again does not add id 200 a second time.
        Assert.Equal("200", Tag("INVITED_LIST"));
    }

    [Fact]
    public void J51_RateGame_AskedOncePerDayAndOkRates()
    {
        // On play day 1 the rating prompt is expected to appear.
        GameSaveManager.NumOfPlayDay = 1;
        string log = Menu("wait 1");
        Assert.Contains("[popup] open Confirm", log);
        // The day of the ask is saved, so a second Menu start on day 1 does not ask again.
        Assert.Equal("1", Tag("LATE_ASK_DAY"));
        log = Menu("wait 1");
        Assert.DoesNotContain("[popup] open Confirm", log);
        GameSaveManager.NumOfPlayDay = 2;
        log = Menu("wait 1", "click btn_ok", "wait 1");
        // On day 2 it asks again, and OK opens the store page and saves that the game was rated.
        Assert.Contains("OpenURL: market://", log);
        Assert.Equal("True", Tag("RATED_KAY"));
    }

    [Fact]
    public void J52_Banner_RequestedWithEachPopupButNoneShown()
    {
        string log = Menu("click btn_mission", "wait 1", "click btn_close", "wait 1", "click btn_mission", "wait 1");
        // Split yields one more piece than there are matches, so this counts exactly two banner
        // requests, one per Mission popup.
        Assert.Equal(2, log.Split("[Ads:banner] createBanner").Length - 1);
        Assert.DoesNotContain("hideBanner False", log);
        Assert.Equal("Mission", TopType());
    }

    [Fact]
    public void J53_Interstitial_CachedOnMenuButNoneShown()
    {
        string log = Menu("wait 2");
        Assert.Contains("[Ads:interstitial] cacheInterstitial Default", log);
        Assert.DoesNotContain("showInterstitial", log);
        Assert.Equal("none", TopType());
    }

    [Fact]
    public void J54_PayPerAction_ReachStageAndNextDayReported()
    {
        // The record reaches stage 2 and the first play is set a day back; the Menu start is
        // expected to report three completed actions between them.
        Record(100, 1f, 0, 10, "", 2);
        GameSaveManager.FirstPlayTimeTicks = DateTime.UtcNow.AddDays(-1).Ticks;
        string log = Menu("wait 1");
        Assert.Equal(3, log.Split("[Offers] ActionComplete").Length - 1);
    }

    [Fact]
    public void J54_PayPerAction_JoeReachingLevel5Reported()
    {
        // With the first hamster at level 4, one level-up makes 5, which triggers the level-5
        // action report.
        GameSaveManager.SaveHamsterLevel("hs01", 4);
        string log = Menu("click btn_hamster", "wait 1", "click btn_lvup 0", "wait 1", "click btn_purchase", "wait 1");
        Assert.Equal("5", Tag("HAMSTER_LEVEL_hs01"));
        Assert.Contains("[Offers] ActionComplete YOUR_ACTION_ID_JOE_REACH_LV5", log);
    }
}
