using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Places the tiles of a LevelData under tileRoot as the reported distance (world x) comes within
/// spawnAhead of them, and removes the ones left despawnBehind behind it. When a level's tiles run
/// out the next level starts where it ended, if OnAllTileSpawned hands one over. Tiles cleared by
/// DespawnAllTile that were still ahead come back as the distance reaches them again.
/// </summary>
public class TileSpawnController : MonoBehaviour
{
	public delegate void SpawnerDelegate(TileSpawnController spawner);
	public event SpawnerDelegate OnAllTileSpawned;

	public Transform tileRoot;
	/// <summary>
	/// Templates indexed by Tile.TileType (PowerUpsSet needs none).
	/// </summary>
	public Tile[] tilePrefabs;
	public float spawnAhead = 40f;
	public float despawnBehind = 20f;
	public float safetyZoneBack = 10f;

	static int tileCount;

	LevelData startLevel;
	LevelData level;
	TileData[] tiles = new TileData[0];
	int nextTile;
	float levelStart;
	float levelLength;
	float spawnedUntil;
	float lastDistance = float.MinValue;
	List<Tile> liveTiles = new List<Tile>();
	List<KeyValuePair<TileData, Vector3>> respawnTiles = new List<KeyValuePair<TileData, Vector3>>();

	public bool IsPlaying
	{
		get
		{
			StageManager stage = InGameManager.Instance.stageManager;
			switch (InGameManager.Instance.gameMode)
			{
				case GameGlobal.GameMode.Normal:
					return stage.normalTileSpawner == this;
				case GameGlobal.GameMode.Bonus:
					return stage.bonusTileSpawner == this;
				default:
					return stage.kataTileSpawner == this;
			}
		}
	}

	public void Init()
	{
		DespawnAllTile();
		respawnTiles.Clear();
		level = null;
	}

	public void InitLevel(LevelData data)
	{
		startLevel = data;
		levelStart = 0f;
		spawnedUntil = 0f;
		SetNextLevelData(data);
	}

	public void SetNextLevelData(LevelData data)
	{
		level = data;
		nextTile = 0;
		tiles = (data != null && data.tiles != null) ? (TileData[])data.tiles.Clone() : new TileData[0];
		System.Array.Sort(tiles, (a, b) => a.x.CompareTo(b.x));
		levelLength = 0f;
		foreach (TileData t in tiles)
			levelLength = Mathf.Max(levelLength, t.x + t.width);
	}

	public void LoadStartTile()
	{
		LoadTileToDis((int)tileRoot.position.x);
	}

	public void ResetLevel()
	{
		DespawnAllTile();
		respawnTiles.Clear();
		levelStart = 0f;
		spawnedUntil = 0f;
		SetNextLevelData(startLevel);
	}

	public void LoadTileToDis(int distance)
	{
		float rootX = tileRoot.position.x;
		lastDistance = distance;
		for (int i = respawnTiles.Count - 1; i >= 0; i--)
		{
			if (rootX + respawnTiles[i].Value.x > distance + spawnAhead)
				continue;
			SpawnTile(respawnTiles[i].Key, respawnTiles[i].Value.x, respawnTiles[i].Value.y);
			respawnTiles.RemoveAt(i);
		}
		while (level != null && levelLength > 0f)
		{
			if (nextTile >= tiles.Length)
			{
				levelStart += levelLength;
				level = null;
				if (OnAllTileSpawned != null)
					OnAllTileSpawned(this);
				continue;
			}
			TileData d = tiles[nextTile];
			if (rootX + levelStart + d.x > distance + spawnAhead)
				break;
			nextTile++;
			SpawnTile(d, levelStart + d.x, d.y);
		}

		for (int i = liveTiles.Count - 1; i >= 0; i--)
		{
			Tile t = liveTiles[i];
			if (t == null)
				liveTiles.RemoveAt(i);
			else if (t.cachedTransform.position.x + t.width < distance - despawnBehind)
			{
				liveTiles.RemoveAt(i);
				Destroy(t.gameObject);
			}
		}
	}

	/// <summary>
	/// Hazard-free ground from a little behind the runner to the end of what was already placed
	/// (the stage may have been cleared while the runner was away).
	/// </summary>
	public void AddSafetyZone()
	{
		float px = InGameManager.Instance.currentPlayer.cachedTransform.position.x - tileRoot.position.x;
		TileData ground = new TileData();
		ground.x = px - safetyZoneBack;
		ground.width = Mathf.Max(spawnedUntil, px + spawnAhead) - ground.x;
		SpawnTile(ground, ground.x, 0f);
	}

	public void DespawnAllTile()
	{
		foreach (Tile t in liveTiles)
		{
			if (t == null)
				continue;
			if (t.gameObject.activeSelf && t.cachedTransform.position.x + t.width >= lastDistance)
				respawnTiles.Add(new KeyValuePair<TileData, Vector3>(t.Data, t.SpawnPosition));
			Destroy(t.gameObject);
		}
		liveTiles.Clear();
	}

	void SpawnTile(TileData d, float x, float y)
	{
		if (d.tileType == Tile.TileType.PowerUpsSet)
		{
			foreach (TileData piece in level.powerupsSettings[d.info.intVal].tiles)
				SpawnTile(piece, x + piece.x, y + piece.y);
			return;
		}
		Tile tile = Instantiate(tilePrefabs[(int)d.tileType]) as Tile;
		tile.cachedTransform.parent = tileRoot;
		tile.SetTile(this, d, new Vector3(x, y, 0f), ++tileCount);
		liveTiles.Add(tile);
		spawnedUntil = Mathf.Max(spawnedUntil, x + d.width);
	}
}
