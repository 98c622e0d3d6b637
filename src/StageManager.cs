/*
 * Owns one tile spawner per game mode and gets player start and camera positions from each
 * spawner's root plus that mode's offsets. Init must run first: it initialises the spawners,
 * subscribes to their all-tiles-spawned events and loads level 0. While playing, player movement
 * feeds the active mode's spawner. When the normal spawner runs out of tiles, the next level's
 * data is queued and the background fades when that data differs. The level index stops at the
 * last level, so that level repeats.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public TileSpawnController normalTileSpawner;
    public TileSpawnController bonusTileSpawner;
    public TileSpawnController kataTileSpawner;

    public GameBackGroundData currentBgData;

    public Vector3 offsetNormal = Vector3.zero;
    public Vector3 offsetBonus = Vector3.zero;
    public Vector3 offsetKata = Vector3.zero;
    public Vector3 normalPlayerOffset = Vector3.zero;
    public Vector3 bonusPlayerOffset = Vector3.zero;
    public Vector3 kataPlayerOffset = Vector3.zero;

    public int currentLevel;

    public Vector3 GetPlayerStartPos (GameGlobal.GameMode mode)
    {
        switch (mode) {
        case GameGlobal.GameMode.Normal:
            // Only normal mode adds one unit upward to the start position.
            return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset + Vector3.up;
        case GameGlobal.GameMode.Bonus:
            return bonusTileSpawner.tileRoot.localPosition + bonusPlayerOffset;
        case GameGlobal.GameMode.Kata:
            return kataTileSpawner.tileRoot.localPosition + kataPlayerOffset;
        default:
            // Other modes fall back to the normal spawner but without the upward unit.
            return normalTileSpawner.tileRoot.localPosition + normalPlayerOffset;
        }
    }
	
	public Vector3 GetCamOffset (GameGlobal.GameMode mode)
    {
        switch (mode) {
        case GameGlobal.GameMode.Normal:
            return normalTileSpawner.tileRoot.localPosition + offsetNormal;
        case GameGlobal.GameMode.Bonus:
            return bonusTileSpawner.tileRoot.localPosition + offsetBonus;
        case GameGlobal.GameMode.Kata:
            return kataTileSpawner.tileRoot.localPosition + offsetKata;
        default:
            // Other modes use the normal camera offset.
            return normalTileSpawner.tileRoot.localPosition + offsetNormal;
        }
    }
	
	public void Init ()
	{
		normalTileSpawner.Init ();
        normalTileSpawner.OnAllTileSpawned += HandleOnAllNormalTileSpawned;
		
        bonusTileSpawner.Init ();
		bonusTileSpawner.OnAllTileSpawned += HandleOnAllBonusTileSpawned;
		
		kataTileSpawner.Init ();
		kataTileSpawner.OnAllTileSpawned += HandleOnAllKataTileSpawned;
		
		InitLevel ();
	}
	
	void InitLevel ()
	{
		// Always restarts at level 0.
		currentLevel = 0;
		
		LevelData normalLevelData = LevelManager.Instance.GetLevelData (currentLevel);
		
		// The background is loaded only when it differs from the current one, without the fade
		// used later.
		if (currentBgData != normalLevelData.bgData) {
			currentBgData = normalLevelData.bgData;
			InGameManager.Instance.uiController.LoadBG (currentBgData);
		}
		
        normalTileSpawner.InitLevel (normalLevelData);
        normalTileSpawner.LoadStartTile ();

        bonusTileSpawner.InitLevel (LevelManager.Instance.GetBonusLevelData ());
        bonusTileSpawner.LoadStartTile ();
		
        kataTileSpawner.InitLevel (LevelManager.Instance.GetKataLevelData ());
        kataTileSpawner.LoadStartTile ();
	}
	
	public LevelData LoadNextLevel ()
	{
        // Returns the data for currentLevel and does not advance it; HandleOnAllNormalTileSpawned
        // advances it.
        return LevelManager.Instance.GetLevelData (currentLevel);
	}
	
	public void ResetKataLevel ()
    {
        kataTileSpawner.ResetLevel ();
        kataTileSpawner.LoadStartTile ();
    }
    
    public void AddTileWhenPlayerMove (float floatValue)
    {
        // No tiles are loaded during a mode transition.
        if (InGameManager.Instance.inModeTransition)
            return;
        
        switch (InGameManager.Instance.gameMode) {
        case GameGlobal.GameMode.Normal:
            // The distance is truncated toward zero, so 12.9 becomes 12.
            normalTileSpawner.LoadTileToDis ((int)floatValue);
            break;
        case GameGlobal.GameMode.Bonus:
            bonusTileSpawner.LoadTileToDis ((int)floatValue);
            break;
        case GameGlobal.GameMode.Kata:
            kataTileSpawner.LoadTileToDis ((int)floatValue);
            break;
        }
    }
    
    void HandleOnAllNormalTileSpawned (TileSpawnController spawner)
    {
        // With 5 levels, currentLevel stops at 4, and after that the last level's data is queued
        // again.
        if (currentLevel < LevelManager.Instance.GetNumOfLevel () - 1)
            currentLevel++;
        
		LevelData normalLevelData = LevelManager.Instance.GetLevelData (currentLevel);
		spawner.SetNextLevelData (normalLevelData);
        
        if (currentBgData != normalLevelData.bgData) {
            currentBgData = normalLevelData.bgData;
            InGameManager.Instance.uiController.LoadBGWithFade (currentBgData, delegate {
            });
        }
    }
    
    void HandleOnAllBonusTileSpawned (TileSpawnController spawner)
    {
        // Bonus mode repeats the same bonus data each time.
        spawner.SetNextLevelData (LevelManager.Instance.GetBonusLevelData ());
    }
    
    /// <summary>
    /// Nothing is queued for kata; ResetKataLevel restarts it.
    /// </summary>
    void HandleOnAllKataTileSpawned (TileSpawnController spawner)
    {
    }
}
