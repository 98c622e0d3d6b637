/*
 * Shows or hides a row of item icons, either from a bit mask or from one flag per icon.
 */
using UnityEngine;

public class ItemStateBoard : MonoBehaviour {
	[SerializeField]
	private UISprite[] itemIcons;
	
	public void SetItemState(int stateValue)
	{
		for (int i = 0; i < itemIcons.Length; ++i) 
		{
			// Bit i controls icon i; 5 (binary 101) shows icons 0 and 2.
			itemIcons[i].gameObject.SetActive(((stateValue >> i) & 1) == 1); 
		}
	}
	
	public void SetItemState(params bool[] states)
	{
		// A count mismatch leaves every icon as it was.
		if (states.Length != itemIcons.Length) 
		{
			return;
		}
		for (int i = 0; i < itemIcons.Length; ++i) 
		{
			itemIcons[i].gameObject.SetActive(states[i]); 
		}
		
	}
}
