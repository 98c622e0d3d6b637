/*
 * Lazily created singleton that loads the level list asset from Resources on first access; if the
 * load fails, every getter returns 0 or null instead of reading it.
 */
using UnityEngine;

public class LevelManager {
	
	private static LevelManager _inst;
	public static LevelManager Instance
	{
		get
		{
			// The first access both creates the instance and attempts the load, so callers never
			// get an instance that has not tried loading.
			if(_inst == null)
			{
				_inst = new LevelManager();
				_inst.InitLevelManager();
			}
			return _inst;
		}
	}
	
	private LevelListData _levelList;
	private bool _initialized = false;
	private void InitLevelManager()
	{
		_levelList = Resources.Load(GameGlobal.LEVEL_FOLDER_PATH + GameGlobal.LEVEL_LIST_ASSET_NAME, typeof(LevelListData)) as LevelListData;
		if(_levelList != null)
		{
			_initialized = true;
		}
	}

	public int GetNumOfLevel()
	{
		if(_initialized)
		{
			return _levelList.levelReferenceList.Length;
		}
		return 0;
	}
	
	public LevelData GetLevelData(int idx)
	{
		if(_initialized)
		{
			// Indices at or past the list length return null.
			if(idx < _levelList.levelReferenceList.Length)
			{
				return _levelList.levelReferenceList[idx];
			}
			return null;
		}
		return null;
	}
	
	public LevelData GetBonusLevelData()
	{
		if(_initialized)
		{
			return _levelList.bonusReference;
		}
		return null;
	}
	
	public LevelData GetKataLevelData()
	{
		if(_initialized)
		{
			return _levelList.kataReference;
		}
		return null;
	}
}
