using System.Collections.Generic;
using Soomla.Store;
 
namespace Soomla.StoreAssets 
{
 
  /// <summary>
  /// This class defines our game's economy, which contains virtual goods
  /// and a virtual category.
  /// </summary>
  public class FurballAssets : IStoreAssets 
  {
    /** Static Final Members **/
	public const string _400_GEMS_GOOD_ITEM_ID = "discount_product1";
	/// <summary>
	/// Each good has an item ID and a market product ID. The same strings are written again as
	/// literals in the goods and in the category list below, so a change must be made in every
	/// place.
	/// </summary>
	public const string _400_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.discproduct1";
	public const string _120000_COINS_GOOD_ITEM_ID = "discount_product2";
	public const string _120000_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.discproduct2";
	public const string _5_GEMS_GOOD_ITEM_ID = "gem_product1";
	public const string _5_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct1";
	public const string _15_GEMS_GOOD_ITEM_ID = "gem_product2";
	public const string _15_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct2";
	public const string _50_GEMS_GOOD_ITEM_ID = "gem_product3";
	public const string _50_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct3";
	public const string _110_GEMS_GOOD_ITEM_ID = "gem_product4";
	public const string _110_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct4";
	public const string _240_GEMS_GOOD_ITEM_ID = "gem_product5";
	public const string _240_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct5";
	public const string _700_GEMS_GOOD_ITEM_ID = "gem_product6";
	public const string _700_GEMS_PRODUCT_ID = "com.dorvivo.google.furballrampage.gemproduct6";
	public const string _1500_COINS_GOOD_ITEM_ID = "coin_product1";
	public const string _1500_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct1";
	public const string _3000_COINS_GOOD_ITEM_ID = "coin_product2";
	public const string _3000_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct2";
	public const string _15000_COINS_GOOD_ITEM_ID = "coin_product3";
	public const string _15000_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct3";
	public const string _33000_COINS_GOOD_ITEM_ID = "coin_product4";
	public const string _33000_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct4";
	public const string _72000_COINS_GOOD_ITEM_ID = "coin_product5";
	public const string _72000_COINS_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct5";
	public const string _210000_GOOD_ITEM_ID = "coin_product6";
	public const string _210000_PRODUCT_ID = "com.dorvivo.google.furballrampage.coinproduct6";

	/** Virtual Goods **/

