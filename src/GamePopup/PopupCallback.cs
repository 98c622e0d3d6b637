namespace GamePopup
{
	/// <summary>
	/// Raised by a popup for each lifecycle step; returnVal is 0 except with EventTrigged.
	/// </summary>
	public delegate void PopupCallback(int id, PopupState state, int returnVal);
}
