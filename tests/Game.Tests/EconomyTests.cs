// Economy and characters (jobs J9-J18): upgrades, consumables, hamsters, sidekicks, unlocks, shop, currency checks, free gems.
using System;
using System.IO;
using Xunit;
using GamePopup;

/// <summary>Base for tests that also read what the game and its plug-ins log to the console.</summary>
public abstract class LoggedGameTest : GameTest
{
    /// <summary>A player who has seen the menu tips (they cover the menu) and has claimed today's bonus.</summary>
    protected LoggedGameTest()
    {
        // xUnit makes a new instance for each test, so these two writes run before every test and
        // keep the tips and the daily bonus from covering the menu.
        GameSaveManager.TutorialProcess = GameSaveManager.TutorialState.MENU;
        GameSaveManager.BonusGotCount = 0;
    }

    protected string Logged(Func<string> act)
    {
        // Console output is redirected into a buffer for the action and restored in finally, even
        // when an assert inside throws; the action's own return value is dropped.
        TextWriter old = Console.Out;
        StringWriter w = new StringWriter();
        Console.SetOut(w);
        try { act(); }
        finally { Console.SetOut(old); }
        return w.ToString();
    }

    /// <summary>Starts at the Menu, lets the boards slide in, then runs the commands.</summary>
    protected string Menu(params string[] commands)
    {
        // The two-second wait lets the boards slide in before the commands run; the result is the
        // console output, not the strings that Play and Run return.
        return Logged(() => Play("Menu", "wait 2") + Run(commands));
    }

    /// <summary>
    /// Session.Get returns the saved value as text; in these tests, tags that were never written
    /// read as "(none)".
    /// </summary>
    protected static string Tag(string tag) { return Session.Get(tag); }

    protected string TopType()
    {
        BasicPopup p = s.TopPopup();
        // "none" stands for no open popup; otherwise the result is the popup type's enum name,
        // such as "Result" or "Mission".
        return p == null ? "none" : p.GetPopupType().ToString();
    }
}

public class EconomyTests : LoggedGameTest
{
    [Fact]
    public void J09_BuyUpgrade_RaisesLevelAndTakesCoins()
    {
        // The DASH upgrade goes from level 1 to 2 for 500 coins (3000 to 2500), and the next level
        // is priced at 1,000.
        Menu("click btn_next", "wait 1", "click up_DASH", "click btn_buy");
        Assert.Equal("2", Tag("UPGRADES_LEVEL_DASH"));
        Assert.Equal("2500", Tag("CURRENT_COIN"));
        Assert.Equal("1,000", s.Label("lb_price"));
    }

    [Fact]
    public void J09_BuyUpgrade_ShortOfCoinsPopsNoCoinsAndSavesNothing()
    {
        // 400 coins are short of the KATA price, so a Confirm popup says so and neither the level
        // nor the coins change.
        GameSaveManager.CurrentCoins = 400;
        string log = Menu("click btn_next", "wait 1", "click up_KATA", "click btn_buy");
        Assert.Contains("[popup] open Confirm", log);
        Assert.Contains("Not enough coins", log);
        Assert.Equal("1", Tag("UPGRADES_LEVEL_KATA"));
        Assert.Equal("400", Tag("CURRENT_COIN"));
    }

    [Fact]
    public void J09_BuyUpgrade_AtMaxLevelHidesBuyAndKeepsCoins()
    {
        // Level 3 is the top level for MAGNET: the buy button is gone, and clicking it anyway
        // changes nothing.
        GameSaveManager.SaveUpgradesLevel(UpgradesType.MAGNET, 3);
        Menu("click btn_next", "wait 1", "click up_MAGNET");
        Assert.Null(s.Find("btn_buy"));
        Run("click btn_buy");
        Assert.Equal("3", Tag("UPGRADES_LEVEL_MAGNET"));
        Assert.Equal("3000", Tag("CURRENT_COIN"));
    }

    [Fact]
    public void J10_Consumable_SelectBuysOneAndDeselectRefunds()
    {
        // Selecting a consumable with no stock buys one for 300 coins; deselecting it returns the
        // item and refunds the 300.
        Menu("click btn_next", "wait 1", "click cons_ADDLIFE");
        Assert.Equal("1", Tag("CONSUMABLES_QTY_ADDLIFE"));
        Assert.Equal("2700", Tag("CURRENT_COIN"));
        Assert.True(GameSaveManager.GetConsumablesState(ConsumablesType.ADDLIFE));
        Run("click cons_ADDLIFE");
        Assert.Equal("0", Tag("CONSUMABLES_QTY_ADDLIFE"));
        Assert.Equal("3000", Tag("CURRENT_COIN"));
        Assert.False(GameSaveManager.GetConsumablesState(ConsumablesType.ADDLIFE));
    }

