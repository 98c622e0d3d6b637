/// <summary>
/// Order fixed by the rate order coins, gems, coupons in MissionManager.
/// </summary>
public enum MissionRewardType
{
	Coins = 0,
	Gems = 1,
	Coupons = 2
}
