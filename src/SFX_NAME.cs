/// <summary>
/// Menu sound indexes into AudioManager.sfxList, which in the menu follows AudioManager.MenuSFXIdx.
/// </summary>
public static class SFX_NAME
{
	public const int Generic_Btn = (int)AudioManager.MenuSFXIdx.NEXT;
	public const int Close_Btn = (int)AudioManager.MenuSFXIdx.BACK;
	public const int Popup = (int)AudioManager.MenuSFXIdx.MAX;
	public const int Popup_Close = (int)AudioManager.MenuSFXIdx.MIN;
	public const int DailyBonus = (int)AudioManager.MenuSFXIdx.GOT_REWARD;
}
