/// <summary>
/// Sidekick skill kinds; SideKickStats _SKILLTYPE must spell one of these names. POWERUP drops
/// the in-game power-up whose id is _SKILLVAL.
/// </summary>
public enum SKSkillType
{
	POWERUP
}
