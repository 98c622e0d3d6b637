/*
 * Holds the daily bonus table as rows built in the constructor. Rows are found by their position
 * in rowIds, so each row's place must match its enum member. The extra column names another row
 * id, which can be read back through GetRow(string).
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class DailyBonusStatsRow
	{
		public string _TYPE;
		public string _SUBTYPE;
		public int _QTY;
		public string _ICON;
		public string _EXTRA;

		public DailyBonusStatsRow(string type, string subtype, int qty, string icon, string extra)
		{
			_TYPE = type; _SUBTYPE = subtype; _QTY = qty; _ICON = icon; _EXTRA = extra;
		}
	}

	public class DailyBonusStats : MonoBehaviour
	{
		/// <summary>
		/// The EX ids sit between _07 and _08, so DB_01_EX is index 7 and DBL_EX is index 16.
		/// </summary>
		public enum rowIds { DB_01_01, DB_01_02, DB_01_03, DB_01_04, DB_01_05, DB_01_06, DB_01_07, DB_01_EX, DB_01_08, DBL_01, DBL_02, DBL_03, DBL_04, DBL_05, DBL_06, DBL_07, DBL_EX, DBL_08 };

		public List<DailyBonusStatsRow> Rows = new List<DailyBonusStatsRow>();

		public DailyBonusStats()
		{
			// type, subtype (currency, consumable or character), amount, icon, extra row paid with it
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 500, "UI_Coins", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 1000, "UI_Coins", ""));
			Rows.Add(new DailyBonusStatsRow("Item", "ADDLIFE", 1, "CON_ADDLIFE", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "GEM", 2, "UI_Gem", ""));
			// Life rows have an empty subtype.
			Rows.Add(new DailyBonusStatsRow("Life", "", 2, "UI_Main_Heart", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COUPON", 5, "UI_Coupon", ""));
			// Its extra value DB_01_EX resolves through GetRow(string) to index 7, the Hamster
			// hs03 row.
			Rows.Add(new DailyBonusStatsRow("SideKick", "sk02", 1000, "Bee", "DB_01_EX"));
			Rows.Add(new DailyBonusStatsRow("Hamster", "hs03", 2000, "Tofu", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 1000, "UI_Coins", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 500, "UI_Coins", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 1000, "UI_Coins", ""));
			Rows.Add(new DailyBonusStatsRow("Item", "DASHSTART", 1, "CON_DASHSTART", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COUPON", 5, "UI_Coupon", ""));
			Rows.Add(new DailyBonusStatsRow("Item", "RESURRECT", 1, "CON_RESURRECT", ""));
			Rows.Add(new DailyBonusStatsRow("Life", "", 3, "UI_Main_Heart", ""));
			// DBL_EX resolves to index 16, the 10-gem row.
			Rows.Add(new DailyBonusStatsRow("Currency", "GEM", 3, "UI_Gem", "DBL_EX"));
			Rows.Add(new DailyBonusStatsRow("Currency", "GEM", 10, "UI_Gem", ""));
			Rows.Add(new DailyBonusStatsRow("Currency", "COIN", 500, "UI_Coins", ""));
		}

		public DailyBonusStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public DailyBonusStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of DailyBonusStats");
				return null;
			}
			// An unknown id is logged and returns null without reading Rows.
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
