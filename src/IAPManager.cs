/*
 * Connects the Soomla store to the game's package table and currencies. Start initializes the
 * store and subscribes handlers to its purchase events; Purchase shows a loading popup and starts
 * a purchase, and the item-purchased handler credits the package through ReceivePackage. Package
 * rows are looked up in iapPackageStats by ids built from a kind prefix and a number, and the list
 * builder walks those numbers from 1. When showDebugLabel is set, every event handler prepends a
 * line to debugLabel.
 */
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.StoreAssets;
using System.Collections.Generic;
using GoogleFu;

public class IAPManager : MonoBehaviour 
{
    public enum PackageType { GEM, COIN, DISCOUNT }

    public IAPPackageStats iapPackageStats;
    public FurballAssets storeAssets;
    public bool showDebugLabel = true;
	public UILabel debugLabel;
    string debugStr = "<nothing>";

    /// <summary>
    /// Id of the loading popup opened by Purchase; -1 when none is tracked.
    /// </summary>
    private int popupID = -1;

	/// <summary>
	/// Set only by the callback overload of Purchase and called with true by ReceivePackage; it is
	/// not cleared afterwards, so it also runs for later purchases.
	/// </summary>
	private GameDelegate.BoolDelegate onReceivePackage;

    string GetGemPackageStatID(int id)
    {
        return "gem_product" + id;
    }

    public bool IsGemPackageDefined(int id)
    {
        string targetID = GetGemPackageStatID(id);
        // A package exists only if its id string is a member name of the rowIds enum, e.g.
        // gem_product3.
        return System.Enum.IsDefined(typeof(IAPPackageStats.rowIds), targetID);
    }

    public IAPPackageStatsRow GetGemPackageStatRow(int id)
    {
        if (IsGemPackageDefined(id))
            return iapPackageStats.GetRow(GetGemPackageStatID(id));
        else
            return null;
    }

    public string GetCoinPackageStatID(int id)
    {
        return "coin_product" + id;
    }

    public bool IsCoinPackageDefined(int id)
    {
        string targetID = GetCoinPackageStatID(id);
        return System.Enum.IsDefined(typeof(IAPPackageStats.rowIds), targetID);
    }

    public IAPPackageStatsRow GetCoinPackageStatRow(int id)
    {
        if (IsCoinPackageDefined(id))
            return iapPackageStats.GetRow(GetCoinPackageStatID(id));
        else
            return null;
    }

    public string GetDiscountPackageStatID(int id)
    {
        return "discount_product" + id;
    }

    public bool IsDiscountPackageDefined(int id)
    {
        string targetID = GetDiscountPackageStatID(id);
        return System.Enum.IsDefined(typeof(IAPPackageStats.rowIds), targetID);
    }

    public IAPPackageStatsRow GetDiscountPackageStatRow(int id)
    {
        if (IsDiscountPackageDefined(id))
            return iapPackageStats.GetRow(GetDiscountPackageStatID(id));
        else
            return null;
    }

    /// <summary>
    /// Rows are gathered per requested kind in argument order, numbering from 1 and stopping at the
    /// first undefined number, so gem_product1, gem_product2 and gem_product4 list only the first
    /// two; a null row makes the whole call return null.
    /// </summary>
    public IAPPackageStatsRow[] GetIAPPackageStatsRowList(params PackageType[] args)
    {
        List<IAPPackageStatsRow> iapStatsRowList = new List<IAPPackageStatsRow>();

        foreach (PackageType type in args)
        {
            if (type == PackageType.COIN)
            {
                for (int p_id = 1; IsCoinPackageDefined(p_id); p_id++)
                {
                    IAPPackageStatsRow iapStatsRow = GetCoinPackageStatRow(p_id);
                    if (iapStatsRow != null)
                        iapStatsRowList.Add(iapStatsRow);
                    else
                        return null;
                }
            }
            else if (type == PackageType.GEM)
            {
                for (int p_id = 1; IsGemPackageDefined(p_id); p_id++)
                {
                    IAPPackageStatsRow iapStatsRow = GetGemPackageStatRow(p_id);
                    if (iapStatsRow != null)
                        iapStatsRowList.Add(iapStatsRow);
                    else
                        return null;
                }
            }
            else if (type == PackageType.DISCOUNT)
            {
                for (int p_id = 1; IsDiscountPackageDefined(p_id); p_id++)
                {
                    IAPPackageStatsRow iapStatsRow = GetDiscountPackageStatRow(p_id);
                    if (iapStatsRow != null)
                    {
                        // A discount row is kept only when NeedDiscountProduct returns false for
                        // its id.
                        if (!GameSaveManager.NeedDiscountProduct(GetDiscountPackageStatID(p_id)))
                            iapStatsRowList.Add(iapStatsRow);
                    }
                    else
                        return null;
                }
            }
        }

        return iapStatsRowList.ToArray();
    }

