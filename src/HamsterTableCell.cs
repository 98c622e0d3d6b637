/*
 * Fills a character cell from a hamster stats row: localized name and description, level as sprite
 * digits, lifetime as plain text, skin as the portrait, and a grade badge from GetGradeSpriteName.
 */
using UnityEngine;

public class HamsterTableCell : CharacterTableCell {

    public void SetupCell(int idx, GoogleFu.HamsterStatsRow data)
    {
        base.SetupCell(idx);
        lb_name.text = Localization.Get(data._NAME);
        spn_level.SetNumber(data._LEVEL);
        lb_time.text = data._TIMELIFE.ToString();
        lb_desc.text = Localization.Get(data._DESCRIPTION);
        sp_pic.spriteName = data._SKIN;
        sp_grade.spriteName = GetGradeSpriteName(data._GRADE);
    }
}
