/*
 * Fills a detail panel with the name, icon, description and price of an upgrade or a consumable,
 * and forwards buy-button clicks to any OnClickBuy subscribers. The buy handler is hooked only
 * while the board is enabled.
 */
using UnityEngine;

public class ContentBoard : UIBoard {
	[SerializeField]
	private UILabel lb_name;
	[SerializeField]
	private UISprite sp_icon;
	[SerializeField]
	private UILabel lb_desc;
	[SerializeField]
	private UIButton btn_buy;
	[SerializeField]
	private UISprite sp_btnIcon;
	[SerializeField]
	private UILabel lb_price;
	
	public UIButton btn_close;
	
	public event GameDelegate.VoidDelegate OnClickBuy;
	
	void OnEnable()
	{
		EventDelegate.Add (btn_buy.onClick, HandleOnClickBuyBtn);
	}
	
	void OnDisable()
	{
		EventDelegate.Remove (btn_buy.onClick, HandleOnClickBuyBtn);
	}
	
	void HandleOnClickBuyBtn ()
	{
		// With no subscriber, a click does nothing.
		if (OnClickBuy != null) 
		{
			OnClickBuy();		
		}
	}
	
	public void ShowUpgradesContent(Upgrades content)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		lb_desc.text = content.desc;
		// Upgrades show upgradeCost, consumables show cost, both as plain unformatted numbers.
		lb_price.text = content.upgradeCost.ToString();
	}
	
	public void ShowConsumablesContent(Consumables content)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		lb_desc.text = content.desc;
		lb_price.text = content.cost.ToString();
	}
}
