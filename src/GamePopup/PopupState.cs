namespace GamePopup
{
	/// <summary>
	/// Lifecycle steps in the order BasicPopup reports them; EventTrigged carries a popup's own
	/// button or result in returnVal.
	/// </summary>
	public enum PopupState
	{
		InQueue,
		Popping,
		OnTop,
		Covered,
		EventTrigged,
		Closing,
		Disappear
	}
}
