/*
 * Holds the mission reward table: each row gives weights for choosing the reward kind and the
 * amount paid for each kind. Rows are indexed by rowIds position, so MRID_01 is index 0, and the
 * string lookup logs and returns null for an unknown name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class MissionRewardStatsRow
	{
		public int _COINSRATE;
		public int _GEMSRATE;
		public int _COUPONSRATE;
		public int _COINS;
		public int _GEMS;
		public int _COUPONS;

		public MissionRewardStatsRow(int coinsrate, int gemsrate, int couponsrate, int coins, int gems, int coupons)
		{
			_COINSRATE = coinsrate; _GEMSRATE = gemsrate; _COUPONSRATE = couponsrate; _COINS = coins; _GEMS = gems; _COUPONS = coupons;
		}
	}

	public class MissionRewardStats : MonoBehaviour
	{
		public enum rowIds { MRID_01, MRID_02, MRID_03 };

		public List<MissionRewardStatsRow> Rows = new List<MissionRewardStatsRow>();

		public MissionRewardStats()
		{
			// weights of coins, gems, coupons (MissionRewardType order), then the amounts
			Rows.Add(new MissionRewardStatsRow(100, 0, 0, 200, 0, 0));
			Rows.Add(new MissionRewardStatsRow(60, 15, 25, 400, 2, 10));
			Rows.Add(new MissionRewardStatsRow(50, 25, 25, 800, 3, 20));
		}

		public MissionRewardStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public MissionRewardStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of MissionRewardStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
