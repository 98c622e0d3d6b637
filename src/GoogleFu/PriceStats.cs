/*
 * Holds unlock and cost terms for hs and sk items, indexed by rowIds position or by exact name. A
 * row is either AUTO with every number zero, or RANK with a rank to unlock at, a currency and cost
 * once unlocked, and a gem price while still locked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class PriceStatsRow
	{
		public string _UNLOCKTYPE;
		public int _UNLOCKVAL;
		public int _COSTTYPE;
		public int _COSTVAL;
		public int _GEM;

		public PriceStatsRow(string unlocktype, int unlockval, int costtype, int costval, int gem)
		{
			_UNLOCKTYPE = unlocktype; _UNLOCKVAL = unlockval; _COSTTYPE = costtype; _COSTVAL = costval; _GEM = gem;
		}
	}

	public class PriceStats : MonoBehaviour
	{
		public enum rowIds { hs01, hs02, hs03, sk01, sk02, sk03 };

		public List<PriceStatsRow> Rows = new List<PriceStatsRow>();

		public PriceStats()
		{
			// unlock type, unlock rank, cost currency (GameCurrency), cost once unlocked, gems while locked
			Rows.Add(new PriceStatsRow("AUTO", 0, 0, 0, 0));
			Rows.Add(new PriceStatsRow("RANK", 1, 0, 1000, 10));
			// hs03 unlocks at rank 3 and then charges 50 in currency 1, or 20 gems before that.
			Rows.Add(new PriceStatsRow("RANK", 3, 1, 50, 20));
			Rows.Add(new PriceStatsRow("AUTO", 0, 0, 0, 0));
			Rows.Add(new PriceStatsRow("RANK", 1, 0, 800, 8));
			Rows.Add(new PriceStatsRow("RANK", 2, 1, 30, 15));
		}

		public PriceStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public PriceStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of PriceStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
