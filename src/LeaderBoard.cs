/*
 * Runs a menu board that switches between an info panel, a score panel and a login panel behind a
 * gate that closes and reopens. It also shows upgrade or consumable details in the info panel.
 * Each menu button plays a sound on press and raises OnClickButton with its ButtonID on release,
 * and a localization change raises RELOAD the same way. When another panel is showing, detail text
 * is written inside the gate callback so it lands as the info panel appears.
 */
using UnityEngine;
using System.Collections.Generic;

public class LeaderBoard : UIBoard {
	/// <summary>
	/// Values are cast to int for OnClickButton; declaration order sets them, from DAILYBONUS at 0
	/// up to RELOAD at 6.
	/// </summary>
	public enum ButtonID
	{
		DAILYBONUS=0,
		COLLECTION,
		SETTING,
		NEWS,
		LOGIN,
		BUY,
		RELOAD
	}
	
	public UIGate gate;
	[SerializeField]
	private UIPanel infoPanel;
	[SerializeField]
	private UIScorePanel scorePanel;
	[SerializeField]
	private UIPanel loginPanel;
	
	[SerializeField]
	private UILabel lb_name;
	[SerializeField]
	private UISprite sp_icon;
	[SerializeField]
	private UILabel lb_desc;
	[SerializeField]
	private UISprite sp_btnIcon;
	[SerializeField]
	private UILabel lb_price;
	[SerializeField]
	private UILabel lb_score;
	[SerializeField]
	private GameObject go_qty;
	[SerializeField]
	private UILabel lb_qty;
	[SerializeField]
	private UIEventListener btn_buy;
	[SerializeField]
	private UIEventListener btn_login;
	[SerializeField]
	private UIEventListener btn_dailyBonus;
	[SerializeField]
	private UIEventListener btn_collection;
	[SerializeField]
	private UIEventListener btn_setting;
	[SerializeField]
	private UIEventListener btn_news;

	/// <summary>
	/// Set when scores are handed to the panel; nothing in this class clears it.
	/// </summary>
	public bool scoresReady;

	List<object> scoreList = new List<object>();
	
	public event GameDelegate.IntDelegate OnClickButton;

	/// <summary>
	/// Reads and writes the score label's text directly.
	/// </summary>
	public string LocalScore
	{
		get{ return lb_score.text;}
		set{ lb_score.text = value;}
	}
	
	void OnEnable()
	{
		btn_buy.onPress += HandleOnClickBuyBtn;
		btn_dailyBonus.onPress += HandleOnClickDailyBonus;
		btn_collection.onPress += HandleOnClickCollection;
		btn_setting.onPress += HandleOnClickSetting;
		btn_news.onPress += HandleOnClickNews;
		btn_login.onPress += HandleOnClickLoginBtn;
		scorePanel.onClickAddFriend += HandleonClickAddFriend;
	}
	
	void OnDisable()
	{
		btn_buy.onPress -= HandleOnClickBuyBtn;
		btn_dailyBonus.onPress -= HandleOnClickDailyBonus;
		btn_collection.onPress -= HandleOnClickCollection;
		btn_setting.onPress -= HandleOnClickSetting;
		btn_news.onPress -= HandleOnClickNews;
		btn_login.onPress -= HandleOnClickLoginBtn;
		scorePanel.onClickAddFriend -= HandleonClickAddFriend;
	}

