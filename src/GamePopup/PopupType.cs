namespace GamePopup
{
	/// <summary>
	/// One value per popup class; PopupController picks the prefab whose GetPopupType returns it.
	/// </summary>
	public enum PopupType
	{
		Basic,
		Message,
		Confirm,
		Advance,
		Collection,
		Credits,
		DailyBonus,
		Hamster,
		Languages,
		Mission,
		Option,
		Purchase,
		Rank,
		Result,
		Shop,
		SideKick,
		Tutorial,
		UpgradeHamster,
		UpgradeSideKick
	}
}
