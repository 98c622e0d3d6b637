// Builds each scene of the game in code, as its scene file would: the game's components, their serialized
// references (children named after the field), prefab templates, and the arrays/values the code depends on.
using System;
using System.Collections.Generic;
using UnityEngine;
using GamePopup;
using GoogleFu;

public static class Scenes
{
    /// <summary>
    /// Build accepts exactly these names. Any other name throws.
    /// </summary>
    public static readonly string[] Names = { "Logo", "Opening", "Title", "Menu", "Loading", "StartLevel" };

    /// <summary>Builds scene name into the (already cleared) scene list.</summary>
    public static void Build(string name)
    {
        List<GameObject> roots = new List<GameObject>();
        // An unknown name throws before anything is activated. The roots already created stay
        // inactive.
        switch (name)
        {
            case "Logo": Logo(roots); break;
            case "Opening": Opening(roots); break;
            case "Title": Title(roots); break;
            case "Menu": Menu(roots); break;
            case "Loading": Loading(roots); break;
            case "StartLevel": StartLevel(roots); break;
            default: throw new ArgumentException("no scene " + name);
        }
        // Everything was built inactive so that OnEnable sees wired fields, as after a scene file's load.
        foreach (GameObject go in roots) go.SetActive(true);
        // Handlers run once, after every root is active so that hierarchy lookups can find the
        // objects. The field is then cleared, so the next scene does not rerun them.
        if (afterLoad != null) afterLoad();
        afterLoad = null;
    }

    /// <summary>Wiring that looks objects up in the live hierarchy (the editor-time helpers), done before any Start.</summary>
    static Action afterLoad;

    /// <summary>
    /// Creates an inactive top-level object and records it so Build can activate it.
    /// </summary>
    static GameObject Root(List<GameObject> roots, string name)
    {
        GameObject go = Wire.Obj(name, null, false);
        roots.Add(go);
        return go;
    }

    /// <summary>
    /// Adds the component to a new root and fills its fields to the given depth, 3 by default.
    /// </summary>
    static T Root<T>(List<GameObject> roots, string name, int depth = 3) where T : Component
    {
        T c = Wire.Add<T>(Root(roots, name));
        Wire.Fill(c, depth);
        return c;
    }

    static void Camera(List<GameObject> roots)
    {
        // Every scene starts with a UICamera root.
        Root<UICamera>(roots, "UICamera");
    }

    // ---- Logo: the splash, plus the global objects that no code creates ----
    static void Logo(List<GameObject> roots)
    {
        Camera(roots);
        LogoSceneController logo = Root<LogoSceneController>(roots, "Logo");
        logo.logos = Wire.Many<UITexture>(logo, 2, i => "logo_" + i);
        // Both logos start fully transparent.
        foreach (UITexture t in logo.logos) t.alpha = 0f;
        // GameTimeManager shares FBManager's kept object: it starts once per launch and hears the app's quit.
        Wire.Add<GameTimeManager>(Root<FBManager>(roots, "FBManager").gameObject);
        Root<AdManager>(roots, "AdManager");
        Root<AutoLocalize>(roots, "AutoLocalize");
    }

    // ---- Opening: the storyboard and a full-screen tap target ----
    static void Opening(List<GameObject> roots)
    {
        Camera(roots);
        StoryboardController sb = Root<StoryboardController>(roots, "Storyboard");
        SkeletonAnimation anim = Wire.Get<SkeletonAnimation>(sb, "animation");
        // The opening animation plays once, under the name "opening", and stays disabled until
        // something enables it.
        anim.loop = false;
        anim.AnimationName = "opening";
        anim.enabled = false;
        UIButton tap = Wire.Add<UIButton>(Root(roots, "TapToSkip"));
        // A click anywhere on the TapToSkip root calls the storyboard's TapToSkip.
        EventDelegate.Add(tap.onClick, sb.TapToSkip);
    }

    static void Title(List<GameObject> roots)
    {
        Camera(roots);
        Root<TitleUIController>(roots, "Title");
    }

