/// <summary>
/// Permanent upgrades. Names build the UpgradesStats row ids (DASH_01 ...) and save tags.
/// </summary>
public enum UpgradesType
{
	DASH,
	KATA,
	LIFE,
	MAGNET,
	SEED
}
