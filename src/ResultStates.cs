/*
 * Holds one run's results as a Serializable class. The multipliers start at 1 and the dictionaries
 * and list start empty rather than null.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable()]
public class ResultStates {

	/// <summary>
	/// Starts false for each new instance.
	/// </summary>
	public	bool								resultSaved = false;
	public	int									score;				// 本次得分
	public	int									coin;				// 取得のコイン
	public	int									eventObj;			// 取得のイベントObj（イベントあり）
	public	float								runDistance;		// 進んだ距離
	public	int									stateReach;			// 到達成績
	public	float								scoreMultiple = 1;
	public	float								disExpMultiple = 1;	// Distance exp multiple after result
	public	Dictionary<string, float>			expMultipleDict = new Dictionary<string, float>();
	public	Dictionary<string, float>			coinMultipleDict = new Dictionary<string, float>();
	public	List<string>						collectPeopleList = new List<string>();
}
