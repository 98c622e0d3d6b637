// Jobs J19-J24: stamina spend, regeneration and gem refill; daily bonus; collection reward; mission renew.
using System;
using System.Threading;
using GamePopup;
using UnityEngine;
using Xunit;

public class StaminaRewardTests : SavedGameTest
{
    static double SecondsUntil(long ticks)
    {
        // Seconds from now until the stored UTC ticks; negative once they are past.
        return (new DateTime(ticks) - DateTime.UtcNow).TotalSeconds;
    }

    bool TimerShown()
    {
        // The timer counts as shown while the lb_ex label is enabled.
        return s.Find("lb_ex").GetComponent<UILabel>().enabled;
    }

    [Fact]
    public void J19_Start_SpendsOneHeart()
    {
        Given(Returning);
        string o = Menu("click btn_next", "wait 1", "click btn_next", "wait 1");
        // Two NEXT taps reach START; the run loads and one of the five hearts is spent.
        Assert.Contains("[scene] Loading", o);
        Assert.Equal(4, GameSaveManager.CurrentStamina);
    }

    [Fact]
    public void J19_Start_WithNoHearts_ShowsNoEnergy_AndStaysInMenu()
    {
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 0");
        string o = Menu("click btn_next", "wait 1", "click btn_next", "wait 1");
        // The refusal text appears quoted in the output, and the scene stays Menu with stamina at
        // 0.
        Assert.Contains("\"Not enough energy.\"", o);
        Assert.Equal("Menu", s.Scene);
        Assert.Equal(0, GameSaveManager.CurrentStamina);
    }

    [Fact]
    public void J20_OfflineRefill_CappedAtMax_ClearsTimer()
    {
        // The stored ticks are when the next heart is due; due 700 s ago with a 300 s interval,
        // hearts came at -700, -400 and -100, so 3 + 3 is capped at 5 and the timer cleared.
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 3", "set ADD_STAMINA_TIME_TICKS now-700");
        Menu();
        Assert.Equal(5, GameSaveManager.CurrentStamina);
        Assert.Equal(0L, GameSaveManager.NextAddStaminaTimeTicks);
        Assert.False(TimerShown());
    }

    [Fact]
    public void J20_OfflineRefill_BelowMax_NextHeartDueInRestOfInterval_CountdownRuns()
    {
        // The same 700 s from 1 heart gives 1 + 3 = 4, and the next heart is due at -100 + 300,
        // 200 s from now.
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 1", "set ADD_STAMINA_TIME_TICKS now-700");
        Menu();
        Assert.Equal(4, GameSaveManager.CurrentStamina);
        // The range allows for the time the launch itself takes.
        Assert.InRange(SecondsUntil(GameSaveManager.NextAddStaminaTimeTicks), 190, 201);
        Assert.True(TimerShown());
        // 200 s less a moment shows as three minutes and some seconds.
        Assert.StartsWith("- 03:", s.Label("lb_ex"));
    }

    [Fact]
    public void J20_Timer_FullIntervalWhenNoneSaved_DueTimerAddsHeart()
    {
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 2");
        Menu();
        // With no stored time, a full 300 s interval is set from launch, shown as four minutes and
        // some seconds.
        Assert.InRange(SecondsUntil(GameSaveManager.NextAddStaminaTimeTicks), 290, 301);
        Assert.StartsWith("- 04:", s.Label("lb_ex"));

        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 4", "set ADD_STAMINA_TIME_TICKS now+1.5");
        Menu();
        Assert.Equal(4, GameSaveManager.CurrentStamina);
        // The due time is wall-clock UTC, which game-time waits do not move, so the test really
        // sleeps past the 1.5 s before stepping.
        Thread.Sleep(1600);
        Run("wait 0.3");
        Assert.Equal(5, GameSaveManager.CurrentStamina);
        Assert.Equal(0L, GameSaveManager.NextAddStaminaTimeTicks);
        Assert.False(TimerShown());
    }

    [Fact]
    public void J21_GemRefill_FillsHearts_CostsOneGem()
    {
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 2", "set CURRENT_GEM 1");
        string o = Menu("click btn_add");
        Assert.Contains("\"Refill energy?\"", o);
        o = Run("click btn_ok", "wait 0.5");
        Assert.Contains("\"Energy refilled!\"", o);
        // One gem refills 2 hearts to 5, clears the timer and lights heart_4, the fifth heart
        // sprite.
        Assert.Equal(5, GameSaveManager.CurrentStamina);
        Assert.Equal(0, GameSaveManager.CurrentGems);
        Assert.Equal(0L, GameSaveManager.NextAddStaminaTimeTicks);
        Assert.True(s.Find("heart_4").GetComponent<UISprite>().enabled);
    }

    [Fact]
    public void J21_GemRefill_NoGems_OrFullHearts_ChangesNothing()
    {
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_STAMINA 2");
        string o = Menu("click btn_add", "click btn_ok");
        // With no gems the refusal appears and the confirm popup stays on top, hearts unchanged.
        Assert.Contains("\"Not enough gems.\"", o);
        Assert.Equal(PopupType.Confirm, s.TopPopup().GetPopupType());
        Assert.Equal(2, GameSaveManager.CurrentStamina);

        // CURRENT_STAMINA is not set here, and btn_add is expected to report full hearts with the
        // gem kept.
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_GEM 1");
        o = Menu("click btn_add");
        Assert.Contains("\"Energy is full.\"", o);
        Assert.Equal(1, GameSaveManager.CurrentGems);
    }

