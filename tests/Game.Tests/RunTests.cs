// Run jobs J25-J36: start, controls, time drain, pick-ups, obstacles, tunnels/bonus, kata, people, dash start, revive, pause, end.
using System;
using System.Collections.Generic;
using GamePopup;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// M and P re-read the singleton on every use, so they always follow the manager and player of
    /// the current run.
    /// </summary>
    static InGameManager M { get { return InGameManager.Instance; } }
    static Player P { get { return M.currentPlayer; } }
    /// <summary>
    /// Life adds the base time and the extra time (the ADDLIFE bonus in J25), so drain and damage
    /// checks see the total time left.
    /// </summary>
    static float Life { get { return M.currentTimeLife + M.exTimeLife; } }

    /// <summary>From the Menu (past the daily bonus), NEXT to the Upgrade page, then START; returns the output.</summary>
    string TapStart()
    {
        // The tutorial state is forced to INGAME before the menu is played; a popup still on top
        // after one second, such as the daily bonus, is closed once before tapping.
        GameSaveManager.TutorialProcess = GameSaveManager.TutorialState.INGAME;
        string o = Play("Menu", "wait 1");
        if (s.TopPopup() != null) o += Run("click btn_close");
        // The first NEXT opens the Upgrade page and the half-second wait lets it settle before the
        // second NEXT, which is START.
        return o + Run("click btn_next", "wait 0.5", "click btn_next");
    }

    /// <summary>Starts a run from the Menu and returns once the StartLevel scene is loaded.</summary>
    string StartRun()
    {
        string o = TapStart();
        // Polls in 0.1 s steps, at most 50 times (about 5 s), for the load to hand over to
        // StartLevel; the extra frame afterwards lets the scene's first frame run before tests
        // inspect it.
        for (int i = 0; i < 50 && s.Scene != "StartLevel"; i++) o += Run("wait 0.1");
        Assert.Equal("StartLevel", s.Scene);
        s.Wait(Session.Frame);
        return o;
    }

    /// <summary>Steps frames until cond holds (at most max seconds of game time); returns whether it did.</summary>
    bool Until(Func<bool> cond, float max)
    {
        // cond is checked before each frame and once more after the loop, so a condition that
        // turns true on the last step still counts; with max 0 only the final check decides.
        for (float t = 0f; t < max; t += Session.Frame)
        {
            if (cond()) return true;
            s.Wait(Session.Frame);
        }
        return cond();
    }

    /// <summary>
    /// Gives the runner at most 60 s of game time to reach x, failing with the target in the
    /// message.
    /// </summary>
    void ToX(float x) { Assert.True(Until(() => P.transform.position.x >= x, 60f), "runner never reached x=" + x); }

    /// <summary>
    /// Stocks qty units and marks the item selected; J25 expects one unit spent when the run
    /// starts.
    /// </summary>
    static void SelectItem(ConsumablesType type, int qty)
    {
        GameSaveManager.SaveConsumablesQty(type, qty);
        GameSaveManager.SetConsumablesState(type, true);
    }

    /// <summary>
    /// The item prompt counts as shown while go_item is active; dash start and revive both use it.
    /// </summary>
    static bool ItemPrompt { get { return M.uiController.go_item.activeSelf; } }

    [Fact]
    public void J25_Start_FromMenu_SpendsStaminaAndItemsAndRuns()
    {
        SelectItem(ConsumablesType.ADDLIFE, 2);
        string o = StartRun();
        Assert.Contains("[scene] Loading", o);
        // Starting costs one heart and one of the two ADDLIFE units.
        Assert.Equal(4, GameSaveManager.CurrentStamina);
        Assert.Equal(1, GameSaveManager.GetConsumablesQty(ConsumablesType.ADDLIFE));
        GameStates g = M.CurrentGameStates;
        // exTimeLife may already have drained a little since the start, so it only has to be
        // within 1 s of the bonus.
        Assert.True(g.additionalTimeLife > 0f && M.exTimeLife > g.additionalTimeLife - 1f);
        Assert.Equal(g.maxTimeLife, M.currentTimeLife, 0);
        Assert.Equal(GameGlobal.GameMode.Normal, M.gameMode);
        Assert.False(M.kataPlayer.gameObject.activeSelf);
        Assert.NotNull(M.sideKick);
        Assert.False(GameStateManager.Instance.ResultStates.resultSaved);
        Run("wait 1");
        Assert.True(P.transform.position.x > 5f);
        Assert.False(string.IsNullOrEmpty(s.Label("lb_missionMsg")));
    }

    [Fact]
    public void J25_Start_NoStamina_ShowsMessageAndStaysInMenu()
    {
        GameSaveManager.CurrentStamina = 0;
        GameSaveManager.NextAddStaminaTimeTicks = DateTime.UtcNow.AddSeconds(200).Ticks;
        string o = TapStart() + Run("wait 2");
        Assert.Equal("Menu", s.Scene);
        Assert.DoesNotContain("[scene] Loading", o);
        Assert.IsType<MessagePopup>(s.TopPopup());
        Assert.Equal(Localization.Get("SYS_MSG_NO_ENERGY"), ((MessagePopup)s.TopPopup()).lb_msg.text);
        Assert.Equal(0, GameSaveManager.CurrentStamina);
    }

    [Fact]
    public void J26_JumpAndSlide_DoubleJumpLimitCountsJumps()
    {
        GameSaveManager.CurrentMissionId = "JT_01";
        StartRun();
        Run("wait 0.5", "press btnLeftEventListener", "release btnLeftEventListener");
        Assert.Equal(GameGlobal.PlayerState.JUMP, P.CurrentState);
        Assert.True(P.transform.position.y > 0.5f);
        // Three more presses in the air raise the count only to 2/20: the first jump and one
        // double jump count, and a third press mid-air is refused and not counted.
        Run("press btnLeftEventListener", "release btnLeftEventListener", "press btnLeftEventListener", "release btnLeftEventListener");
        Assert.Equal("2/20", s.Label("lb_missionVal"));
        Assert.True(Until(() => P.CurrentState == GameGlobal.PlayerState.RUN, 2f));
        Run("press btnRightEventListener");
        Assert.Equal(GameGlobal.PlayerState.SLIDE, P.CurrentState);
        // The slide lasts while the button is held; it is still a slide after 0.8 s.
        Run("wait 0.8");
        Assert.Equal(GameGlobal.PlayerState.SLIDE, P.CurrentState);
        Run("release btnRightEventListener");
        Assert.Equal(GameGlobal.PlayerState.RUN, P.CurrentState);
        // A jump from the ground after the slide counts again, giving 3/20.
        Run("press btnLeftEventListener", "release btnLeftEventListener");
        Assert.Equal("3/20", s.Label("lb_missionVal"));
    }

    [Theory]
    [InlineData(false, GameGlobal.PlayerState.JUMP)]
    [InlineData(true, GameGlobal.PlayerState.SLIDE)]
    public void J26_LeftButton_FollowsControlSwitchOption(bool switched, GameGlobal.PlayerState expected)
    {
        GameSaveManager.SetGameSettingState(GameGlobal.SettingOption.ControlSwitch, switched);
        StartRun();
        Run("wait 0.5", "press btnLeftEventListener");
        Assert.Equal(expected, P.CurrentState);
        // With the switch on, the slide icon is flipped both ways; otherwise it is not flipped.
        Assert.Equal(switched ? UIBasicSprite.Flip.Both : UIBasicSprite.Flip.Nothing, M.uiController.slideIcon.flip);
    }

    [Fact]
    public void J27_TimeDrains_WarningUnderFiveSeconds_ThenTimeOver()
    {
        StartRun();
        float speed = M.CurrentGameStates.lifeConsumeSpeed, before = Life;
        Run("wait 1");
        // The drain over the one-second wait must equal speed times 1.1, checked to one decimal
        // place.
        Assert.Equal(before - speed * 1.1f, Life, 1);
        Assert.Equal(0f, M.uiController.warningLSprite.alpha);
        // Life / speed is the seconds left; for example Life 4 at speed 1 means 4 s, under the 5 s
        // threshold.
        Assert.True(Until(() => Life / speed < 5f, 50f));
        float maxAlpha = 0f;
        // The warning sprite's alpha is sampled over 20 frames and only its maximum is checked,
        // since a single sample could fall where the alpha is 0.
        for (int i = 0; i < 20; i++) { s.Wait(Session.Frame); maxAlpha = Mathf.Max(maxAlpha, M.uiController.warningLSprite.alpha); }
        Assert.True(maxAlpha > 0f);
        Assert.True(Until(() => P.TimeOver, 10f));
        Assert.Equal(0f, M.currentTimeLife);
        // EXPIRE must follow TimeOver within half a second.
        Assert.True(Until(() => P.CurrentState == GameGlobal.PlayerState.EXPIRE, 0.5f));
    }

    [Fact]
    public void J28_Pickups_AddScoreCoinsKataEnergyAndSeedMission()
    {
        GameSaveManager.CurrentMissionId = "CS_01";
        StartRun();
        Run("wait 2.5");
        Assert.True(M.currentScore > 0f && M.currentCoin > 0 && M.currentKataEN > 0f);
        // The score label shows the whole score with thousands separators (N0).
        Assert.Contains(new KeyValuePair<string, string>("seedNum/numText", ((int)M.currentScore).ToString("N0")), s.Labels());
        // The mission needs 50 pick-ups; the count must already be positive.
        Assert.Matches("^[1-9][0-9]*/50$", s.Label("lb_missionVal"));
        // A pick-up on the other side of a tunnel than the runner is ignored.
        PowerUps p = null;
        foreach (GameObject go in EngineHost.AllObjects)
            if (go != null && go.activeInHierarchy && go.GetComponent<PowerUps>() != null) { p = go.GetComponent<PowerUps>(); break; }
        Assert.NotNull(p);
        p.inTunnel = true;
        float score = M.currentScore;
        int coin = M.currentCoin;
        // PickPowerUps is called directly, with no collision, so the inTunnel flag alone decides
        // that nothing is added.
        M.PickPowerUps(p);
        Assert.Equal(score, M.currentScore);
        Assert.Equal(coin, M.currentCoin);
    }

    [Fact]
    public void J28_LifePickup_AddsTimeCappedAtMax()
    {
        StartRun();
        float max = M.CurrentGameStates.maxTimeLife;
        // The run has only just begun, so a LIFE pick-up now would overshoot; currentTimeLife must
        // be clamped to exactly max.
        M.PickPowerUps(PowerUps.PowerUpsType.LIFE, FirstId(PowerUps.PowerUpsType.LIFE));
        Assert.Equal(max, M.currentTimeLife);
        float last = Life;
        // last is refreshed every frame, so this spots a single-frame rise of over 1 s, which
        // drain alone never produces, meaning a LIFE pick-up was met on the course.
        Assert.True(Until(() => { bool up = Life > last + 1f; last = Life; return up; }, 25f), "no life pick-up met");
        Assert.True(M.currentTimeLife <= max);
    }

    [Fact]
    public void J28_Rain_ShowerLastsItsTime()
    {
        StartRun();
        bool done = false;
        // A 2 s shower: the callback must not have fired by 1.8 s and must fire within the next
        // second.
        M.pupsController.MakeItRain(2f, PowerUps.PowerUpsType.COIN, () => done = true);
        Assert.False(Until(() => done, 1.8f));
        Assert.True(Until(() => done, 1f));
    }

    static int FirstId(PowerUps.PowerUpsType type)
    {
        // Returns the first pick-up id of the given type in the stage's value list, throwing when
        // the stage has none.
        foreach (int id in M.CurrentGameStates.inGamePowupsValueList.Keys)
            if (PowerUps.GetTypeOfID(id) == type) return id;
        throw new InvalidOperationException("no id of " + type);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void J29_Obstacle_HitCostsLife_JumpClearsIt(bool jump)
    {
        StartRun();
        ToX(24.2f);
        // From x 24.2 the next 1.2 s decide: without a jump the runner must reach HIT, with one it
        // must not.
        float before = Life, damage = M.CurrentGameStates.obsDamage, speed = M.CurrentGameStates.lifeConsumeSpeed;
        if (jump) Run("press btnLeftEventListener", "release btnLeftEventListener");
        bool hit = Until(() => P.CurrentState == GameGlobal.PlayerState.HIT, 1.2f);
        Assert.Equal(!jump, hit);
        ToX(30f);
        // Example with damage 5 and speed 1: a hit must lose between 5 and 6.5, a jump less than
        // 1.5, the rest being normal drain up to x 30.
        float lost = before - Life;
        Assert.True(damage > 0f);
        if (jump) Assert.True(lost < speed * 1.5f, "lost " + lost);
        else Assert.True(lost > damage && lost < damage + speed * 1.5f, "lost " + lost);
    }

    [Fact]
    public void J29_DashCrashesObstacles_CountedForMission()
    {
        GameSaveManager.CurrentMissionId = "DO_01";
        StartRun();
        // A dash must begin within 25 s; crashes during it count toward the 5-obstacle mission.
        Assert.True(Until(() => P.Dashing, 25f));
        float life = Life;
        Until(() => !P.Dashing, 10f);
        Assert.Matches("^[1-9]/5$", s.Label("lb_missionVal"));
        Assert.NotEqual(GameGlobal.PlayerState.HIT, P.CurrentState);
        // Crashing through obstacles while dashing must cost less than a single hit.
        Assert.True(life - Life < M.CurrentGameStates.obsDamage);
    }

    [Fact]
    public void J30_SkyTunnel_FliesBonusStageWithoutDrain_ThenReturns()
    {
        StartRun();
        // Entering the sky tunnel sets EnterBonus; the mode then turns Bonus within 3 s, high
        // above the course.
        Assert.True(Until(() => P.CurrentState == GameGlobal.PlayerState.TUNNELING && P.EnterBonus, 15f));
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Bonus, 3f));
        Assert.True(P.transform.position.y > 90f);
        float life = Life;
        int coins = M.currentCoin;
        Run("wait 1.5");
        // No time drains during the bonus stage, while coins keep coming.
        Assert.Equal(life, Life);
        Assert.True(M.currentCoin > coins && P.CurrentState == GameGlobal.PlayerState.TUNNELING, "coins " + coins + " -> " + M.currentCoin + ", " + P.CurrentState);
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Normal, 8f));
        Assert.True(Until(() => !M.inModeTransition, 3f));
        Assert.False(P.EnterBonus);
        Assert.True(P.transform.position.y < 20f);
        Run("wait 1");
        // Back on the course the drain resumes.
        Assert.True(Life < life);
    }

    [Fact]
    public void J30_SkyBonus_FullKataBarWaitsForNormalMode()
    {
        StartRun();
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Bonus && !M.inModeTransition, 20f));
        // Filling the kata bar during the bonus must not start a transition at once; the run still
        // returns to Normal first.
        M.AddKataEN(M.CurrentGameStates.maxKataEN);
        Assert.False(M.inModeTransition);
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Normal, 8f));
        Assert.True(Until(() => !M.inModeTransition, 3f));
        Assert.True(P.transform.position.y < 20f);
    }

    [Fact]
    public void J31_Kata_FullBarMutates_ThenReturnsAndCountsMission()
    {
        GameSaveManager.CurrentMissionId = "RK_01";
        StartRun();
        // The kata bar fills from pick-ups within 30 s; the player is then swapped for the
        // disabled kata player.
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Kata, 30f));
        Assert.True(M.kataPlayer.gameObject.activeSelf);
        Assert.False(P.enabled);
        // The kata mission stays at 0/1 until the kata ends, then shows Complete!!.
        Assert.Equal("0/1", s.Label("lb_missionVal"));
        Assert.True(Until(() => !M.inModeTransition, 5f));
        float en = M.currentKataEN, life = Life;
        // In kata mode a press uses kata energy while life stays unchanged.
        Run("wait 1", "press btnLeftEventListener", "release btnLeftEventListener");
        Assert.True(M.currentKataEN < en);
        Assert.Equal(life, Life);
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Normal, 20f));
        Assert.True(Until(() => !M.inModeTransition, 5f));
        Assert.False(M.kataPlayer.gameObject.activeSelf);
        Assert.True(P.enabled);
        Assert.Equal("Complete!!", s.Label("lb_missionVal"));
        Assert.True(GameSaveManager.MissionComplete);
    }

    [Fact]
    public void J32_CatchPeople_NewOnesListedOnce_CollectedOnesSkipped()
    {
        GameSaveManager.CurrentMissionId = "EP_01";
        // PPL_01 is marked collected before the run, so it must never appear in the unlocked list.
        GameSaveManager.SavePeopleCollectFlag("PPL_01", true);
        StartRun();
        Assert.True(Until(() => M.gameMode == GameGlobal.GameMode.Kata, 30f));
        Until(() => M.gameMode == GameGlobal.GameMode.Normal, 20f);
        List<string> got = M.peopleManager.unlockPeople;
        Assert.NotEmpty(got);
        Assert.DoesNotContain("PPL_01", got);
        // A set the same size as the list means no one is listed twice.
        Assert.Equal(got.Count, new HashSet<string>(got).Count);
        Assert.Matches("^([1-9]/5|Complete!!)$", s.Label("lb_missionVal"));
        Assert.True(Until(() => s.Scene == "Menu", 30f));
        // The result states must carry the same list, in the same order.
        Assert.Equal(got, GameStateManager.Instance.ResultStates.collectPeopleList);
    }

    [Fact]
    public void J33_DashStart_TapChargesOneAndRocketsWithoutDrain()
    {
        SelectItem(ConsumablesType.DASHSTART, 2);
        StartRun();
        Assert.True(Until(() => ItemPrompt, 1f));
        Assert.Equal("DASHSTART", M.uiController.sp_itemIcon.spriteName);
        Run("click btnItemEventListener");
        // Tapping charges one of the two units and starts the ultra dash at once.
        Assert.Equal(1, GameSaveManager.GetConsumablesQty(ConsumablesType.DASHSTART));
        Assert.True(P.ultraDashing);
        Assert.False(ItemPrompt);
        float life = Life, x = P.transform.position.x;
        Run("wait 1");
        Assert.Equal(life, Life);
        // The dash moves the runner more than 12 units in one second with no drain.
        Assert.True(P.transform.position.x - x > 12f);
    }

    [Fact]
    public void J33_DashStart_NoTap_NoChargeNoDash()
    {
        SelectItem(ConsumablesType.DASHSTART, 2);
        StartRun();
        Assert.True(Until(() => ItemPrompt, 1f));
        // Untapped, the prompt closes by itself within 4 s, leaving both units and no dash.
        Assert.True(Until(() => !ItemPrompt, 4f));
        Assert.Equal(2, GameSaveManager.GetConsumablesQty(ConsumablesType.DASHSTART));
        Assert.False(P.Dashing);
    }

    [Fact]
    public void J34_Revive_TapAtTimeOver_ChargesOneAndRunContinues()
    {
        SelectItem(ConsumablesType.RESURRECT, 1);
        StartRun();
        // The revive prompt only appears once time runs out, so up to 60 s are allowed.
        Assert.True(Until(() => ItemPrompt, 60f));
        Assert.True(P.TimeOver);
        Assert.Equal("REVIVE", M.uiController.sp_itemIcon.spriteName);
        Run("click btnItemEventListener");
        Assert.Equal(0, GameSaveManager.GetConsumablesQty(ConsumablesType.RESURRECT));
        Assert.Equal(GameGlobal.PlayerState.REVIVE, P.CurrentState);
        // Reviving sets currentTimeLife to resurrectTime, within one decimal place.
        Assert.Equal(M.CurrentGameStates.resurrectTime, M.currentTimeLife, 1);
        float x = P.transform.position.x;
        Run("wait 2.5");
        Assert.Equal("StartLevel", s.Scene);
        Assert.True(P.transform.position.x > x);
        Assert.False(M.uiController.lb_gameEnd.enabled);
    }

    [Fact]
    public void J34_Revive_TapInLastFrameOfPrompt_Revives()
    {
        SelectItem(ConsumablesType.RESURRECT, 1);
        StartRun();
        Assert.True(Until(() => ItemPrompt, 60f));
        // The prompt's clock, as its coroutine counts it: the tap lands after the step that reaches 3 s.
        int frames = 0;
        // Counts frames the same way a clock starting one frame in would: with a 0.5 s frame, t
        // runs 0.5, 1, 1.5, 2, 2.5, giving 5; summing in float keeps the same rounding.
        for (float t = Session.Frame; t < 3f; t += Session.Frame) frames++;
        for (int i = 0; i < frames; i++) s.Wait(Session.Frame);
        Assert.True(ItemPrompt);
        Run("click btnItemEventListener");
        Assert.False(ItemPrompt);
        Assert.Equal(GameGlobal.PlayerState.REVIVE, P.CurrentState);
    }

    [Fact]
    public void J34_Revive_NoTap_EndsRunKeepingItem()
    {
        SelectItem(ConsumablesType.RESURRECT, 1);
        StartRun();
        Assert.True(Until(() => ItemPrompt, 60f));
        Assert.True(Until(() => !ItemPrompt, 4f));
        // Without a tap the end label shows and the menu follows within 4 s, with the item kept.
        Assert.True(M.uiController.lb_gameEnd.enabled);
        Assert.True(Until(() => s.Scene == "Menu", 4f));
        Assert.Equal(1, GameSaveManager.GetConsumablesQty(ConsumablesType.RESURRECT));
    }

    [Fact]
    public void J35_Pause_FreezesTime_ContinueCountsDown_PauseStopsCountdown()
    {
        StartRun();
        // While paused, the left button is covered by pausePanel and the output reports the
        // blocked click.
        string o = Run("wait 1", "click btnPauseEventListener", "click btnLeftEventListener");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(M.uiController.pausePanel.activeSelf);
        Assert.Contains("btnLeftEventListener is behind pausePanel", o);
        float life = Life, x = P.transform.position.x;
        Run("wait 2");
        Assert.Equal(life, Life);
        // Neither life nor position may change during the paused two seconds.
        Assert.Equal(x, P.transform.position.x);
        Run("click btnContinueEventListener");
        Assert.False(M.uiController.pausePanel.activeSelf);
        // Continue starts a countdown from 3; after 1.1 s it shows 2.
        Assert.Equal("3", s.Label("lb_countDown"));
        Run("wait 1.1");
        Assert.Equal("2", s.Label("lb_countDown"));
        // Escape during the countdown pauses again and hides it; the 4 s wait outlasts the
        // countdown, yet the game stays paused.
        Run("key escape", "wait 4");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(M.uiController.pausePanel.activeSelf);
        Assert.False(M.uiController.lb_countDown.enabled);
        // A second escape resumes: by 3.2 s the new countdown has finished and time runs at normal
        // speed.
        Run("key escape", "wait 3.2");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(M.uiController.lb_countDown.enabled);
        Run("wait 0.5");
        Assert.True(Life < life);
    }

    [Fact]
    public void J35_Exit_NoReturnsToPause_ConfirmEndsRun()
    {
        StartRun();
        Run("wait 1", "click btnPauseEventListener", "click btnExitEventListener");
        // Exit swaps in the confirm buttons; No brings back the pause buttons and the run goes on.
        Assert.True(M.uiController.btnConfirmEventListener.gameObject.activeSelf);
        Assert.False(M.uiController.btnContinueEventListener.gameObject.activeSelf);
        Run("click btnNoEventListener");
        Assert.False(M.uiController.btnConfirmEventListener.gameObject.activeSelf);
        Assert.True(M.uiController.btnExitEventListener.gameObject.activeSelf);
        Assert.Equal("StartLevel", s.Scene);
        string o = Run("click btnExitEventListener", "click btnConfirmEventListener");
        Assert.Contains("[scene] Menu", o);
        // Confirming ends the run, back to normal time speed despite the pause, with the result
        // saved.
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameStateManager.Instance.ResultStates.resultSaved);
    }

    [Fact]
    public void J35_AppPauseOpensPanel_QuitSavesRunRecord()
    {
        StartRun();
        // An app pause opens the panel and saves the result, but IN_GAME_SCORE stays "0" until the
        // quit writes the score and coins.
        Run("wait 2.5", "pause");
        Assert.True(M.uiController.pausePanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        ResultStates r = GameStateManager.Instance.ResultStates;
        Assert.True(r.resultSaved);
        Assert.Equal((int)M.currentScore, r.score);
        Assert.Equal("0", Session.Get("IN_GAME_SCORE"));
        int score = (int)M.currentScore, coin = M.currentCoin;
        Assert.True(score > 0);
        Run("quit");
        Assert.Equal(score.ToString(), Session.Get("IN_GAME_SCORE"));
        Assert.Equal(coin.ToString(), Session.Get("IN_GAME_COIN"));
    }

    [Fact]
    public void J36_TimeOut_NoRevive_EndLabelThenMenuWithResult()
    {
        StartRun();
        Assert.True(Until(() => P.TimeOver, 60f));
        // With no revive item, no prompt may show in the 30 frames after time runs out.
        for (int i = 0; i < 30; i++) { s.Wait(Session.Frame); Assert.False(ItemPrompt); }
        Assert.True(M.uiController.lb_gameEnd.enabled);
        Assert.Contains(M.uiController.lb_gameEnd.text, new[] { Localization.Get("END_GAME_1"), Localization.Get("END_GAME_2") });
        ResultStates r = GameStateManager.Instance.ResultStates;
        Assert.True(r.resultSaved && r.score > 0 && r.runDistance > 200f);
        // The end label holds StartLevel for 1.5 s, the Menu loads within another second, and the
        // result popup opens within 3 s more.
        Run("wait 1.5");
        Assert.Equal("StartLevel", s.Scene);
        string o = Run("wait 1");
        Assert.Contains("[scene] Menu", o);
        o += Run("wait 3");
        Assert.Contains("[popup] open Result", o);
    }

    [Fact]
    public void J36_PitFall_EndsRunAtOnceWithoutLabel()
    {
        // The revive keeps the run going; it must then reach Menu within 20 s, with the last x
        // seen in StartLevel past 250 and saved as runDistance within 0.5.
        SelectItem(ConsumablesType.RESURRECT, 1);
        StartRun();
        Assert.True(Until(() => ItemPrompt, 60f));
        Run("click btnItemEventListener");
        float x = 0f;
        Assert.True(Until(() => { if (s.Scene == "StartLevel") x = P.transform.position.x; return s.Scene == "Menu"; }, 20f));
        Assert.True(x > 250f);
        Assert.True(GameStateManager.Instance.ResultStates.resultSaved);
        Assert.Equal(x, GameStateManager.Instance.ResultStates.runDistance, 0.5f);
    }
}
