/// <summary>
/// Entry of PowerupsData.powerUpsSets. The set's pieces are PowerupsData.tiles, which a level places
/// with a PowerUpsSet tile (TileData.info.intVal = index in LevelData.powerupsSettings).
/// </summary>
[System.Serializable]
public class PowerUpsSet
{
}
