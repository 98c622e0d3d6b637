/*
 * Holds the upgrade table: five upgrade kinds with three levels each, every row carrying a text
 * key, two values, the coins to reach the next level and an icon. Rows are built in the
 * constructor and read by rowIds position or by exact name; the string lookup logs and returns
 * null for an unknown name. The enum lists kinds in the same order as the Add calls, so the kinds
 * sit in blocks of three.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class UpgradesStatsRow
	{
		public string _NAME;
		public string _TYPE;
		public int _LEVEL;
		public float _VALUE1;
		public float _VALUE2;
		public int _UPGRADECOST;
		public string _DESCRIPTION;
		public string _ICON;

		public UpgradesStatsRow(string name, string type, int level, float value1, float value2, int upgradecost, string description, string icon)
		{
			_NAME = name; _TYPE = type; _LEVEL = level; _VALUE1 = value1; _VALUE2 = value2; _UPGRADECOST = upgradecost; _DESCRIPTION = description; _ICON = icon;
		}
	}

	public class UpgradesStats : MonoBehaviour
	{
		/// <summary>
		/// A kind's block starts at its place times three, so MAGNET_02 is 3 × 3 + 1 = index 10,
		/// the level 2 magnet row with values 7 and 3.5.
		/// </summary>
		public enum rowIds { DASH_01, DASH_02, DASH_03, KATA_01, KATA_02, KATA_03, LIFE_01, LIFE_02, LIFE_03, MAGNET_01, MAGNET_02, MAGNET_03, SEED_01, SEED_02, SEED_03 };

		public List<UpgradesStatsRow> Rows = new List<UpgradesStatsRow>();

		public UpgradesStats()
		{
			// name (format, {0} = level), type, level, value 1, value 2, coins to next level, description, icon
			Rows.Add(new UpgradesStatsRow("UPG_DASH_NAME", "DASH", 1, 0f, 0f, 500, "UPG_DASH_DESC", "UPG_DASH"));
			Rows.Add(new UpgradesStatsRow("UPG_DASH_NAME", "DASH", 2, 2f, 0.5f, 1000, "UPG_DASH_DESC", "UPG_DASH"));
			Rows.Add(new UpgradesStatsRow("UPG_DASH_NAME", "DASH", 3, 4f, 1f, 0, "UPG_DASH_DESC", "UPG_DASH"));
			Rows.Add(new UpgradesStatsRow("UPG_KATA_NAME", "KATA", 1, 0f, 0f, 500, "UPG_KATA_DESC", "UPG_KATA"));
			Rows.Add(new UpgradesStatsRow("UPG_KATA_NAME", "KATA", 2, 0.5f, 1f, 1000, "UPG_KATA_DESC", "UPG_KATA"));
			Rows.Add(new UpgradesStatsRow("UPG_KATA_NAME", "KATA", 3, 1f, 2f, 0, "UPG_KATA_DESC", "UPG_KATA"));
			Rows.Add(new UpgradesStatsRow("UPG_LIFE_NAME", "LIFE", 1, 0f, 0f, 500, "UPG_LIFE_DESC", "UPG_LIFE"));
			Rows.Add(new UpgradesStatsRow("UPG_LIFE_NAME", "LIFE", 2, 5f, 0f, 1000, "UPG_LIFE_DESC", "UPG_LIFE"));
			Rows.Add(new UpgradesStatsRow("UPG_LIFE_NAME", "LIFE", 3, 10f, 0f, 0, "UPG_LIFE_DESC", "UPG_LIFE"));
			Rows.Add(new UpgradesStatsRow("UPG_MAGNET_NAME", "MAGNET", 1, 5f, 3f, 500, "UPG_MAGNET_DESC", "UPG_MAGNET"));
			Rows.Add(new UpgradesStatsRow("UPG_MAGNET_NAME", "MAGNET", 2, 7f, 3.5f, 1000, "UPG_MAGNET_DESC", "UPG_MAGNET"));
			Rows.Add(new UpgradesStatsRow("UPG_MAGNET_NAME", "MAGNET", 3, 9f, 4f, 0, "UPG_MAGNET_DESC", "UPG_MAGNET"));
			Rows.Add(new UpgradesStatsRow("UPG_SEED_NAME", "SEED", 1, 2f, 10f, 500, "UPG_SEED_DESC", "UPG_SEED"));
			Rows.Add(new UpgradesStatsRow("UPG_SEED_NAME", "SEED", 2, 3f, 15f, 1000, "UPG_SEED_DESC", "UPG_SEED"));
			Rows.Add(new UpgradesStatsRow("UPG_SEED_NAME", "SEED", 3, 4f, 20f, 0, "UPG_SEED_DESC", "UPG_SEED"));
		}

		public UpgradesStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public UpgradesStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of UpgradesStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