	/// <summary>
	/// Buy plays the purchase sound on press instead of the generic button sound.
	/// </summary>
	void HandleOnClickBuyBtn (GameObject go, bool state)
	{
		if (state) 
		{
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.PURCHASE);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.BUY);		
			}
		}
	}
	
	void HandleOnClickLoginBtn (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.LOGIN);		
			}
		}
	}

	void HandleOnClickDailyBonus (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.DAILYBONUS);		
			}
		}
	}
	
	void HandleOnClickCollection (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.COLLECTION);		
			}
		}
	}
	
	void HandleOnClickSetting (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.SETTING);		
			}
		}
	}
	
	void HandleOnClickNews (GameObject go, bool state)
	{
		if (state)
		{
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
		} 
		else 
		{
			if (OnClickButton != null) 
			{
				OnClickButton ((int)ButtonID.NEWS);		
			}
		}
	}
	
	void HandleonClickAddFriend()
	{
		// Passes the saved invited list to the request and stores any IDs the callback returns; an
		// empty result saves nothing.
		FBManager.SendAppRequest (GameSaveManager.InvitedFriendList, delegate(string[] values) {
			if (values.Length > 0) 
			{
				GameSaveManager.AddInvitedFriends (values);
			}
		});
	}

	public void SetupScores(List<object> scoreData)
	{
		scoresReady = true;
		scorePanel.SetupScore (scoreData);
	}

	public void ShowScorePanel()
	{
		// The panel swap runs in the gate callback when it receives false, with 0.2-second close
		// and reopen times.
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool boolValue) {
			if(!boolValue)
			{
				infoPanel.cachedGameObject.SetActive(false);
				scorePanel.cachedGameObject.SetActive(true);
				loginPanel.cachedGameObject.SetActive(false);
			}
		});
	}

	public void ShowLoginPanel()
	{
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool boolValue) {
			if(!boolValue)
			{
				infoPanel.cachedGameObject.SetActive(false);
				scorePanel.cachedGameObject.SetActive(false);
				loginPanel.cachedGameObject.SetActive(true);
			}
		});
	}
	
	public void ShowInfoPanel(GameDelegate.VoidDelegate callback)
	{
		gate.CloseAndReopen (0.2f, 0.2f, delegate(bool boolValue) {
			if(!boolValue)
			{
				// The callback runs before the info panel is activated, so its text is in place
				// when the panel shows.
				if (callback != null)
	 			{
				 	callback();
			 	}
				infoPanel.cachedGameObject.SetActive(true);
				scorePanel.cachedGameObject.SetActive(false);
				loginPanel.cachedGameObject.SetActive(false);
			}
		});
	}

	/// <summary>
	/// Writes the raw fields with no localization, showing the literal "MAX" when the item can't be
	/// bought.
	/// </summary>
	public void PresetInfo (Upgrades content, bool canbuy = true)
	{
		lb_name.text = content.name;
		sp_icon.spriteName = content.icon;
		sp_icon.MakePixelPerfect ();
		lb_desc.text = content.desc;
		btn_buy.gameObject.SetActive (canbuy);
		if (canbuy) 
		{
			lb_price.text = content.upgradeCost.ToString();
		}
		else
		{
			lb_price.text = "MAX";
		}
	}

	public void ShowUpgradesContent (Upgrades content, bool canbuy = true)
	{
		// If the score or login panel is up, filling is deferred until ShowInfoPanel switches
		// panels; otherwise the info panel is filled at once.
		if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf) 
		{
			ShowInfoPanel(delegate() {
				if (canbuy) 
				{
					// The localized name is a format string whose slot gets the level, or the
					// localized MAX text once maxed.
					lb_name.text = string.Format(Localization.Get(content.name), content.level);
				}
				else
				{
					lb_name.text = string.Format(Localization.Get(content.name), Localization.Get("MAX"));
				}
				sp_icon.spriteName = content.icon;
				sp_icon.MakePixelPerfect ();
				lb_desc.text = Localization.Get(content.desc);
				btn_buy.gameObject.SetActive (canbuy);
				go_qty.SetActive (false);
				if (canbuy) 
				{
					lb_price.text = content.upgradeCost.ToString();
				}
				else
				{
					lb_price.text = Localization.Get("LEVEL_MAXED");
				}
			});
		}
		else
		{
			// The cast to object gives both branches of ?: one type, so either the level or the
			// MAX text fills the name's format slot.
			lb_name.text = string.Format(Localization.Get(content.name), canbuy ? (object)content.level : Localization.Get("MAX"));
			sp_icon.spriteName = content.icon;
			sp_icon.MakePixelPerfect ();
			lb_desc.text = Localization.Get(content.desc);
			btn_buy.gameObject.SetActive (canbuy);
			go_qty.SetActive (false);
			if (canbuy) 
			{
				lb_price.text = content.upgradeCost.ToString("N0");
			}
			else
			{
				lb_price.text = Localization.Get("LEVEL_MAXED");
			}
		}
	}
	
	/// <summary>
	/// Sent by NGUI's localization when the language changes; asks the listener to rebuild the
	/// texts through RELOAD.
	/// </summary>
	void OnLocalize()
	{
		if (OnClickButton != null) 
		{
			OnClickButton((int)ButtonID.RELOAD);
		}
	}
	
	public void ShowConsumablesContent(Consumables content, bool canbuy = true)
	{
		// Uses the same deferral as ShowUpgradesContent when another panel is showing.
		if (scorePanel.cachedGameObject.activeSelf || loginPanel.cachedGameObject.activeSelf) 
		{
			ShowInfoPanel(delegate() {
				lb_name.text = Localization.Get (content.name);
				sp_icon.spriteName = content.icon;
				sp_icon.MakePixelPerfect ();
				lb_desc.text = Localization.Get(content.desc);
				// Consumables hide the buy button and show the owned quantity through the
				// CURRENT_PU format text.
				lb_qty.text = string.Format (Localization.Get("CURRENT_PU"), content.qty);
				btn_buy.gameObject.SetActive (false);
				go_qty.SetActive (true);
			});
		}
		else
		{
			lb_name.text = Localization.Get (content.name);
			sp_icon.spriteName = content.icon;
			sp_icon.MakePixelPerfect ();
			lb_desc.text = Localization.Get(content.desc);
			lb_qty.text = string.Format (Localization.Get("CURRENT_PU"), content.qty);
			btn_buy.gameObject.SetActive (false);
			go_qty.SetActive (true);
		}
	}
}
