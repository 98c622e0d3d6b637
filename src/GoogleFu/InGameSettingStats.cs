/*
 * Holds a one-row table of run settings built in the constructor; GetRow(rowIds.DEFAULT) reads
 * index 0, the only valid lookup, and this table has no lookup by string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class InGameSettingStatsRow
	{
		public float _DISTEXP;
		public float _OBSDAMAGE;

		public InGameSettingStatsRow(float distexp, float obsdamage)
		{
			_DISTEXP = distexp; _OBSDAMAGE = obsdamage;
		}
	}

	public class InGameSettingStats : MonoBehaviour
	{
		public enum rowIds { DEFAULT };

		public List<InGameSettingStatsRow> Rows = new List<InGameSettingStatsRow>();

		public InGameSettingStats()
		{
			// exp per distance unit, time life lost per obstacle hit
			Rows.Add(new InGameSettingStatsRow(1f, 5f));
		}

		public InGameSettingStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}
	}
}
