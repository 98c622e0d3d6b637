/*
 * Holds the rank table, one row per rank with RANK_0001 at index 0, giving the exp to climb to the
 * next rank, the score multiplier at that rank and the reward for reaching it. Lookups go by
 * rowIds position or by exact name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class PlayerRankStatsRow
	{
		public int _EXP;
		public float _MULTIPLIER;
		public int _REWARDCOIN;
		public int _REWARDGEM;

		public PlayerRankStatsRow(int exp, float multiplier, int rewardcoin, int rewardgem)
		{
			_EXP = exp; _MULTIPLIER = multiplier; _REWARDCOIN = rewardcoin; _REWARDGEM = rewardgem;
		}
	}

	public class PlayerRankStats : MonoBehaviour
	{
		public enum rowIds { RANK_0001, RANK_0002, RANK_0003, RANK_0004, RANK_0005 };

		public List<PlayerRankStatsRow> Rows = new List<PlayerRankStatsRow>();

		public PlayerRankStats()
		{
			// exp to next rank, score multiplier, coins and gems paid on reaching this rank
			Rows.Add(new PlayerRankStatsRow(100, 1f, 0, 0));
			Rows.Add(new PlayerRankStatsRow(200, 1.25f, 500, 1));
			Rows.Add(new PlayerRankStatsRow(400, 1.5f, 1000, 2));
			Rows.Add(new PlayerRankStatsRow(800, 1.75f, 2000, 3));
			Rows.Add(new PlayerRankStatsRow(1600, 2f, 5000, 5));
		}

		public PlayerRankStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public PlayerRankStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of PlayerRankStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
