/*
 * Shows one character entry in a scrolling list: name, level, portrait, grade badge, and either a
 * price or a select label. The Selectable flag decides which of the two the cell shows. Lock,
 * UnLock and Select each re-apply that split before filling in price or selection visuals, so
 * callers set Selectable first. Level-up clicks arrive through btn_lvup and are passed on with the
 * cell's index to OnClickLevelUp.
 */
using UnityEngine;

public class CharacterTableCell : UIPopupTableCell
{
    #region variables

    /// <summary>
    /// Receives the cell index when the level-up button is released; if it is null, the click only
    /// plays its sound.
    /// </summary>
    public GameDelegate.IntDelegate OnClickLevelUp;

    public UILabel lb_name;
    public UISpriteNumber spn_level;
    public UILabel lb_time;
    public UILabel lb_desc;
    public UILabel lb_price;
    public UILabel lb_select;

    public UISprite sp_pic;
    public UISprite sp_grade;
    public UISprite sp_currency;
    public UISprite sp_selectEffect;
    public UISprite sp_selectBG;

    public UIButton btn_lvup;
    public string lvUpBtnSpName;
    public string lvUpBtnDisSpName;

    /// <summary>
    /// Backing field for Selectable; false means the cell shows a price instead of a select label.
    /// </summary>
    public bool selectable = false;

    public bool Selectable
    {
        get
        {
            return selectable;
        }

        // Switches between price mode and select mode in one step. It also enables the level-up
        // button's collider only in select mode, and swaps that button's sprite between
        // lvUpBtnSpName and lvUpBtnDisSpName.
        set
        {
            sp_currency.enabled = !value;
            btn_lvup.collider.enabled = value;
            if (value)
            {
                btn_lvup.normalSprite = lvUpBtnSpName;
                lb_select.text = Localization.Get("SELECT");
            }
            else
            {
                btn_lvup.normalSprite = lvUpBtnDisSpName;
            }
            lb_price.enabled = !value;
            lb_select.enabled = value;
            selectable = value;
        }
    }
    
    #endregion

    /// <summary>
    /// Pads the grade to two digits, so grade 3 gives "UI_Icon_Badge03" and grade 12 gives
    /// "UI_Icon_Badge12".
    /// </summary>
    public virtual string GetGradeSpriteName(int grade)
    {
        return "UI_Icon_Badge" + grade.ToString("00");
    }

    public override void SetupCell(int idx)
    {
        base.SetupCell(idx);
        // Fonts are set again on each setup so the labels follow the current localization's font.
        lb_name.bitmapFont = Localization.GetFont();
        lb_select.bitmapFont = Localization.GetFont();
    }

    /// <summary>
    /// Fills in the gem price only when the cell is not selectable. "N0" adds group separators, so
    /// 1500 shows as "1,500" under an English culture.
    /// </summary>
    public virtual void Lock(int gem)
    {
        sp_currency.enabled = !Selectable;
        lb_price.enabled = !Selectable;
        lb_select.enabled = Selectable;
        if (!Selectable)
        {
            sp_currency.spriteName = "UI_Gem";
            sp_currency.MakePixelPerfect();
            lb_price.text = gem.ToString("N0");
        }
    }

    /// <summary>
    /// Both branches reset the select background to the generic sprite. The price branch uses the
    /// coin icon for COIN and the coupon icon for any other currency.
    /// </summary>
    public virtual void UnLock(GameCurrency type, int val)
    {
        sp_currency.enabled = !Selectable;
        lb_price.enabled = !Selectable;
        lb_select.enabled = Selectable;
        if (Selectable)
        {
            lb_select.text = Localization.Get("SELECT");
            sp_selectBG.spriteName = "UI_btn_generic";
        }
        else
        {
            sp_selectBG.spriteName = "UI_btn_generic";
            if (type == GameCurrency.COIN)
            {
                sp_currency.spriteName = "UI_Coins";
                sp_currency.MakePixelPerfect();
            }
            else
            {
                sp_currency.spriteName = "UI_Coupon";
                sp_currency.MakePixelPerfect();
            }
            lb_price.text = val.ToString("N0");
        }
    }

    /// <summary>
    /// Returns false without touching the selection visuals when the cell is not selectable, which
    /// lets callers fall back to another action. When selectable, true shows the effect and greys
    /// the buttons with "SELECTED"; false restores the generic look.
    /// </summary>
    public virtual bool Select(bool state)
    {
        sp_currency.enabled = !Selectable;
        lb_price.enabled = !Selectable;
        lb_select.enabled = Selectable;
        if (Selectable)
        {
            sp_selectEffect.enabled = state;
            if (state)
            {
                lb_select.text = Localization.Get("SELECTED");
                btn_select.normalSprite = "UI_btn_generic_grey";
                sp_selectBG.spriteName = "UI_btn_generic_grey";
            }
            else
            {
                lb_select.text = Localization.Get("SELECT");
                btn_select.normalSprite = "UI_btn_generic";
                sp_selectBG.spriteName = "UI_btn_generic";
            }
            return true;
        }
        return false;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Adding here and removing in OnDisable keeps one handler registered for each enabled
        // period.
        EventDelegate.Add(btn_lvup.onClick, HandleOnClickLevelUp);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        EventDelegate.Remove(btn_lvup.onClick, HandleOnClickLevelUp);
    }

    protected virtual void HandleOnClickLevelUp()
    {
        AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
        if (OnClickLevelUp != null)
        {
            OnClickLevelUp(index);
        }
    }
}
