/*
 * Holds the consumables table as rows built in the constructor. Both GetRow overloads turn a
 * rowIds member into its position in Rows, so rows must be added in enum order. _TYPE repeats that
 * member's name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class ConsumablesStatsRow
	{
		public string _NAME;
		public string _TYPE;
		public float _VALUE;
		public int _COST;
		public string _DESCRIPTION;
		public string _ICON;

		public ConsumablesStatsRow(string name, string type, float value, int cost, string description, string icon)
		{
			_NAME = name; _TYPE = type; _VALUE = value; _COST = cost; _DESCRIPTION = description; _ICON = icon;
		}
	}

	public class ConsumablesStats : MonoBehaviour
	{
		public enum rowIds { DASHSTART, ADDLIFE, PUPSEX, RESURRECT, EXTRAEXP };

		public List<ConsumablesStatsRow> Rows = new List<ConsumablesStatsRow>();

		public ConsumablesStats()
		{
			// name, type, value, coins, description, icon
			Rows.Add(new ConsumablesStatsRow("CON_DASHSTART_NAME", "DASHSTART", 3f, 400, "CON_DASHSTART_DESC", "CON_DASHSTART"));
			Rows.Add(new ConsumablesStatsRow("CON_ADDLIFE_NAME", "ADDLIFE", 20f, 300, "CON_ADDLIFE_DESC", "CON_ADDLIFE"));
			// PUPSEX is the only row whose value is 0.
			Rows.Add(new ConsumablesStatsRow("CON_PUPSEX_NAME", "PUPSEX", 0f, 300, "CON_PUPSEX_DESC", "CON_PUPSEX"));
			Rows.Add(new ConsumablesStatsRow("CON_RESURRECT_NAME", "RESURRECT", 30f, 500, "CON_RESURRECT_DESC", "CON_RESURRECT"));
			Rows.Add(new ConsumablesStatsRow("CON_EXTRAEXP_NAME", "EXTRAEXP", 2f, 300, "CON_EXTRAEXP_DESC", "CON_EXTRAEXP"));
		}

		public ConsumablesStatsRow GetRow(rowIds id)
		{
			// GetRow(rowIds.RESURRECT) reads index 3: value 30, cost 500.
			return Rows[(int)id];
		}

		public ConsumablesStatsRow GetRow(string id)
		{
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of ConsumablesStats");
				return null;
			}
			// A string lookup is checked against rowIds first. An unknown or wrongly cased name is
			// logged and returns null.
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
