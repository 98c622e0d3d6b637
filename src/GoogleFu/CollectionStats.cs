/*
 * Holds the collection table, built in the constructor. Each row lists the people ids to collect,
 * comma-separated, and the currency and amount it pays. Lookups go by position, so the order of
 * Rows must match rowIds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class CollectionStatsRow
	{
		public string _ID;
		public string _TARGETS;
		public string _REWARDTYPE;
		public int _REWARDVAL;

		public CollectionStatsRow(string id, string targets, string rewardtype, int rewardval)
		{
			_ID = id; _TARGETS = targets; _REWARDTYPE = rewardtype; _REWARDVAL = rewardval;
		}
	}

	public class CollectionStats : MonoBehaviour
	{
		public enum rowIds { COL_01, COL_02, COL_03 };

		public List<CollectionStatsRow> Rows = new List<CollectionStatsRow>();

		public CollectionStats()
		{
			// id, people to collect, reward currency, reward amount
			Rows.Add(new CollectionStatsRow("COL_01", "PPL_01,PPL_02", "COIN", 500));
			Rows.Add(new CollectionStatsRow("COL_02", "PPL_03,PPL_04", "COUPON", 10));
			Rows.Add(new CollectionStatsRow("COL_03", "PPL_01,PPL_03,PPL_05", "GEM", 5));
		}

		public CollectionStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public CollectionStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of CollectionStats");
				return null;
			}
			// GetRow("COL_02") parses to 1 and returns the COUPON 10 row. A name not in rowIds is
			// logged and gives null.
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
