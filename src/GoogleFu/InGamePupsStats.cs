/*
 * Holds a fixed table of pickup stats, one row per coin size or power-up, built in the constructor
 * and read through GetRow. Both lookups index Rows by the position of a rowIds value, so the enum
 * and the Add calls must keep the same order and count; adding a row without its enum entry in the
 * same place shifts every later lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{
	[Serializable]
	public class InGamePupsStatsRow
	{
		public int _ID;
		public float _KATAEN;
		public float _SCORE;
		public int _COIN;
		public float _VALUE;
		public string _ICON;

		public InGamePupsStatsRow(int id, float kataen, float score, int coin, float value, string icon)
		{
			_ID = id; _KATAEN = kataen; _SCORE = score; _COIN = coin; _VALUE = value; _ICON = icon;
		}
	}

	public class InGamePupsStats : MonoBehaviour
	{
		/// <summary>
		/// Thirteen names for the thirteen rows below, in the same order: SEED is 3, so
		/// GetRow(rowIds.SEED) returns the row with ID 101.
		/// </summary>
		public enum rowIds { COIN_S, COIN_M, COIN_L, SEED, DASH, DASH_SK, MAGNET, MAGNET_SK, RANDOM, LIFE, TIMEFREEZE, RAIN, R_CHAR };

		public List<InGamePupsStatsRow> Rows = new List<InGamePupsStatsRow>();

		public InGamePupsStats()
		{
			// igpID (hundreds = PowerUps.PowerUpsType), kata energy, score, coins, value (time or amount), icon
			Rows.Add(new InGamePupsStatsRow(1, 0f, 0f, 1, 0f, "COIN_1"));
			Rows.Add(new InGamePupsStatsRow(2, 0f, 0f, 5, 0f, "COIN_2"));
			Rows.Add(new InGamePupsStatsRow(3, 0f, 0f, 10, 0f, "COIN_3"));
			Rows.Add(new InGamePupsStatsRow(101, 2f, 10f, 0, 0f, "PUP_SEED"));
			Rows.Add(new InGamePupsStatsRow(201, 0f, 5f, 0, 0f, "PUP_DASH"));
			Rows.Add(new InGamePupsStatsRow(301, 0f, 0f, 0, 3f, "PUP_DASH"));
			Rows.Add(new InGamePupsStatsRow(401, 0f, 5f, 0, 0f, "PUP_MAGNET"));
			Rows.Add(new InGamePupsStatsRow(501, 0f, 0f, 0, 5f, "PUP_MAGNET"));
			Rows.Add(new InGamePupsStatsRow(601, 0f, 5f, 0, 3f, "PUP_RANDOM"));
			Rows.Add(new InGamePupsStatsRow(701, 0f, 5f, 0, 10f, "PUP_LIFE"));
			Rows.Add(new InGamePupsStatsRow(801, 0f, 5f, 0, 3f, "PUP_TIMEFREEZE"));
			Rows.Add(new InGamePupsStatsRow(901, 0f, 5f, 0, 2f, "PUP_RAIN"));
			Rows.Add(new InGamePupsStatsRow(1001, 0f, 5f, 0, 0f, "PUP_R_CHAR"));
		}

		public InGamePupsStatsRow GetRow(rowIds id)
		{
			return Rows[(int)id];
		}

		public InGamePupsStatsRow GetRow(string id)
		{
			// Enum.IsDefined matches names exactly, so "seed" or any unknown name logs an error
			// and returns null, which callers must handle.
			if (!Enum.IsDefined(typeof(rowIds), id))
			{
				Debug.LogError(id + " is not a row of InGamePupsStats");
				return null;
			}
			return Rows[(int)Enum.Parse(typeof(rowIds), id)];
		}
	}
}
