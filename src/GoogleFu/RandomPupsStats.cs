/*
 * Holds the weights for picking a power-up at random, as one shared instance made on first use
 * behind a private constructor. The five weights add up to 100, so SEED's 30 is a 30 in 100 share,
 * and rows follow rowIds order.
 */
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[Serializable]
	public class RandomPupsStatsRow
	{
		public int _RATE;
		public string _TYPE;

		public RandomPupsStatsRow(int rate, string type)
		{
			_RATE = rate; _TYPE = type;
		}
	}

	public sealed class RandomPupsStats
	{
		public enum rowIds { SEED, DASH, MAGNET, LIFE, RAIN };

		public List<RandomPupsStatsRow> Rows = new List<RandomPupsStatsRow>();

		static readonly RandomPupsStats instance = new RandomPupsStats();
		public static RandomPupsStats Instance { get { return instance; } }

		RandomPupsStats()
		{
			// weight, PowerUps.PowerUpsType
			Rows.Add(new RandomPupsStatsRow(30, "SEED"));
			Rows.Add(new RandomPupsStatsRow(20, "DASH"));
			Rows.Add(new RandomPupsStatsRow(20, "MAGNET"));
			Rows.Add(new RandomPupsStatsRow(15, "LIFE"));
			Rows.Add(new RandomPupsStatsRow(15, "RAIN"));
		}

		public RandomPupsStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}
	}
}
