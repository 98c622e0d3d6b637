/*
 * Holds the hamster table, with one row per hamster level built in the constructor. Row ids
 * combine _HAMSTERID with a two-digit level, and rows follow rowIds order because GetRow indexes
 * Rows by enum position. Levels rise in order within each hamster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class HamsterStatsRow
	{
		public string _HAMSTERID;
		public int _LEVEL;
		public int _GRADE;
		public string _NAME;
		public string _DESCRIPTION;
		public string _UPGRADEDESC;
		public string _SKIN;
		public string _SKILL;
		public int _COST;
		public float _TIMELIFE;
		public float _TIMECONSUMSP;
		public float _TIMEBARSIZE;
		public float _KATAEN;
		public float _KATACONSUMSP;
		public float _KATABARSIZE;
		public float _SPEED;
		public int _JUMP;
		public float _DASHSPEED;
		public float _DASHTIME;
		public float _MAGNETSIZE;

		public HamsterStatsRow(string hamsterid, int level, int grade, string name, string description, string upgradedesc, string skin, string skill, int cost, float timelife, float timeconsumsp, float timebarsize, float kataen, float kataconsumsp, float katabarsize, float speed, int jump, float dashspeed, float dashtime, float magnetsize)
		{
			// The arguments are assigned in the same order as the column comment in the
			// constructor.
			_HAMSTERID = hamsterid; _LEVEL = level; _GRADE = grade; _NAME = name; _DESCRIPTION = description; _UPGRADEDESC = upgradedesc; _SKIN = skin; _SKILL = skill; _COST = cost; _TIMELIFE = timelife; _TIMECONSUMSP = timeconsumsp; _TIMEBARSIZE = timebarsize; _KATAEN = kataen; _KATACONSUMSP = kataconsumsp; _KATABARSIZE = katabarsize; _SPEED = speed; _JUMP = jump; _DASHSPEED = dashspeed; _DASHTIME = dashtime; _MAGNETSIZE = magnetsize;
		}
	}

	public class HamsterStats : MonoBehaviour
	{
		public enum rowIds { hs01_01, hs01_02, hs01_03, hs01_04, hs01_05, hs01_06, hs02_01, hs02_02, hs02_03, hs03_01, hs03_02 };

		public List<HamsterStatsRow> Rows = new List<HamsterStatsRow>();

		public HamsterStats()
		{
			// id, level, grade, name, description, upgrade description, skin, skill, coins to next level, time life, life drain/s, time bar size, kata energy, kata drain/s, kata bar size, speed, jumps, dash speed, dash time, magnet size
			Rows.Add(new HamsterStatsRow("hs01", 1, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 500, 60f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs01", 2, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 1000, 65f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs01", 3, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 1500, 70f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs01", 4, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 2000, 75f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs01", 5, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 2500, 80f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			// The last level of each hamster has a cost of 0: hs01 level 6, hs02 level 3 and hs03
			// level 2.
			Rows.Add(new HamsterStatsRow("hs01", 6, 1, "HS01_NAME", "HS01_DESC", "HS01_UPDESC", "Joe", "", 0, 85f, 2f, 5f, 100f, 10f, 3f, 8f, 2, 16f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs02", 1, 2, "HS02_NAME", "HS02_DESC", "HS02_UPDESC", "Momo", "NONE", 800, 70f, 2f, 5f, 90f, 9f, 3f, 9f, 2, 18f, 3f, 3f));
			Rows.Add(new HamsterStatsRow("hs02", 2, 2, "HS02_NAME", "HS02_DESC", "HS02_UPDESC", "Momo", "NONE", 1600, 75f, 2f, 5f, 90f, 9f, 3f, 9f, 2, 18f, 3.5f, 3f));
			Rows.Add(new HamsterStatsRow("hs02", 3, 2, "HS02_NAME", "HS02_DESC", "HS02_UPDESC", "Momo", "NONE", 0, 80f, 2f, 5f, 90f, 9f, 3f, 9f, 2, 18f, 4f, 3f));
			Rows.Add(new HamsterStatsRow("hs03", 1, 3, "HS03_NAME", "HS03_DESC", "HS03_UPDESC", "Tofu", "NONE", 1200, 80f, 1.8f, 5f, 80f, 8f, 3f, 10f, 3, 20f, 3f, 4f));
			Rows.Add(new HamsterStatsRow("hs03", 2, 3, "HS03_NAME", "HS03_DESC", "HS03_UPDESC", "Tofu", "NONE", 0, 90f, 1.8f, 5f, 80f, 8f, 3f, 10f, 3, 20f, 3.5f, 4f));
		}

		public HamsterStatsRow GetRow(rowIds id)
		{
			// GetRow(rowIds.hs02_02) reads index 7: Momo at level 2, with a dash time of 3.5.
			return Rows[(int)id];
		}

		public HamsterStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of HamsterStats");
				return null;
			}
			// A string id such as "hs03_01" parses to index 9, the first Tofu row. An undefined id
			// is logged and returns null.
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
