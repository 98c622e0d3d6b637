using UnityEngine;

/// <summary>
/// Base of the tile setting assets (LevelData, PowerupsData); each subclass declares its own tiles.
/// </summary>
public class TilesSettingData : ScriptableObject
{
}
