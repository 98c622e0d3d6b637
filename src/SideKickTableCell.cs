/*
 * Fills a sidekick cell with its localized name and description, level, skill cooldown, skin
 * sprite and grade sprite, on top of the base index setup.
 */
using UnityEngine;

public class SideKickTableCell : CharacterTableCell 
{
	public SideKickTableCell()
	{
		
	}

	public void SetupCell(int idx, GoogleFu.SideKickStatsRow data)
	{
		base.SetupCell (idx);
		lb_name.text = Localization.Get(data._NAME);
		spn_level.SetNumber (data._LEVEL);
		lb_time.text = data._SKILLCD.ToString ();
		lb_desc.text = Localization.Get(data._DESCRIPTION);
		sp_pic.spriteName = data._SKIN;
		sp_grade.spriteName = GetGradeSpriteName (data._GRADE);
	}
}