    [Fact]
    public void J10_Consumable_StaysShownAfterBackAndNext()
    {
        // After leaving the Upgrade page and coming back, the selected consumable is still shown,
        // by name and without a buy button.
        Menu("click btn_next", "wait 1", "click cons_ADDLIFE", "click btn_back", "wait 1", "click btn_next", "wait 1");
        Assert.Equal("Extra Life", s.Label("lb_name"));
        Assert.Null(s.Find("btn_buy"));
    }

    [Fact]
    public void J10_Consumable_StockIsUsedFreeAndShortCoinsKeepItOff()
    {
        // With two in stock, selecting PUPSEX uses stock instead of coins, so the quantity stays 2
        // and no popup opens.
        GameSaveManager.SaveConsumablesQty(ConsumablesType.PUPSEX, 2);
        GameSaveManager.CurrentCoins = 100;
        string log = Menu("click btn_next", "wait 1", "click cons_PUPSEX");
        Assert.True(GameSaveManager.GetConsumablesState(ConsumablesType.PUPSEX));
        Assert.Equal("2", Tag("CONSUMABLES_QTY_PUPSEX"));
        Assert.DoesNotContain("[popup] open", log);
        // RESURRECT has no stock and 100 coins do not cover it, so it stays deselected and the
        // coins are kept.
        log = Logged(() => Run("click cons_RESURRECT"));
        Assert.Contains("Not enough coins", log);
        Assert.False(GameSaveManager.GetConsumablesState(ConsumablesType.RESURRECT));
        Assert.Equal("100", Tag("CURRENT_COIN"));
    }

    [Fact]
    public void J10_Consumable_SelectedWithoutStockIsAutoBoughtOrDroppedOnUpgradePage()
    {
        // Both are saved as selected with no stock; opening the Upgrade page buys EXTRAEXP for 300
        // of the 400 coins, and the 100 left are too few for RESURRECT, which is deselected.
        GameSaveManager.SetConsumablesState(ConsumablesType.EXTRAEXP, true);
        GameSaveManager.SetConsumablesState(ConsumablesType.RESURRECT, true);
        GameSaveManager.CurrentCoins = 400;
        Menu("click btn_next", "wait 1");
        Assert.Equal("1", Tag("CONSUMABLES_QTY_EXTRAEXP"));
        Assert.Equal("100", Tag("CURRENT_COIN"));
        Assert.False(GameSaveManager.GetConsumablesState(ConsumablesType.RESURRECT));
        Assert.Equal("0", Tag("CONSUMABLES_QTY_RESURRECT"));
    }

    [Fact]
    public void J11_ChooseHamster_SelectsOwnedOneOnly()
    {
        // Hamster index 1 (hs02) is owned at level 1 and can be selected; index 2 is not owned, so
        // the selection stays 1 and the UpgradeHamster popup opens instead.
        GameSaveManager.SaveHamsterLevel("hs02", 1);
        Menu("click btn_hamster", "wait 1", "click btn_select 1");
        Assert.Equal("1", Tag("HAMSTER_SELECT_INDEX"));
        Run("click btn_select 2");
        Assert.Equal("1", Tag("HAMSTER_SELECT_INDEX"));
        Assert.Equal("UpgradeHamster", TopType());
    }

    [Fact]
    public void J12_BuyHamster_PaysPriceAndSelects()
    {
        // Selecting an unowned hamster opens its upgrade popup; buying it costs 1000 coins, sets
        // level 1, selects it and returns to the Hamster list.
        Menu("click btn_hamster", "wait 1", "click btn_select 1", "wait 1");
        Assert.Equal("UpgradeHamster", TopType());
        Run("click btn_purchase", "wait 1");
        Assert.Equal("1", Tag("HAMSTER_LEVEL_hs02"));
        Assert.Equal("2000", Tag("CURRENT_COIN"));
        Assert.Equal("1", Tag("HAMSTER_SELECT_INDEX"));
        Assert.Equal("Hamster", TopType());
    }

    [Fact]
    public void J12_UpgradeHamster_PaysRowCostUntilMaxLevel()
    {
        // Going from level 2 to 3 costs 1600 coins (3000 to 1400); at level 3 the level-up popup
        // has no purchase button, which the test takes as the top level.
        GameSaveManager.SaveHamsterLevel("hs02", 2);
        Menu("click btn_hamster", "wait 1", "click btn_select 1", "click btn_lvup 1", "wait 1", "click btn_purchase", "wait 1");
        Assert.Equal("3", Tag("HAMSTER_LEVEL_hs02"));
        Assert.Equal("1400", Tag("CURRENT_COIN"));
        Assert.Equal("Selected", s.Label("lb_select", 1));
        Run("click btn_lvup 1", "wait 1");
        Assert.Null(s.Find("btn_purchase"));
    }

