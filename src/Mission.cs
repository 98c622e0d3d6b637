/*
 * Serializable mission built from a stats row plus a chosen reward; the row's _TYPE text must
 * match a MissionType name or Enum.Parse throws.
 */
using UnityEngine;
using GoogleFu;


[System.Serializable]
public class Mission
{
	public string missionid;
	public MissionType type;
	public int level;
	public int value;
	public MissionReward reward;
	public string desc;
	public int refreshcoins;
	public Mission(string _id, MissionStatsRow _row, MissionReward _reward)
	{
		missionid = _id;
		type = (MissionType) System.Enum.Parse(typeof(MissionType), _row._TYPE);
		level = _row._LEVEL;
		value = _row._VALUE;
		refreshcoins = _row._REFRESHCOINS;
		desc = _row._DESCRIPTION;
		reward = _reward;
	}
}
