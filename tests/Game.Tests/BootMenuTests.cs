// Jobs J1-J8: boot splash, opening, title, menu start-up, menu tips, tutorial, page switch, escape.
using System;
using System.IO;
using System.Text.RegularExpressions;
using GamePopup;
using UnityEngine;
using Xunit;

/// <summary>A save prepared with `set` commands before the game starts (on an empty engine).</summary>
public abstract class SavedGameTest : GameTest
{
    /// <summary>A player who has seen the tips and tutorial and has claimed today's bonus.</summary>
    protected static readonly string[] Returning = { "set TUTORIALPROCESS 2", "set BGC 0" };

    /// <summary>Starts from an empty save folder holding only these tags.</summary>
    protected void Given(params string[] sets)
    {
        // The engine is reset first, then the save folder is deleted with its contents and made
        // again empty, so the set commands write the only tags present; Directory.Delete throws if
        // saveDir is missing, so the folder must exist beforehand.
        EngineHost.Reset();
        Directory.Delete(saveDir, true);
        Directory.CreateDirectory(saveDir);
        Run(sets);
    }

    protected string Menu(params string[] commands)
    {
        // Returns the start-up output followed by the commands' output, after one second in the
        // Menu.
        string o = Play("Menu", "wait 1");
        return o + Run(commands);
    }

    protected static int Count(string output, string text)
    {
        // The text is escaped so that brackets in markers like "[scene] Menu" match literally;
        // non-overlapping occurrences are counted.
        return Regex.Matches(output, Regex.Escape(text)).Count;
    }

    protected bool Visible(string button)
    {
        return s.Buttons().Contains(button);
    }
}

public class BootMenuTests : SavedGameTest
{
    [Fact]
    public void J01_Logo_GoesToTitle_WhenOpeningSeen_ElseOpening()
    {
        // Once the opening has been seen, the Logo scene lasts past 3 s and reaches Title by 4.5
        // s, with no Opening scene between.
        Given("set PLAYEDOPENING true");
        string o = Play("Logo", "wait 3");
        Assert.Equal("Logo", s.Scene);
        o += Run("wait 1.5");
        Assert.Equal("Title", s.Scene);
        Assert.DoesNotContain("[scene] Opening", o);

        // The second case starts again from a fresh save where the opening is unseen, and the same
        // 4.5 s leads to Opening instead.
        Given("set PLAYEDOPENING false");
        Play("Logo", "wait 4.5");
        Assert.Equal("Opening", s.Scene);
    }

    [Fact]
    public void J02_Opening_FirstViewingCannotBeSkipped_ThenTitleAndFlagSaved()
    {
        // On the first viewing a tap at 0.1 s is ignored; the flag stays false until the opening
        // plays to its end and Title loads.
        Play("Opening", "wait 0.1", "click TapToSkip");
        Assert.Equal("Opening", s.Scene);
        Assert.False(GameSaveManager.PlayedOpening);
        Run("wait 2.5");
        Assert.Equal("Title", s.Scene);
        Assert.True(GameSaveManager.PlayedOpening);

        // Once the flag is saved, the same tap skips the opening and goes straight to the Menu,
        // past Title.
        Play("Opening", "wait 0.1", "click TapToSkip");
        Assert.Equal("Menu", s.Scene);
    }

    [Fact]
    public void J03_Title_TapAfterFadeIn_LoadsMenuOnce_EarlyTapIgnored()
    {
        // A tap at 0.1 s, before the fade-in ends, is ignored, and at 0.5 s the scene is still
        // Title.
        Play("Title", "wait 0.1", "click startBtn", "wait 0.4");
        Assert.Equal("Title", s.Scene);
        // Two taps in a row after the fade-in must load the Menu only once, counted by its scene
        // marker.
        string o = Run("click startBtn", "click startBtn", "wait 0.6");
        Assert.Equal("Menu", s.Scene);
        Assert.Equal(1, Count(o, "[scene] Menu"));
    }

    [Fact]
    public void J03_Title_LoadsMenuByItselfAfterTwoSeconds()
    {
        // Without a tap, Title still shows at 2.5 s and the Menu is loaded by 3.5 s.
        Play("Title", "wait 2.5");
        Assert.Equal("Title", s.Scene);
        Run("wait 1");
        Assert.Equal("Menu", s.Scene);
    }

    [Fact]
    public void J04_MenuStartUp_FreshSave_ShowsStartingAccount()
    {
        Menu();
        // The first numText is coins and the second gems; a fresh save starts with 3,000 coins, 0
        // gems, rank 1 and 0% exp.
        Assert.Equal("3,000", s.Label("numText", 0));
        Assert.Equal("0", s.Label("numText", 1));
        Assert.Equal("1", s.Label("lb_rank"));
        Assert.Equal("0%", s.Label("lb_exp"));
        for (int i = 0; i < 5; i++)
            Assert.True(s.Find("heart_" + i).GetComponent<UISprite>().enabled);
        // Five hearts are lit and the sixth shows the lifebar04 sprite, the same one it returns to
        // after a logout in the after-run tests.
        Assert.Equal("UI_Main_lifebar04", s.Find("heart_5").GetComponent<UISprite>().spriteName);
        Assert.Equal(0, GameSaveManager.SelectedHamsterIDX);
        Assert.Equal(0, GameSaveManager.SelectedSideKickIDX);
        Assert.NotNull(s.Find("btn_login"));
    }