    [Fact]
    public void J12_UnlockHamster_ShortOfGemsKeepsPopupAndLevel()
    {
        // The third hamster needs gems that a fresh save lacks; after the message closes, the
        // UpgradeHamster popup is still on top and no level is saved.
        string log = Menu("click btn_hamster", "wait 1", "click btn_select 2", "wait 1", "click btn_purchase");
        Assert.Contains("Not enough gems", log);
        Assert.Equal("(none)", Tag("HAMSTER_LEVEL_hs03"));
        Run("click btn_close", "wait 1");
        Assert.Equal("UpgradeHamster", TopType());
    }

    [Fact]
    public void J13_J14_Sidekick_BuyThenChoose()
    {
        // The second sidekick costs 800 coins (3000 to 2200) and is selected on purchase;
        // selecting index 0 then moves back to the first.
        Menu("click btn_sidekick", "wait 1", "click btn_select 1", "wait 1");
        Assert.Equal("UpgradeSideKick", TopType());
        Run("click btn_purchase", "wait 1");
        Assert.Equal("1", Tag("SIDEKICK_LEVEL_sk02"));
        Assert.Equal("2200", Tag("CURRENT_COIN"));
        Assert.Equal("1", Tag("SIDEKICK_SELECT_INDEX"));
        Run("click btn_select 0");
        Assert.Equal("0", Tag("SIDEKICK_SELECT_INDEX"));
    }

    [Fact]
    public void J15_RankUnlock_SetsAutoOwnedRankBuyableAndLeavesSaved()
    {
        // At rank 2 the first hamster and sidekick are owned at level 1, hs02 and sk03 are open to
        // buy at level 0, hs03 stays locked with no tag, and sk02's saved level 2 is left alone.
        GameSaveManager.CurrentRank = 2;
        GameSaveManager.SaveSideKickLevel("sk02", 2);
        Menu();
        Assert.Equal("1", Tag("HAMSTER_LEVEL_hs01"));
        Assert.Equal("0", Tag("HAMSTER_LEVEL_hs02"));
        Assert.Equal("(none)", Tag("HAMSTER_LEVEL_hs03"));
        Assert.Equal("1", Tag("SIDEKICK_LEVEL_sk01"));
        Assert.Equal("2", Tag("SIDEKICK_LEVEL_sk02"));
        Assert.Equal("0", Tag("SIDEKICK_LEVEL_sk03"));
    }

    [Fact]
    public void J16_ShopPurchase_UnpaidGrantsNothing()
    {
        // Without payment, the store call is logged but no gems arrive and the Shop stays open.
        string log = Menu("click btn_addgem", "wait 1", "click btn_select 2", "wait 1");
        Assert.Contains("[Store] BuyItem", log);
        Assert.Equal("0", Tag("CURRENT_GEM"));
        Assert.Equal("Shop", TopType());
    }

    [Fact]
    public void J16_ShopPurchase_PaidGrantsGemsAndHidesBoughtDeal()
    {
        // This static switch makes store purchases succeed.
        Soomla.StoreInventory.SetPaidForTests(true);
        string log = Menu("click btn_addgem", "wait 1", "click btn_select 2", "wait 1");
        // Deal 2 gives 5 gems and opens an Advance popup; deal 0 then adds 400 more, for 405.
        Assert.Equal("5", Tag("CURRENT_GEM"));
        Assert.Equal("Advance", TopType());
        Run("click btn_ok", "wait 1", "click btn_select 0", "wait 1");
        Assert.Equal("405", Tag("CURRENT_GEM"));
        Run("click btn_ok", "wait 1");
        // After the 400-gem deal is bought, the first row no longer shows it.
        Assert.NotEqual("400", s.Label("lb_qty", 0));
    }

    [Fact]
    public void J17_NotEnoughCoins_OkOpensShopButCouponOnlyCloses()
    {
        // With no coins, the DASH buy opens the not-enough-coins Confirm popup, and its OK leads
        // to the Shop.
        GameSaveManager.CurrentCoins = 0;
        GameSaveManager.CurrentRank = 2;
        Menu("click btn_next", "wait 1", "click up_DASH", "click btn_buy", "click btn_ok", "wait 1");
        Assert.Equal("Shop", TopType());
        Run("click btn_close", "wait 1", "click btn_back", "wait 1");
        // At rank 2 the third sidekick can be tried; its purchase shows a coupon message whose OK
        // only closes it, leaving the sidekick popup and level 0.
        string log = Logged(() => Run("click btn_sidekick", "wait 1", "click btn_select 2", "wait 1", "click btn_purchase", "wait 1"));
        Assert.Contains("coupon", log.ToLowerInvariant());
        Run("click btn_ok", "wait 1");
        Assert.Equal("UpgradeSideKick", TopType());
        Assert.Equal("0", Tag("SIDEKICK_LEVEL_sk03"));
    }

    [Fact]
    public void J18_FreeGems_OfferWallDeliversNothing()
    {
        // On the first Menu page, btn_back opens the offer wall, which grants no gems.
        string log = Menu("click btn_back", "wait 1");
        Assert.Contains("[Offers] ShowOffers", log);
        Assert.Equal("0", Tag("CURRENT_GEM"));
    }
}
