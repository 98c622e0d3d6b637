// Stands in for the billing library's store asset types (IStoreAssets and the virtual item classes)
// that the game's store definition builds.
using System.Collections.Generic;
using Soomla.Store;

namespace Soomla
{
    public class PurchasableVirtualItem
    {
        public string Name, Description, ItemId;
        public PurchaseType PurchaseType;

        protected PurchasableVirtualItem(string name, string description, string itemId, PurchaseType purchaseType)
        {
            Name = name; Description = description; ItemId = itemId; PurchaseType = purchaseType;
        }
    }
}

namespace Soomla.Store
{
    public interface IStoreAssets
    {
        int GetVersion();
        VirtualCurrency[] GetCurrencies();
        VirtualGood[] GetGoods();
        VirtualCurrencyPack[] GetCurrencyPacks();
        VirtualCategory[] GetCategories();
        NonConsumableItem[] GetNonConsumableItems();
    }

    public class PurchaseType { }

    public class PurchaseWithMarket : PurchaseType
    {
        public MarketItem MarketItem;
        public PurchaseWithMarket(MarketItem marketItem) { MarketItem = marketItem; }
    }

    public class MarketItem
    {
        public enum Consumable { NONCONSUMABLE, CONSUMABLE, SUBSCRIPTION }
        public string ProductId;
        public Consumable consumable;
        public double Price;

        public MarketItem(string productId, Consumable consumable, double price)
        {
            ProductId = productId; this.consumable = consumable; Price = price;
        }
    }

    public class VirtualGood : PurchasableVirtualItem
    {
        protected VirtualGood(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class SingleUseVG : VirtualGood
    {
        public SingleUseVG(string name, string description, string itemId, PurchaseType purchaseType)
            : base(name, description, itemId, purchaseType) { }
    }

    public class VirtualCategory
    {
        public string Name;
        public List<string> GoodItemIds;
        public VirtualCategory(string name, List<string> goodItemIds) { Name = name; GoodItemIds = goodItemIds; }
    }

    /// <summary>
    /// VirtualCurrency, VirtualCurrencyPack and NonConsumableItem are empty here and take no
    /// constructor arguments, whereas Soomla's versions take at least a name, a description and an
    /// item id.
    /// </summary>
    public class VirtualCurrency { }

    public class VirtualCurrencyPack { }

    public class NonConsumableItem { }
}
