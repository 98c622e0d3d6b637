/*
 * Holds the mission table: each row names a mission kind, its level, the target to reach, the
 * coins to skip it, a text key and a reward row. Rows are built in the constructor and looked up
 * by the position of a rowIds value or by its exact name, which logs and returns null for an
 * unknown name. Kinds are grouped with levels in rising order, and the rowIds list must follow the
 * same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class MissionStatsRow
	{
		public string _TYPE;
		public int _LEVEL;
		public int _VALUE;
		public int _REFRESHCOINS;
		public string _DESCRIPTION;
		public int _REWARDID;

		public MissionStatsRow(string type, int level, int value, int refreshcoins, string description, int rewardid)
		{
			_TYPE = type; _LEVEL = level; _VALUE = value; _REFRESHCOINS = refreshcoins; _DESCRIPTION = description; _REWARDID = rewardid;
		}
	}

	public class MissionStats : MonoBehaviour
	{
		/// <summary>
		/// Seventeen names for seventeen rows; the prefix and number mirror the kind and level, so
		/// EP_02 is index 12, EatPeople level 2 with target 10.
		/// </summary>
		public enum rowIds { RD_01, RD_02, RD_03, DO_01, DO_02, JT_01, JT_02, RK_01, RK_02, DB_01, DB_02, EP_01, EP_02, CC_01, CC_02, CS_01, CS_02 };

		public List<MissionStatsRow> Rows = new List<MissionStatsRow>();

		public MissionStats()
		{
			// type, level, target, coins to skip, description (format, {0} = target), reward (MRID_NN)
			Rows.Add(new MissionStatsRow("RunDistance", 1, 500, 200, "MISSION_RD", 1));
			Rows.Add(new MissionStatsRow("RunDistance", 2, 1000, 200, "MISSION_RD", 2));
			Rows.Add(new MissionStatsRow("RunDistance", 3, 2000, 200, "MISSION_RD", 3));
			Rows.Add(new MissionStatsRow("DestroyObs", 1, 5, 200, "MISSION_DO", 1));
			Rows.Add(new MissionStatsRow("DestroyObs", 2, 10, 200, "MISSION_DO", 2));
			Rows.Add(new MissionStatsRow("JumpTime", 1, 20, 200, "MISSION_JT", 1));
			Rows.Add(new MissionStatsRow("JumpTime", 2, 50, 200, "MISSION_JT", 2));
			Rows.Add(new MissionStatsRow("ReachKata", 1, 1, 200, "MISSION_RK", 1));
			Rows.Add(new MissionStatsRow("ReachKata", 2, 2, 200, "MISSION_RK", 2));
			Rows.Add(new MissionStatsRow("DestroyBuilding", 1, 3, 200, "MISSION_DB", 1));
			Rows.Add(new MissionStatsRow("DestroyBuilding", 2, 6, 200, "MISSION_DB", 2));
			Rows.Add(new MissionStatsRow("EatPeople", 1, 5, 200, "MISSION_EP", 1));
			Rows.Add(new MissionStatsRow("EatPeople", 2, 10, 200, "MISSION_EP", 2));
			Rows.Add(new MissionStatsRow("CollectCoins", 1, 100, 200, "MISSION_CC", 1));
			Rows.Add(new MissionStatsRow("CollectCoins", 2, 200, 200, "MISSION_CC", 2));
			Rows.Add(new MissionStatsRow("CollectSeeds", 1, 50, 200, "MISSION_CS", 1));
			Rows.Add(new MissionStatsRow("CollectSeeds", 2, 100, 200, "MISSION_CS", 2));
		}

		public MissionStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public MissionStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of MissionStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
