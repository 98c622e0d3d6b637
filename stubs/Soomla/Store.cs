// Stands in for the billing library's controllers (HighwayController, StoreController, StoreInventory,
// StoreEvents). No payment can be made here: BuyItem starts the market purchase and then ends it unpaid
// through the store's error event, so nothing is granted. Only a test's own call to
// StoreInventory.SetPaidForTests(true) makes purchases complete (OnMarketPurchase, OnItemPurchased).
// Events reach live handlers one by one, as the plug-in's messages would: a handler on a destroyed
// object is skipped and a handler's exception is logged, not passed back to the caller.
using System;
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla
{
    public static class HighwayController
    {
        public static void Initialize() { UnityEngine.Debug.Log("[Store] Highway initialized (local stand-in)"); }
    }

    public static class StoreController
    {
        internal static readonly Dictionary<string, PurchasableVirtualItem> Items = new Dictionary<string, PurchasableVirtualItem>();

        public static void Initialize(IStoreAssets assets)
        {
            Items.Clear();
            foreach (VirtualGood g in assets.GetGoods()) Items[g.ItemId] = g;
            UnityEngine.Debug.Log("[Store] initialized with " + Items.Count + " items, version " + assets.GetVersion());
            StoreEvents.Raise(StoreEvents.OnStoreControllerInitialized);
        }
    }

    public static class StoreInventory
    {
        static bool paid;

        /// <summary>For tests only: true lets BuyItem complete as paid.</summary>
        public static void SetPaidForTests(bool isPaid) { paid = isPaid; }

        public static void BuyItem(string itemId)
        {
            PurchasableVirtualItem item;
            if (!StoreController.Items.TryGetValue(itemId, out item))
            {
                StoreEvents.Raise(StoreEvents.OnUnexpectedErrorInStore, "unknown item " + itemId);
                return;
            }
            UnityEngine.Debug.Log("[Store] BuyItem " + itemId + (paid ? " (paid)" : " (no payment possible)"));
            StoreEvents.Raise(StoreEvents.OnMarketPurchaseStarted, item);
            if (!paid)
            {
                StoreEvents.Raise(StoreEvents.OnUnexpectedErrorInStore, "purchase of " + itemId + " not paid");
                return;
            }
            StoreEvents.Raise(StoreEvents.OnMarketPurchase, item, "");
            StoreEvents.Raise(StoreEvents.OnItemPurchased, item);
        }
    }

    public static class StoreEvents
    {
        public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted;
        public static Action<PurchasableVirtualItem, string> OnMarketPurchase;
        public static Action<PurchasableVirtualItem> OnItemPurchaseStarted;
        public static Action<PurchasableVirtualItem> OnItemPurchased;
        public static Action OnStoreControllerInitialized;
        public static Action<string> OnUnexpectedErrorInStore;

        internal static void Raise(Delegate ev, params object[] args)
        {
            if (ev == null) return;
            foreach (Delegate d in ev.GetInvocationList())
            {
                UnityEngine.Object o = d.Target as UnityEngine.Object;
                if (d.Target is UnityEngine.Object && o == null) continue;
                try { d.DynamicInvoke(args); }
                catch (System.Reflection.TargetInvocationException e) { UnityEngine.Debug.LogError("[Store] handler failed: " + e.InnerException); }
            }
        }
    }
}
