/// <summary>
/// The three currencies. Names are the DailyBonus sheet's _SUBTYPE spellings; COIN must be 0
/// because PriceStats _COSTTYPE 0 means coins and any other cost type is drawn as a coupon.
/// </summary>
public enum GameCurrency
{
	COIN = 0,
	COUPON = 1,
	GEM = 2
}
