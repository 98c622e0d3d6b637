namespace GamePopup
{
	/// <summary>
	/// Keys of the popup data Hashtable. TYPE holds a PopupType; the others are optional and read
	/// only by the popups that use them.
	/// </summary>
	public enum POPUP_KEY
	{
		TYPE,
		MSG,
		TITLE,
		AUTO_CLOSE,
		SHOW_BANNER,
		HIDE_CLOSE,
		BTN_LABLE_1,
		BTN_LABLE_2,
		ICON_LIST,
		ICON_HEIGHT,
		SELECTED_INDEX,
		OPTION_STATES,
		SCORE,
		EXP,
		S_BONUS,
		COIN,
		GEM,
		PPL_UNLOCK,
		DAILYBONUSD_ATA,
		BONUS_GOT,
		BONUS_GIVE,
		HAMSTER_DATA,
		SIDEKICK_DATA
	}
}
