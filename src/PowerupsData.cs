/*
 * Tile settings extended with powerup sets and their tile definitions.
 */
using UnityEngine;

public class PowerupsData : TilesSettingData
{
	public PowerUpsSet[] powerUpsSets;
	public TileData[] tiles;
}
