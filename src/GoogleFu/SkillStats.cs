/*
 * Holds a skill table with a single NONE row of zero cooldown, zero value and an empty visual,
 * built in the constructor. Lookup is by rowIds position, index 0, or by the exact name "NONE";
 * any other name logs and returns null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class SkillStatsRow
	{
		public string _TYPE;
		public float _CD;
		public float _VAL;
		public string _VISUAL;

		public SkillStatsRow(string type, float cd, float val, string visual)
		{
			_TYPE = type; _CD = cd; _VAL = val; _VISUAL = visual;
		}
	}

	public class SkillStats : MonoBehaviour
	{
		public enum rowIds { NONE };

		public List<SkillStatsRow> Rows = new List<SkillStatsRow>();

		public SkillStats()
		{
			// type, cooldown, value, visual
			Rows.Add(new SkillStatsRow("NONE", 0f, 0f, ""));
		}

		public SkillStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public SkillStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of SkillStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
