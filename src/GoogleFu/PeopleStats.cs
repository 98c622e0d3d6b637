/*
 * Holds the table of people that can appear, each with a skin, a building exit type, a spawn
 * weight that grows with each building, a one-per-run flag and a required rank. Rows are read by
 * rowIds position or by exact name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class PeopleStatsRow
	{
		public string _ID;
		public string _SKIN;
		public int _TYPE;
		public int _RATE;
		public int _RATEINC;
		public bool _UNIQUE;
		public int _LEVELREQ;

		public PeopleStatsRow(string id, string skin, int type, int rate, int rateinc, bool unique, int levelreq)
		{
			_ID = id; _SKIN = skin; _TYPE = type; _RATE = rate; _RATEINC = rateinc; _UNIQUE = unique; _LEVELREQ = levelreq;
		}
	}

	public class PeopleStats : MonoBehaviour
	{
		public enum rowIds { PPL_01, PPL_02, PPL_03, PPL_04, PPL_05 };

		public List<PeopleStatsRow> Rows = new List<PeopleStatsRow>();

		public PeopleStats()
		{
			// id, skin, type (building exit point), spawn weight, weight added per building, one per run, rank needed
			Rows.Add(new PeopleStatsRow("PPL_01", "Citizen01", 0, 50, 0, false, 1));
			Rows.Add(new PeopleStatsRow("PPL_02", "Citizen02", 0, 30, 2, false, 1));
			Rows.Add(new PeopleStatsRow("PPL_03", "Athlete01", 1, 15, 2, false, 1));
			Rows.Add(new PeopleStatsRow("PPL_04", "Athlete02", 1, 10, 1, false, 2));
			// PPL_05 is the only unique row and the only one needing rank 3.
			Rows.Add(new PeopleStatsRow("PPL_05", "Hero01", 2, 2, 1, true, 3));
		}

		public PeopleStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public PeopleStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of PeopleStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