    static void Loading(List<GameObject> roots)
    {
        Camera(roots);
        LoadingController lc = Root<LoadingController>(roots, "Loading");
        // As many tips as the localization has TIPS_1, TIPS_2, ... keys.
        while (Localization.Get("TIPS_" + (lc.numOfTips + 1)) != "TIPS_" + (lc.numOfTips + 1)) lc.numOfTips++;
    }

    // ---- Menu ----
    static readonly Type[] Tables =
    {
        typeof(InGameSettingStats), typeof(UpgradesStats), typeof(ConsumablesStats), typeof(InGamePupsStats),
        typeof(PlayerRankStats), typeof(MissionStats), typeof(MissionRewardStats), typeof(PeopleStats),
        typeof(CollectionStats), typeof(HamsterStats), typeof(SkillStats), typeof(SideKickStats), typeof(PriceStats),
        typeof(IAPPackageStats), typeof(DailyBonusStats)
    };

    static void Menu(List<GameObject> roots)
    {
        Camera(roots);
        Audio(roots);

        GamePrepareManager gpm = Wire.Add<GamePrepareManager>(Root(roots, "GameManager"));
        gpm.gameDataHolder = Wire.ChildObj(gpm, "gameDataHolder");
        // Each table becomes a child of gameDataHolder, named after its type and carrying that
        // component.
        foreach (Type t in Tables) Wire.Add(Wire.Obj(t.Name, gpm.gameDataHolder.transform), t);
        // inGameSettingStats is left unfilled, like the other names passed after the depth.
        Wire.Fill(gpm, 1, "inGameSettingStats");
        string[] managers = { "characterManager", "powerupsManager", "missionManager", "playerDataManager",
                              "iapManager", "collectionManager", "dailyBonusManager", "tapjoyManager" };
        // Each manager is filled two levels deep except for its stats fields. Those are left to
        // FindGameData, so they point at the data holder's components and not at new children.
        foreach (string f in managers)
            Wire.Fill(Wire.Get<Component>(gpm, f), 2, "hamsterStats", "skillStats", "sidekickStats", "priceStats",
                "upgradesStats", "consumablesStats", "inGamePupsStats", "missionStats", "rewardStats", "playerRankStats",
                "peopleStats", "collectionStats", "iapPackageStats", "dailyBonusStats");
        // The stats fields are wired by the game's own editor helper, which looks them up under the data holder.
        afterLoad += gpm.FindGameData;

        // menuUIController and popupController were created by the Fill on gpm above.
        MenuUI(Wire.Get<MenuUIController>(gpm, "menuUIController"));
        Popups(Wire.Get<PopupController>(gpm, "popupController"));
    }

    static void Audio(List<GameObject> roots)
    {
        AudioManager am = Root<AudioManager>(roots, "AudioManager");
        // Each clip is a one-second mono clip (44100 samples at 44100 Hz) named after its enum
        // member, so index i lines up with enum value i.
        am.musicList = Clips(Enum.GetNames(typeof(AudioManager.GameBGM)));
        am.sfxList = Clips(Enum.GetNames(typeof(AudioManager.InGameSFXIdx)));
    }

    static AudioClip[] Clips(string[] names)
    {
        AudioClip[] a = new AudioClip[names.Length];
        for (int i = 0; i < a.Length; i++) a[i] = AudioClip.Create(names[i], 44100, 1, 44100, false);
        return a;
    }

    static void Board(UIBoard b)
    {
        // Boards start off screen; the menu slides them in.
        b.boardShowPos = Vector3.zero;
        // The board is placed at its hide position, 20 units down, and shows at the origin.
        b.boardHidePos = b.transform.localPosition = new Vector3(0f, -20f, 0f);
    }

