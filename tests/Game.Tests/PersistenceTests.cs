// Jobs J55-J57: saved progress across restarts, language auto-detect, loading tips.
using System;
using System.Collections.Generic;
using GamePopup;
using UnityEngine;
using Xunit;

public class PersistenceTests : SavedGameTest
{
    [Fact]
    public void J55_Progress_SurvivesRestart()
    {
        // The renew spends coins before the quit, so the menu showing 2,800 after the second
        // launch proves the spend was saved; the mission id read before quitting must also come
        // back unchanged.
        Given(Returning);
        Menu("click btn_mission", "wait 1", "click btn_renew", "wait 2");
        string mission = Session.Get("CURRENT_MISSION_ID");
        Run("quit");
        Assert.True(s.Ended);
        // The quit happens in the menu, not during a run, and afterwards no IN_GAME_SCORE key may
        // exist.
        Assert.False(GameSaveManager.Exists("IN_GAME_SCORE"));
        // The quit time must be stamped within the last minute of wall-clock time, compared as UTC
        // ticks.
        Assert.True(GameSaveManager.LastQuitTimeTicks > DateTime.UtcNow.AddMinutes(-1).Ticks);

        Menu();
        Assert.Equal("2,800", s.Label("numText", 0));
        Assert.Equal(mission, Session.Get("CURRENT_MISSION_ID"));
        Assert.Empty(s.OpenPopups());
    }

    [Fact]
    public void J55_QuitDuringRun_RecordSurvives_ResultShownOnRestart_ThenCleared()
    {
        Given(Returning);
        Menu("click btn_next", "wait 1", "click btn_next", "wait 5");
        Assert.Equal("StartLevel", s.Scene);
        Run("quit");
        // Coin and score are read after the quit, so they are the values recorded for the
        // interrupted run.
        int coin = GameSaveManager.LastGameCoin;
        Assert.True(GameSaveManager.LastGameScore > 0);

        string o = Menu();
        Assert.Contains("[popup] open Result", o);
        // Stamina stays at 4: the heart spent to start the interrupted run is not given back on
        // restart.
        Assert.Equal(4, GameSaveManager.CurrentStamina);
        Run("wait 8", "click btn_close", "wait 2");
        Assert.Empty(s.OpenPopups());
        // Closing the result popup credits the run's recorded coins on top of the 3000 expected
        // before the run, then the stored score drops to 0 so the result is not offered again.
        Assert.Equal(3000 + coin, GameSaveManager.CurrentCoins);
        Assert.Equal(0, GameSaveManager.LastGameScore);
    }

    [Theory]
    [InlineData("zh_TW.UTF-8", "en_US.UTF-8", 2, "是")]
    [InlineData(null, "zh_CN.UTF-8", 1, "是")]
    [InlineData(null, "ko_KR.UTF-8", 0, "Yes")]
    public void J56_Language_DetectedFromLocale_OnFirstRun(string lcAll, string lang, int index, string yes)
    {
        // Both variables are saved before the test changes them and restored in finally, so a
        // failing assert cannot leak the locale into later tests.
        string oldAll = Environment.GetEnvironmentVariable("LC_ALL"), oldLang = Environment.GetEnvironmentVariable("LANG");
        try
        {
            Environment.SetEnvironmentVariable("LC_ALL", lcAll);
            Environment.SetEnvironmentVariable("LANG", lang);
            Play("Logo", "wait 0.2");
            // LC_ALL wins over LANG: in the first row zh_TW beats en_US and gives index 2; with
            // LC_ALL null, LANG decides; the Korean row gives index 0, the same language as the
            // reset below.
            Assert.Equal(index, GameSaveManager.LanguagesIndex);
            Assert.Equal(Localization.knownLanguages[index], Localization.language);
            Assert.Equal(yes, Localization.Get("EXIT_YES"));

            // Once LANGUAGES_INDEX is saved, the next launch uses it instead of the locale, even
            // when the environment still names a Chinese locale.
            Given("set LANGUAGES_INDEX 0");
            Play("Logo", "wait 0.2");
            Assert.Equal(0, GameSaveManager.LanguagesIndex);
            Assert.Equal("Yes", Localization.Get("EXIT_YES"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LC_ALL", oldAll);
            Environment.SetEnvironmentVariable("LANG", oldLang);
        }
    }

    [Fact]
    public void J57_Loading_ShowsLocalizedTip()
    {
        Given(Returning);
        Menu("click btn_next", "wait 1");
        UILabel tip = null;
        Action<string> build = EngineHost.SceneBuilder;
        // The builder is wrapped, keeping the original call first, so the Loading scene's tip
        // label is grabbed while that scene exists; by the time Run returns the game is already in
        // StartLevel.
        EngineHost.SceneBuilder = n =>
        {
            build(n);
            if (n == "Loading") tip = GameObject.Find("Loading").GetComponent<LoadingController>().lb_tips;
        };
        string o = Run("click btn_next", "wait 1");
        Assert.Contains("[scene] Loading", o);
        Assert.Equal("StartLevel", s.Scene);
        List<string> tips = new List<string>();
        // Tips are looked up as TIPS_1 to TIPS_5; the label must show one of their localized
        // texts, and no raw key left by a failed lookup.
        for (int i = 1; i <= 5; i++) tips.Add(Localization.Get("TIPS_" + i));
        Assert.Contains(tip.text, tips);
        Assert.DoesNotContain("TIPS_", tip.text);
    }
}
