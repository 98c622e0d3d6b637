/*
 * Holds the sidekick table: one row per sidekick level with its text keys, skin, coins to reach
 * the next level and the skill it fires. A sidekick's rows sit together in rising level order, and
 * its last level costs 0. Lookups go by rowIds position or by exact name, and the string lookup
 * logs and returns null for an unknown name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class SideKickStatsRow
	{
		public string _SIDEKICKID;
		public int _LEVEL;
		public int _GRADE;
		public string _NAME;
		public string _DESCRIPTION;
		public string _UPGRADEDESC;
		public string _SKIN;
		public int _COST;
		public float _SKILLCD;
		public string _SKILLTYPE;
		public string _SKILLVAL;

		public SideKickStatsRow(string sidekickid, int level, int grade, string name, string description, string upgradedesc, string skin, int cost, float skillcd, string skilltype, string skillval)
		{
			_SIDEKICKID = sidekickid; _LEVEL = level; _GRADE = grade; _NAME = name; _DESCRIPTION = description; _UPGRADEDESC = upgradedesc; _SKIN = skin; _COST = cost; _SKILLCD = skillcd; _SKILLTYPE = skilltype; _SKILLVAL = skillval;
		}
	}

	public class SideKickStats : MonoBehaviour
	{
		/// <summary>
		/// Each name joins the sidekick id and level with an underscore, so sk02_02 is index 4, the
		/// Bee's second and last level.
		/// </summary>
		public enum rowIds { sk01_01, sk01_02, sk01_03, sk02_01, sk02_02, sk03_01, sk03_02 };

		public List<SideKickStatsRow> Rows = new List<SideKickStatsRow>();

		public SideKickStats()
		{
			// id, level, grade, name, description, upgrade description, skin, coins to next level, skill cooldown, skill type, skill value (InGamePupsStats row)
			Rows.Add(new SideKickStatsRow("sk01", 1, 1, "SK01_NAME", "SK01_DESC", "SK01_UPDESC", "Bird", 500, 20f, "POWERUP", "MAGNET_SK"));
			Rows.Add(new SideKickStatsRow("sk01", 2, 1, "SK01_NAME", "SK01_DESC", "SK01_UPDESC", "Bird", 1000, 18f, "POWERUP", "MAGNET_SK"));
			Rows.Add(new SideKickStatsRow("sk01", 3, 1, "SK01_NAME", "SK01_DESC", "SK01_UPDESC", "Bird", 0, 16f, "POWERUP", "MAGNET_SK"));
			Rows.Add(new SideKickStatsRow("sk02", 1, 2, "SK02_NAME", "SK02_DESC", "SK02_UPDESC", "Bee", 800, 25f, "POWERUP", "DASH_SK"));
			Rows.Add(new SideKickStatsRow("sk02", 2, 2, "SK02_NAME", "SK02_DESC", "SK02_UPDESC", "Bee", 0, 22f, "POWERUP", "DASH_SK"));
			Rows.Add(new SideKickStatsRow("sk03", 1, 3, "SK03_NAME", "SK03_DESC", "SK03_UPDESC", "Bat", 1200, 30f, "POWERUP", "RAIN"));
			Rows.Add(new SideKickStatsRow("sk03", 2, 3, "SK03_NAME", "SK03_DESC", "SK03_UPDESC", "Bat", 0, 26f, "POWERUP", "RAIN"));
		}

		public SideKickStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public SideKickStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of SideKickStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
