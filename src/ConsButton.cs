/*
 * Configures one consumable slot button: its icon, cost label, selected look and a locked state
 * that shows a coming-soon sprite.
 */
using UnityEngine;

public class ConsButton : MonoBehaviour {
	public UIEventTrigger eventTrigger;
	public UISprite toggleSp;
	public UISprite icon;
	public UISprite iconBG;
	public UILabel lb_qty;
	public GameObject contentGroup;
	public UISprite sp_comingSoon;
	
	[SerializeField]
	private string selectConsSpName;
	[SerializeField]
	private string unselectConsSpName;
	
	public void SetButton(string iconName, int costNum, bool useState)
	{
		icon.spriteName = iconName;
		icon.MakePixelPerfect ();
		// Icons wider than 80 are scaled to width 80, keeping aspect; 160x100 becomes 80x50,
		// because height is computed from the old width first.
		if (icon.width > 80) 
		{
			icon.height = 80 * icon.height/icon.width;
			icon.width = 80;
		}
		lb_qty.text = costNum.ToString("N0");
		UseCons (useState);
	}
	
	public void UseCons(bool useState)
	{
		toggleSp.enabled = useState;
		iconBG.spriteName = useState ? selectConsSpName : unselectConsSpName;
	}
	
	public void Lock(bool lockBtn)
	{
		contentGroup.SetActive (!lockBtn);
		sp_comingSoon.enabled = lockBtn;
		// Disabling the collider stops the button receiving touches while locked.
		this.collider.enabled = !lockBtn;
	}
}
