/*
 * Holds how much each power-up is extended, as one shared instance made when the type is first
 * used; the constructor is private, so Instance is the only way in. Rows follow rowIds order, so
 * GetRow(rowIds.LIFE) is index 2 with value 3.
 */
using System;
using System.Collections.Generic;

namespace GoogleFu
{
	[Serializable]
	public class PowerupExtendStatsRow
	{
		public float _VALUE;

		public PowerupExtendStatsRow(float value)
		{
			_VALUE = value;
		}
	}

	public sealed class PowerupExtendStats
	{
		public enum rowIds { DASH, MAGNET, LIFE, RAIN };

		public List<PowerupExtendStatsRow> Rows = new List<PowerupExtendStatsRow>();

		static readonly PowerupExtendStats instance = new PowerupExtendStats();
		public static PowerupExtendStats Instance { get { return instance; } }

		PowerupExtendStats()
		{
			// added while the PUPSEX consumable is on
			Rows.Add(new PowerupExtendStatsRow(1f));
			Rows.Add(new PowerupExtendStatsRow(2f));
			Rows.Add(new PowerupExtendStatsRow(3f));
			Rows.Add(new PowerupExtendStatsRow(1f));
		}

		public PowerupExtendStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}
	}
}
