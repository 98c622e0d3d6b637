/*
 * Shows one day of the daily bonus: its icon, a day label, a quantity, and a flag that TickBonus
 * turns on once the day is granted.
 */
using UnityEngine;

public class DailyBonusCell : UIPopupTableCell {
    public UISprite sp_icon;
    public UISprite sp_flag;
    public UILabel lb_day;
    public UILabel lb_qty;
    
    /// <summary>
    /// These empty overrides replace the base enable and disable handling, so none of it runs for
    /// these cells.
    /// </summary>
    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
    }

    public void SetupCell(int idx, GoogleFu.DailyBonusStatsRow data)
    {
        sp_icon.spriteName = data._ICON;
        sp_icon.MakePixelPerfect();
        // Wide icons are shrunk to width 100 with their aspect kept, so 200x150 becomes 100x75;
        // Hamster and SideKick icons keep their native size. Height is computed first because it
        // needs the old width.
        if (sp_icon.width > 100 && data._TYPE != "Hamster" && data._TYPE != "SideKick")
        {
            sp_icon.height = 100 * sp_icon.height / sp_icon.width;
            sp_icon.width = 100;
        }
        if(lb_day != null)
        {
            lb_day.bitmapFont = Localization.GetFont();
            // Day keys use a 1-based day number, so idx 0 reads "DAY1".
            lb_day.text = Localization.Get("DAY" + (idx + 1));
        }
        if (lb_qty != null)
        {
            lb_qty.text = data._QTY.ToString("N0");
        }
        sp_flag.enabled = false;
    }

    public void TickBonus()
    {
        sp_flag.enabled = true;
    }
}