    static void MenuUI(MenuUIController menu)
    {
        Wire.Fill(menu, 5);
        // The upgrade buttons follow the enum's values in ascending order.
        Wire.Set(menu, "upgradesBtnSeq", (UpgradesType[])Enum.GetValues(typeof(UpgradesType)));
        List<ConsumablesType> cons = new List<ConsumablesType>();
        foreach (ConsumablesType c in Enum.GetValues(typeof(ConsumablesType)))
            if ((int)c == cons.Count) cons.Add(c);
        Wire.Set(menu, "consumablesBtnSeq", cons.ToArray());
        // The menu starts in the Leaderboard state.
        Wire.Set(menu, "state", MenuUIController.MenuState.Leaderboard);

        TipsBoard tips = Wire.Get<TipsBoard>(menu, "tipsBoard");
        tips.tipsContainer = Pages(tips, 3, "tip_");
        // Three inactive tip pages are made, and the tips board starts hidden.
        tips.gameObject.SetActive(false);

        AccountBorad ac = Wire.Get<AccountBorad>(menu, "board_ac");
        Board(ac);
        // The stamina slot gets six heart sprites.
        ac.staminaSlot.heartSpriteList = Wire.Many<UISprite>(ac.staminaSlot, 6, i => "heart_" + i);

        MenuButtonBorad bb = Wire.Get<MenuButtonBorad>(menu, "board_btn");
        Board(bb);
        Wire.Set(bb, "buttonSPName", new[] { "BTN_SP_START", "UI_btn_mission", "UI_btn_freegem", "BTN_SP_NEXT", "BTN_SP_BACK" });
        Wire.Set(bb, "playBtnBGName", "UI_btn_play_bg");
        Wire.Set(bb, "nextBtnBGName", "UI_btn_next_bg");
        foreach (string f in new[] { "btn_next", "btn_mission", "btn_back" })
            Wire.Add<UIEventListener>(Wire.Get<UILableButton>(bb, f).gameObject);

        Board(Wire.Get<CharacterBoard>(menu, "board_char"));

        LeaderBoard lb = Wire.Get<LeaderBoard>(menu, "board_leader");
        Board(lb);
        lb.gate.gateUnits = Wire.Many<UISprite>(lb.gate, 3, i => "gate_" + i);
        // The gate units carry colliders that start disabled.
        foreach (UISprite s in lb.gate.gateUnits) Wire.Add<BoxCollider>(s.gameObject).enabled = false;
        // The info panel holds the upgrade details and the buy button; the login panel its button.
        Transform info = Wire.Get<UIPanel>(lb, "infoPanel").transform;
        foreach (string f in new[] { "lb_name", "sp_icon", "lb_desc", "sp_btnIcon", "lb_price", "go_qty", "btn_buy" })
        {
            // Each field holds either a GameObject or a Component, and its transform is moved
            // under the info panel.
            object v = Wire.Field(typeof(LeaderBoard), f).GetValue(lb);
            (v is GameObject ? ((GameObject)v).transform : ((Component)v).transform).parent = info;
        }
        Wire.Get<UILabel>(lb, "lb_qty").transform.parent = Wire.Get<GameObject>(lb, "go_qty").transform;
        Wire.Get<UIEventListener>(lb, "btn_login").transform.parent = Wire.Get<UIPanel>(lb, "loginPanel").transform;
        // Both panels are hidden after reparenting, so all of their children start hidden too.
        info.gameObject.SetActive(false);
        Wire.Get<UIPanel>(lb, "loginPanel").gameObject.SetActive(false);
        UIScorePanel sp = Wire.Get<UIScorePanel>(lb, "scorePanel");
        UIScoreCell cell = Wire.Prefab<UIScoreCell>("UIScoreCell");
        // Score rows alternate between white and grey by rank parity.
        Wire.Set(cell, "oddRankColor", Color.white);
        Wire.Set(cell, "evenRankColor", Color.grey);
        Wire.Set(sp, "cellPrefab", cell);
        Wire.Set(sp, "addFriendPrefab", Wire.Obj("AddFriendCell", Wire.Holder().transform));

        UpgradeBoard ub = Wire.Get<UpgradeBoard>(menu, "board_upgrade");
        Board(ub);
        // There is one button per UpgradesType plus one extra. With members 0 to 3, buttons 0 to 3
        // get their names and button 4 becomes up_locked.
        UpsButton[] ups = Wire.Many<UpsButton>(ub, Enum.GetNames(typeof(UpgradesType)).Length + 1, i => "up_" + Name(typeof(UpgradesType), i));
        foreach (UpsButton u in ups)
        {
            // The button itself is the trigger; the child that Fill made for the field goes.
            UnityEngine.Object.DestroyImmediate(u.eventTrigger.gameObject);
            u.eventTrigger = Wire.Add<UIEventTrigger>(u.gameObject);
            u.levelSpNames = new[] { "UI_lv_bar01", "UI_lv_bar02", "UI_lv_bar03", "UI_lv_bar04" };
            Wire.Set(u, "selectUpgsSpName", "UI_btn_select");
            Wire.Set(u, "unselectUpgsSpName", "UI_btn_unselect");
        }
        Wire.Set(ub, "btn_upgrades", ups);
        // The count uses the contiguous cons list, so the extra button at index cons.Count is
        // named cons_locked when that index is not defined.
        ConsButton[] cbs = Wire.Many<ConsButton>(ub, cons.Count + 1, i => "cons_" + Name(typeof(ConsumablesType), i));
        foreach (ConsButton c in cbs)
        {
            UnityEngine.Object.DestroyImmediate(c.eventTrigger.gameObject);
            c.eventTrigger = Wire.Add<UIEventTrigger>(c.gameObject);
            Wire.Set(c, "selectConsSpName", "UI_btn_select");
            Wire.Set(c, "unselectConsSpName", "UI_btn_unselect");
        }
        Wire.Set(ub, "btn_consumables", cbs);
    }