	public static VirtualGood _400_GEMS_GOOD = new SingleUseVG(
		// Name
		"400 Gems",
		// Description
		"Get this great deal now!",
		// Item ID
		"discount_product1",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.discproduct1",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    19.99)));

	/// <summary>
	/// Every good is a SingleUseVG bought through the market. Marking it CONSUMABLE lets a player
	/// buy it again and again.
	/// </summary>
	public static VirtualGood _120000_COINS_GOOD = new SingleUseVG(
		// Name
		"120000 Coins",
		// Description
		"Get this great deal now!",
		// Item ID
		"discount_product2",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.discproduct2",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    19.99)));

	/// <summary>
	/// Packs with an empty description show no sales text. Only the two discount packs have one.
	/// </summary>
	public static VirtualGood _5_GEMS_GOOD = new SingleUseVG(
		// Name
		"5 Gems",
		// Description
		"",
		// Item ID
		"gem_product1",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct1",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    0.99)));

	public static VirtualGood _15_GEMS_GOOD = new SingleUseVG(
		// Name
		"15 Gems",
		// Description
		"",
		// Item ID
		"gem_product2",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct2",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    1.99)));

	public static VirtualGood _50_GEMS_GOOD = new SingleUseVG(
		// Name
		"50 Gems",
		// Description
		"",
		// Item ID
		"gem_product3",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct3",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    4.99)));

	public static VirtualGood _110_GEMS_GOOD = new SingleUseVG(
		// Name
		"110 Gems",
		// Description
		"",
		// Item ID
		"gem_product4",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct4",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    9.99)));

	public static VirtualGood _240_GEMS_GOOD = new SingleUseVG(
		// Name
		"240 Gems",
		// Description
		"",
		// Item ID
		"gem_product5",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct5",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    19.99)));

	public static VirtualGood _700_GEMS_GOOD = new SingleUseVG(
		// Name
		"700 Gems",
		// Description
		"",
		// Item ID
		"gem_product6",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.gemproduct6",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    49.99)));

	/// <summary>
	/// Coin packs share price steps with gem packs: 0.99 buys 5 gems or 1500 coins, and 49.99 buys
	/// 700 gems or 210000 coins.
	/// </summary>
	public static VirtualGood _1500_COINS_GOOD = new SingleUseVG(
		// Name
		"1500 Coins",
		// Description
		"",
		// Item ID
		"coin_product1",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct1",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    0.99)));

	public static VirtualGood _3000_COINS_GOOD = new SingleUseVG(
		// Name
		"3000 Coins",
		// Description
		"",
		// Item ID
		"coin_product2",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct2",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    1.99)));

	public static VirtualGood _15000_COINS_GOOD = new SingleUseVG(
		// Name
		"15000 Coins",
		// Description
		"",
		// Item ID
		"coin_product3",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct3",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    4.99)));

	public static VirtualGood _33000_COINS_GOOD = new SingleUseVG(
		// Name
		"33000 Coins",
		// Description
		"",
		// Item ID
		"coin_product4",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct4",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    9.99)));

	public static VirtualGood _72000_COINS_GOOD = new SingleUseVG(
		// Name
		"72000 Coins",
		// Description
		"",
		// Item ID
		"coin_product5",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct5",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    19.99)));

	public static VirtualGood _210000_GOOD = new SingleUseVG(
		// Name
		"210000",
		// Description
		"",
		// Item ID
		"coin_product6",
		// Purchase Type
		(PurchaseType)new PurchaseWithMarket(new MarketItem(
			// Product Id
			    "com.dorvivo.google.furballrampage.coinproduct6",
			// Consumable
			    MarketItem.Consumable.CONSUMABLE,
			// Price
			    49.99)));

    /** Virtual Categories **/

    // The list of virtual item ids in this category
    public static VirtualCategory GENERAL_CATEGORY = new VirtualCategory(
      // Name
      "general",
      // Goods' Item Ids
      new List<string>(new string[] { "discount_product1", "discount_product2", "gem_product1", "gem_product2", "gem_product3", "gem_product4", "gem_product5", "gem_product6", "coin_product1", "coin_product2", "coin_product3", "coin_product4", "coin_product5", "coin_product6" })
    );

    /** IStoreAsssets Implementation **/
 
    public int GetVersion() {
      // The store reads this number for the asset set, so it should change when the goods change.
      return 0;
    }
 
    /// <summary>
    /// No virtual currency is defined. Gems and coins are sold only as single-use goods.
    /// </summary>
    public VirtualCurrency[] GetCurrencies() {
      return new VirtualCurrency[]{};
    }
 
    /// <summary>
    /// Returns all fourteen goods. An item left out here can't be bought through the store.
    /// </summary>
    public VirtualGood[] GetGoods() {
      return new VirtualGood[]{_400_GEMS_GOOD, _120000_COINS_GOOD, _5_GEMS_GOOD, _15_GEMS_GOOD, _50_GEMS_GOOD, _110_GEMS_GOOD, _240_GEMS_GOOD, _700_GEMS_GOOD, _1500_COINS_GOOD, _3000_COINS_GOOD, _15000_COINS_GOOD, _33000_COINS_GOOD, _72000_COINS_GOOD, _210000_GOOD};
    }
    
    /// <summary>
    /// Empty, because the packs are defined as goods and not as currency packs.
    /// </summary>
    public VirtualCurrencyPack[] GetCurrencyPacks() {
      return new VirtualCurrencyPack[]{};
    }
 
    public VirtualCategory[] GetCategories() {
      return new VirtualCategory[]{GENERAL_CATEGORY};
    }
    
    /// <summary>
    /// Empty: every item here is consumable.
    /// </summary>
    public NonConsumableItem[] GetNonConsumableItems() {
      return new NonConsumableItem[]{};
    }
  }
}
