/*
 * Serializable reward: its reward row ID, currency type and amount.
 */
using UnityEngine;
[System.Serializable]
public class MissionReward
{
	public string missionid;
	public MissionRewardType type;
	public int value;
	public MissionReward(string _id, MissionRewardType _type, int _value)
	{
		missionid = _id;
		type = _type;
		value = _value;
	}
}