    void Start()
    {
        // The store is initialized with a new asset set before the handlers are subscribed;
        // Purchase reads storeAssets, so it needs Start to have run.
        HighwayController.Initialize();

        storeAssets = new FurballAssets();

        StoreController.Initialize(storeAssets);

        StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
        StoreEvents.OnMarketPurchase += OnMarketPurchase;
        StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
        StoreEvents.OnItemPurchased += OnItemPurchased;
        StoreEvents.OnStoreControllerInitialized += OnStoreControllerInitialized;
        StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
    }

    public void Purchase(int idx)
    {
        // The popup id is kept so OnMarketPurchaseStarted can close it; idx indexes the goods list
        // of storeAssets.
        popupID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
        StoreInventory.BuyItem(storeAssets.GetGoods()[idx].ItemId);
        FlurryManager.LogIAPButtonPressed(storeAssets.GetGoods()[idx].ItemId);
    }

    public void Purchase(string id)
    {
        popupID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
        StoreInventory.BuyItem(id);
        FlurryManager.LogIAPButtonPressed(id);
    }

    public void Purchase(string id, GameDelegate.BoolDelegate callback)
    {
		onReceivePackage = callback;

        popupID = GamePrepareManager.Instance.PopupController.PopLoading("Loading...");
        StoreInventory.BuyItem(id);
        FlurryManager.LogIAPButtonPressed(id);
    }

    public void ReceivePackage(string id)
    {
        // A highlighted package is disabled as a discount product once received, then both coin
        // and gem amounts are added even when one is zero.
        IAPPackageStatsRow iapPackage = iapPackageStats.GetRow(id);
        if (iapPackage._HIGHLIGHT)
            GameSaveManager.DisableDiscountProduct(id);

        GameSaveManager.CurrentCoins += iapPackage._COINQTY;
        GameSaveManager.CurrentGems  += iapPackage._GEMQTY;

        if (onReceivePackage != null)
        {
            onReceivePackage(true);
        }

        // ==> Pop up a Get message
        Hashtable htParams = new Hashtable();
        htParams.Add(GamePopup.POPUP_KEY.TYPE, GamePopup.PopupType.Advance);
        // The message names coins when the package gives any, otherwise gems, so a package with
        // both shows only the coin amount.
        if (iapPackage._COINQTY > 0)
            htParams.Add(GamePopup.POPUP_KEY.MSG, string.Format(Localization.Get("SYS_MSG_RECEIVE_COINS"), iapPackage._COINQTY.ToString("N0")));
        else
            htParams.Add(GamePopup.POPUP_KEY.MSG, string.Format(Localization.Get("SYS_MSG_RECEIVE_GEMS"), iapPackage._GEMQTY.ToString("N0")));
        htParams.Add(GamePopup.POPUP_KEY.HIDE_CLOSE, true);
        htParams.Add(GamePopup.POPUP_KEY.BTN_LABLE_1, "CONFIRM");
        htParams.Add(GamePopup.POPUP_KEY.ICON_LIST, iapPackage._ICON);

        // An EventTrigged state closes the popup by its id, and the Closing state then refreshes
        // the account board with the new balance.
        GamePrepareManager.Instance.PopupController.PopImmediate(htParams,
        delegate(int popId, GamePopup.PopupState pState, int pReturnVal)
        {
            if (pState == GamePopup.PopupState.EventTrigged)
            {
                GamePrepareManager.Instance.PopupController.CloseByID(popId);
            }
            else if (pState == GamePopup.PopupState.Closing)
            {
                GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
            }
        });
    }

    #region SoomlaEvents
    public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
    {
        // Only ids above zero are closed, and the reset keeps a repeated event from closing it
        // again.
        if (popupID > 0)
            GamePrepareManager.Instance.PopupController.CloseByID(popupID);
        popupID = -1;

        if (showDebugLabel)
        {
            // The newest entry goes first, and the string grows with every event.
            debugStr = "OnMarketPurchaseStarted: " + pvi.ItemId + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }

    public void OnMarketPurchase(PurchasableVirtualItem pvi, string strVal)
    {
        if (showDebugLabel)
        {
            debugStr = "OnMarketPurchase: " + pvi.ItemId + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }

    public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
    {
        if (showDebugLabel)
        {
            debugStr = "OnItemPurchaseStarted: " + pvi.ItemId + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }

    public void OnItemPurchased(PurchasableVirtualItem pvi)
    {
        // The purchased item id is used as the package row id, and the package is credited before
        // the debug line is written.
        ReceivePackage(pvi.ItemId);
        if (showDebugLabel)
        {
            debugStr = "OnItemPurchased: " + pvi.ItemId + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }

    public void OnStoreControllerInitialized()
    {
        if (showDebugLabel)
        {
            debugStr = "OnStoreControllerInitialized" + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }

    public void OnUnexpectedErrorInStore(string err)
    {
        if (showDebugLabel)
        {
            debugStr = "OnUnexpectedErrorInStore" + err + "\n" + debugStr;
            debugLabel.text = debugStr;
        }
    }
    #endregion
}
