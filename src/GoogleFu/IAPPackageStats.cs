/*
 * Holds the store package table as rows built in the constructor. Each row's id repeats its rowIds
 * member name, and Rows is indexed by that member's position, so the add order must match the
 * enum. Every package grants either coins or gems, never both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class IAPPackageStatsRow
	{
		public string _SOOMLAID;
		public int _COINQTY;
		public int _GEMQTY;
		/// <summary>
		/// Prices are stored as floats, for example 4.99.
		/// </summary>
		public float _PRICE;
		public string _ICON;
		/// <summary>
		/// Only the two discount rows are true.
		/// </summary>
		public bool _HIGHLIGHT;

		public IAPPackageStatsRow(string soomlaid, int coinqty, int gemqty, float price, string icon, bool highlight)
		{
			_SOOMLAID = soomlaid; _COINQTY = coinqty; _GEMQTY = gemqty; _PRICE = price; _ICON = icon; _HIGHLIGHT = highlight;
		}
	}

	public class IAPPackageStats : MonoBehaviour
	{
		public enum rowIds { discount_product1, discount_product2, gem_product1, gem_product2, gem_product3, gem_product4, gem_product5, gem_product6, coin_product1, coin_product2, coin_product3, coin_product4, coin_product5, coin_product6 };

		public List<IAPPackageStatsRow> Rows = new List<IAPPackageStatsRow>();

		public IAPPackageStats()
		{
			// store item id, coins, gems, price, icon, special deal (bought once)
			Rows.Add(new IAPPackageStatsRow("discount_product1", 0, 400, 19.99f, "IAP_Gem_Deal", true));
			Rows.Add(new IAPPackageStatsRow("discount_product2", 120000, 0, 19.99f, "IAP_Coin_Deal", true));
			Rows.Add(new IAPPackageStatsRow("gem_product1", 0, 5, 0.99f, "IAP_Gem1", false));
			Rows.Add(new IAPPackageStatsRow("gem_product2", 0, 15, 1.99f, "IAP_Gem2", false));
			Rows.Add(new IAPPackageStatsRow("gem_product3", 0, 50, 4.99f, "IAP_Gem3", false));
			Rows.Add(new IAPPackageStatsRow("gem_product4", 0, 110, 9.99f, "IAP_Gem4", false));
			Rows.Add(new IAPPackageStatsRow("gem_product5", 0, 240, 19.99f, "IAP_Gem5", false));
			Rows.Add(new IAPPackageStatsRow("gem_product6", 0, 700, 49.99f, "IAP_Gem6", false));
			Rows.Add(new IAPPackageStatsRow("coin_product1", 1500, 0, 0.99f, "IAP_Coin1", false));
			Rows.Add(new IAPPackageStatsRow("coin_product2", 3000, 0, 1.99f, "IAP_Coin2", false));
			Rows.Add(new IAPPackageStatsRow("coin_product3", 15000, 0, 4.99f, "IAP_Coin3", false));
			Rows.Add(new IAPPackageStatsRow("coin_product4", 33000, 0, 9.99f, "IAP_Coin4", false));
			// The larger coin packs grant more coins per unit of price: 1500 for 0.99 against
			// 72000 for 19.99.
			Rows.Add(new IAPPackageStatsRow("coin_product5", 72000, 0, 19.99f, "IAP_Coin5", false));
			Rows.Add(new IAPPackageStatsRow("coin_product6", 210000, 0, 49.99f, "IAP_Coin6", false));
		}

		public IAPPackageStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public IAPPackageStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of IAPPackageStats");
				return null;
			}
			// GetRow("gem_product3") parses to 4 and returns 50 gems at 4.99. An unknown id is
			// logged and returns null.
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
