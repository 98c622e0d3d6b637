/*
 * Serialized level settings: power-ups, tile sprites, background, extra prefabs and tiles.
 */
using UnityEngine;

public class LevelData : TilesSettingData {
	public PowerupsData[] powerupsSettings;
	
	public tk2dSpriteCollectionData tileSpColData;
	
	public GameBackGroundData bgData;
	
	public Tile[] extraPrefabs;
	
	public TileData[] tiles;
}