    [Fact]
    public void J22_DailyBonus_FirstLaunch_PaysDayOne()
    {
        Given("set TUTORIALPROCESS 1");
        string o = Menu();
        Assert.Contains("[popup] open DailyBonus", o);
        // The first launch pays day one's 500 coins (3000 to 3500), recorded as claim index 0.
        Assert.Equal(3500, GameSaveManager.CurrentCoins);
        Assert.Equal(0, GameSaveManager.BonusGotCount);
        Assert.Equal("500", s.Label("lb_qty", 0));
    }

    [Fact]
    public void J22_DailyBonus_AlreadyClaimedToday_ManualOpenPaysNothing()
    {
        Given(Returning);
        string o = Menu("wait 1");
        Assert.DoesNotContain("DailyBonus", o);
        o = Run("click btn_dailyBonus", "wait 1");
        Assert.Contains("[popup] open DailyBonus", o);
        Assert.Equal(3000, GameSaveManager.CurrentCoins);
        Assert.Equal(0, GameSaveManager.BonusGotCount);
    }

    [Fact]
    public void J22_DailyBonus_NextDay_CountsPlayDay_PaysDayTwo()
    {
        // A last play 90000 s ago, over a day, raises the play day from 0 to 1 and pays day two's
        // 1000 coins as claim index 1.
        Given("set TUTORIALPROCESS 1", "set RATED_KAY true", "set BGC 0", "set PLAY_DAY 0", "set LAST_PLAY_TIME_TICKS now-90000");
        string o = Menu();
        Assert.Equal(1, GameSaveManager.NumOfPlayDay);
        Assert.Contains("[popup] open DailyBonus", o);
        Assert.Equal(4000, GameSaveManager.CurrentCoins);
        Assert.Equal(1, GameSaveManager.BonusGotCount);
    }

    [Fact]
    public void J22_DailyBonus_WeekWrap_PaysLastRowOfWeekOne()
    {
        // After claim index 6, the next claim is index 7 and pays 1000 coins.
        Given("set TUTORIALPROCESS 1", "set RATED_KAY true", "set BGC 6", "set PLAY_DAY 7");
        Menu();
        Assert.Equal(4000, GameSaveManager.CurrentCoins);
        Assert.Equal(7, GameSaveManager.BonusGotCount);
    }

    [Fact]
    public void J22_DailyBonus_OwnedSideKickPaidInCoins_NewHamsterGranted()
    {
        // sk02 is already owned at level 3, so it stays at 3 and 1000 coins are paid instead,
        // while hs03 is granted at level 1.
        Given("set TUTORIALPROCESS 1", "set RATED_KAY true", "set BGC 5", "set PLAY_DAY 6", "set SIDEKICK_LEVEL_sk02 3");
        Menu();
        Assert.Equal(3, GameSaveManager.GetSideKickLevel("sk02"));
        Assert.Equal(4000, GameSaveManager.CurrentCoins);
        Assert.Equal("4,000", s.Label("numText", 0));
        Assert.Equal(1, GameSaveManager.GetHamsterLevel("hs03"));
        Assert.Equal(6, GameSaveManager.BonusGotCount);
    }

    [Fact]
    public void J23_Collection_RewardOnce_LockedUntilAllCollected()
    {
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set COLLECT_PPL_01 true", "set COLLECT_PPL_02 true", "set COLLECT_PPL_03 true");
        Menu("click btn_collection", "wait 1");
        // With three people collected, COL_02's button has its collider off and no reward key is
        // written.
        string o = Run("click btn_select 1");
        Assert.Contains("collider off", o);
        Assert.False(GameSaveManager.Exists("REWARD_COL_02"));
        // Claiming COL_01 pays 500 once; reopening the page finds its collider off and the coins
        // unchanged.
        Run("click btn_select 0", "wait 1");
        Assert.True(GameSaveManager.GetCollectionRewardFlag("COL_01"));
        Assert.Equal(3500, GameSaveManager.CurrentCoins);
        Assert.Equal("3,500", s.Label("numText", 0));
        o = Run("click btn_close", "wait 1", "click btn_collection", "wait 1", "click btn_select 0");
        Assert.Contains("collider off", o);
        Assert.Equal(3500, GameSaveManager.CurrentCoins);
    }

    [Fact]
    public void J24_MissionRenew_CostsRefreshCoins_NewMission_RepeatTapIgnored()
    {
        Given(Returning);
        Menu("click btn_mission", "wait 1");
        string before = Session.Get("CURRENT_MISSION_ID");
        Assert.Equal(PopupType.Mission, s.TopPopup().GetPopupType());
        // Two quick renew taps charge only once: 3000 to 2800.
        Run("click btn_renew", "click btn_renew", "wait 2");
        Assert.Equal(2800, GameSaveManager.CurrentCoins);
        Assert.NotEqual(before, Session.Get("CURRENT_MISSION_ID"));
        Assert.Equal("New mission!", s.Label("lb_new"));
    }

    [Fact]
    public void J24_MissionRenew_NotEnoughCoins_KeepsMission()
    {
        // 100 coins is below the 200 a renew costs, so the mission and coins stay.
        Given("set TUTORIALPROCESS 2", "set BGC 0", "set CURRENT_COIN 100");
        Menu("click btn_mission", "wait 1");
        string before = Session.Get("CURRENT_MISSION_ID");
        string o = Run("click btn_renew", "wait 1");
        Assert.Contains("\"Not enough coins.\"", o);
        Assert.Equal(100, GameSaveManager.CurrentCoins);
        Assert.Equal(before, Session.Get("CURRENT_MISSION_ID"));
    }
}