    static string Name(Type enumType, int i)
    {
        // For example, Name(typeof(UpgradesType), 99) gives "locked" when 99 is not a member.
        return Enum.IsDefined(enumType, i) ? Enum.GetName(enumType, i) : "locked";
    }

    /// <summary>Inactive tutorial pages, each with its caption.</summary>
    static GameObject[] Pages(Component parent, int n, string prefix)
    {
        GameObject[] a = new GameObject[n];
        for (int i = 0; i < n; i++)
        {
            a[i] = Wire.Obj(prefix + i, parent.transform, false);
            // With n = 3, page i = 1 is captioned "page 2/3". The pages themselves are created
            // inactive.
            Wire.Add<UILabel>(Wire.Obj("caption", a[i].transform)).text = "page " + (i + 1) + "/" + n;
        }
        return a;
    }

    static T Popup<T>(List<BasicPopup> list) where T : BasicPopup
    {
        // Each template is named after its type and filled four levels deep.
        T p = Wire.Prefab<T>(typeof(T).Name, 4);
        list.Add(p);
        return p;
    }

    static void Popups(PopupController pc)
    {
        Wire.Fill(pc, 1);
        List<BasicPopup> list = new List<BasicPopup>();
        Popup<BasicPopup>(list);
        Popup<MessagePopup>(list);
        Popup<ConfirmPopup>(list);
        Popup<PurchasePopup>(list);
        Popup<MissionPopup>(list);
        // RankPopup's share button gets a listener.
        Wire.Add<UIEventListener>(Popup<RankPopup>(list).btn_share.gameObject);
        Popup<UpgradeHamsterPopup>(list);
        Popup<UpgradeSideKickPopup>(list);

        AdvMessagePopup adv = Popup<AdvMessagePopup>(list);
        // The advert popup hides its No button and widens its icon container to 400.
        adv.btn_no.gameObject.SetActive(false);
        adv.iconContainer.width = 400;

        OptionPopup opt = Popup<OptionPopup>(list);
        // Eight option buttons are named opt_ followed by the SettingOption name, each with a
        // listener.
        opt.btn_Options = Listened(Wire.Many<UIButton>(opt, 8, i => "opt_" + (GameGlobal.SettingOption)i));
        opt.spNameOn = "UI_btn_on";
        opt.spNameOff = "UI_btn_off";

        LanguagesPopup lang = Popup<LanguagesPopup>(list);
        lang.btn_Languages = Listened(Wire.Many<UIButton>(lang, 3, i => "lang_" + i));
        lang.btn_LanguageFlags = new UILabel[3];
        // Each language's flag is a UILabel child named "flag" under that language's button.
        for (int i = 0; i < 3; i++) lang.btn_LanguageFlags[i] = Wire.Child<UILabel>(lang.btn_Languages[i], "flag");
        lang.spNameOn = "UI_btn_on";
        lang.spNameOff = "UI_btn_off";

        CreditsPopup cr = Popup<CreditsPopup>(list);
        cr.tweenPositionGO.SetActive(false);
        cr.tweenAlphaGO.SetActive(false);
        cr.tweenPosition = Wire.Add<TweenPosition>(cr.tweenPositionGO);
        cr.tweenAlpha = Wire.Add<TweenAlpha>(cr.tweenAlphaGO);
        // The tween objects start inactive and both tween components disabled.
        cr.tweenPosition.enabled = cr.tweenAlpha.enabled = false;

        DailyBonusPopup db = Popup<DailyBonusPopup>(list);
        // Seven cells, one per day.
        db.cellList = Wire.Many<DailyBonusCell>(db, 7, i => "day_" + i);

        CollectionPopup col = Popup<CollectionPopup>(list);
        col.subPanels = Wire.Many<UIPanel>(col, 2, i => "subPanel_" + i);
        col.cellPefabs = Wire.Prefab<CollectionTableCell>("CollectionCell");
        // The collection cell template holds five people icons.
        col.cellPefabs.pplIconList = Wire.Many<UISprite>(col.cellPefabs, 5, i => "ppl_" + i);

        HamsterPopup ham = Popup<HamsterPopup>(list);
        ham.subPanels = Wire.Many<UIPanel>(ham, 2, i => "subPanel_" + i);
        ham.cellPefabs = CharCell<HamsterTableCell>("HamsterCell");

        SideKickPopup sk = Popup<SideKickPopup>(list);
        sk.subPanels = Wire.Many<UIPanel>(sk, 2, i => "subPanel_" + i);
        sk.cellPefabs = CharCell<SideKickTableCell>("SideKickCell");

        ShopPopup shop = Popup<ShopPopup>(list);
        shop.subPanels = Wire.Many<UIPanel>(shop, 2, i => "subPanel_" + i);
        shop.cellPefabs = Wire.Prefab<PackageTableCell>("PackageCell");

        ResultPopup res = Popup<ResultPopup>(list);
        res.pplIcons = Wire.Many<UISprite>(res, 5, i => "ppl_" + i);
        res.disableSpName = "UI_btn_disable";
        res.enableSpName = "UI_btn_enable";

        TutorialPopup tut = Popup<TutorialPopup>(list);
        tut.tutorialSectionContainers = Pages(tut, 3, "page_");

        // The popups appear in popupPrefabs in the order they were added above.
        pc.popupPrefabs = list.ToArray();
    }

    static UIButton[] Listened(UIButton[] buttons)
    {
        // Adds a listener to each button and returns the same array so the call can be chained.
        foreach (UIButton b in buttons) Wire.Add<UIEventListener>(b.gameObject);
        return buttons;
    }

    static T CharCell<T>(string name) where T : CharacterTableCell
    {
        T c = Wire.Prefab<T>(name);
        // Every character cell shows five level pips.
        c.spn_level.spriteList = Wire.Many<UISprite>(c.spn_level, 5, i => "pip_" + i);
        c.lvUpBtnSpName = "UI_btn_lvup";
        c.lvUpBtnDisSpName = "UI_btn_lvup_dis";
        return c;
    }

    // ---- StartLevel ----
    static void StartLevel(List<GameObject> roots)
    {
        Camera(roots);
        Audio(roots);
        // The run scene adds the camera and audio, then the in-game Manager.
        InGame.Build(roots);
    }
}
