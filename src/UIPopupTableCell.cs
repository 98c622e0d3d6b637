/*
 * Base for table cells. It stores the cell's index and, while enabled, turns a click on btn_select
 * into a click sound plus OnClickSelect(index).
 */
using UnityEngine;

public class UIPopupTableCell : MonoBehaviour {

	public GameDelegate.IntDelegate 	OnClickSelect;
	public Transform 	cachedTransform;

	public int 			index;
	public UIButton 	btn_select;

	public virtual void SetupCell(int idx)
	{
		index = idx;
	}

	protected virtual void OnEnable ()
	{
		EventDelegate.Add (btn_select.onClick, HandleOnClickSelect);
	}

	protected virtual void OnDisable ()
	{
		EventDelegate.Remove (btn_select.onClick, HandleOnClickSelect);
	}

	protected virtual void HandleOnClickSelect ()
	{
		AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
		// Without an assigned OnClickSelect, the click only plays the sound.
		if (OnClickSelect != null)
			OnClickSelect (index);
	}
}
