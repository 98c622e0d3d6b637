/*
 * Asset holding the level references in play order, plus a separate bonus level and kata level.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelListData : ScriptableObject {
	
	public LevelData[] levelReferenceList;
	public LevelData bonusReference;
	public LevelData kataReference;
	public void AddLevel(LevelData levelData, int levelIdx)
	{
		List<LevelData> levelList = new List<LevelData>();
		if(levelReferenceList != null && levelReferenceList.Length > 0)
		{
			levelList.AddRange(levelReferenceList);
		}
		
		// An index inside the list overwrites that slot; any larger index appends, so with 3
		// levels index 5 lands at 3.
		if(levelIdx >= levelList.Count)
		{
			levelList.Add(levelData);
		}
		else
		{
			levelList[levelIdx] = levelData;
		}
		levelReferenceList = levelList.ToArray();
	}
}
