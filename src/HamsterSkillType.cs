/// <summary>
/// Hamster skill kinds; SkillStats _TYPE must spell one of these names.
/// </summary>
public enum HamsterSkillType
{
	NONE
}