    [Fact]
    public void J04_MenuStartUp_DailyBonusQueuedOnlyWhenDue_AndOnlyOnce()
    {
        // BGC 0 means today's bonus has been taken, so no popup opens and no DailyBonus text is
        // logged.
        Given(Returning);
        string o = Menu("wait 1");
        Assert.Empty(s.OpenPopups());
        Assert.DoesNotContain("DailyBonus", o);

        Given("set TUTORIALPROCESS 2", "set BGC -1");
        o = Menu();
        // With BGC -1 the bonus is due; asking for it again by hand after start-up must still open
        // only one popup.
        GamePrepareManager.Instance.MenuUIController.ShowDailyBonus();
        o += Run("wait 1");
        Assert.Equal(1, Count(o, "[popup] open DailyBonus"));
    }

    [Fact]
    public void J05_MenuTips_ShownToNewPlayer_ThenDailyBonusOnce()
    {
        string o = Menu();
        Assert.Equal("page 1/3", s.Label("caption"));
        // The tips cover the menu, so nextBtn is the only button and the btn_next tap below has no
        // effect.
        Assert.Equal(new[] { "nextBtn" }, s.Buttons());
        o += Run("click btn_next", "click nextBtn", "click nextBtn");
        Assert.Equal("page 3/3", s.Label("caption"));
        // The tutorial state stays NOTYET while the tips are open and becomes MENU only after the
        // last page.
        Assert.Equal(GameSaveManager.TutorialState.NOTYET, GameSaveManager.TutorialProcess);
        o += Run("click nextBtn", "wait 1");
        Assert.Null(s.Find("nextBtn"));
        Assert.Equal(GameSaveManager.TutorialState.MENU, GameSaveManager.TutorialProcess);
        Assert.Equal(1, Count(o, "[popup] open DailyBonus"));

        // With the tutorial state already at 1, the tips are not shown.
        Given("set TUTORIALPROCESS 1", "set BGC 0");
        Menu();
        Assert.Null(s.Find("nextBtn"));
    }

    [Fact]
    public void J06_Tutorial_OnFirstStart_BackHiddenOnFirstPage_NextThroughStartsRun()
    {
        Given("set TUTORIALPROCESS 1", "set BGC 0");
        // On the first start, the second btn_next (START) opens the Tutorial popup instead of
        // starting the run at once, and sets the state to INGAME.
        string o = Menu("click btn_next", "wait 1", "click btn_next");
        Assert.Equal(PopupType.Tutorial, s.TopPopup().GetPopupType());
        Assert.Equal(GameSaveManager.TutorialState.INGAME, GameSaveManager.TutorialProcess);
        Assert.Null(s.Find("backBtn"));
        Run("click nextBtn");
        Assert.NotNull(s.Find("backBtn"));
        Run("click backBtn");
        Assert.Equal("page 1/3", s.Label("caption"));
        Assert.Null(s.Find("backBtn"));
        o += Run("click nextBtn", "click nextBtn", "click nextBtn", "wait 1");
        Assert.Contains("[scene] Loading", o);
        Assert.Equal("StartLevel", s.Scene);
        // Starting the run spends one of the five hearts.
        Assert.Equal(4, GameSaveManager.CurrentStamina);
    }

    [Fact]
    public void J06_Tutorial_SkipStartsRun()
    {
        Given("set TUTORIALPROCESS 1", "set BGC 0");
        Menu("click btn_next", "wait 1", "click btn_next", "click skipBtn", "wait 1");
        Assert.Equal("StartLevel", s.Scene);
    }

    [Fact]
    public void J07_NextAndBack_SwitchPages_PressDuringSwapIgnored()
    {
        Given(Returning);
        // The second btn_next comes during the page swap and is ignored; had it been taken as
        // START, the scene would have left the Menu.
        string o = Menu("click btn_next", "click btn_next", "wait 1");
        Assert.True(Visible("up_DASH"));
        Assert.False(Visible("btn_hamster"));
        Assert.Equal("Menu", s.Scene);
        Assert.Empty(s.OpenPopups());
        Run("click btn_back", "wait 1");
        Assert.False(Visible("up_DASH"));
        Assert.True(Visible("btn_hamster"));
        Assert.True(Visible("btn_login"));
    }

    [Fact]
    public void J07_NextAsFirstTap_ReachesTheStartedMenu()
    {
        Given(Returning);
        // Tapping next before the one-second start-up wait must still reach the Upgrade page once
        // the menu is up.
        Play("Menu", "click btn_next", "wait 1");
        Assert.True(Visible("up_DASH"));
    }

    [Fact]
    public void J08_Escape_OnLeaderboard_AsksToQuit_YesQuits()
    {
        Given(Returning);
        // With no popup open on the first page, escape opens the quit prompt as an Advance popup.
        string o = Menu("key escape");
        Assert.Contains("\"Quit the game?\"", o);
        Assert.Equal(PopupType.Advance, s.TopPopup().GetPopupType());
        Run("click btn_ok");
        Assert.True(s.Ended);
        Assert.True(EngineHost.QuitRequested);
    }

    [Fact]
    public void J08_Escape_WithPopupOpen_ClosesOnlyIt_LoadingPopupStays()
    {
        Given(Returning);
        Menu("click btn_next", "wait 1", "key escape", "wait 1");
        Assert.True(Visible("btn_hamster"));
        // Back on the first page, the first escape opens the quit prompt and the second closes it,
        // leaving no popup and the game still running.
        Run("key escape", "key escape");
        Assert.Empty(s.OpenPopups());
        Assert.False(s.Ended);

        // A loading popup ignores escape and stays as the only open popup.
        GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
        Run("wait 0.2", "key escape");
        Assert.Single(s.OpenPopups());
        Assert.False(s.Ended);
    }
}
