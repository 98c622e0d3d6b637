/// <summary>
/// One piece to place: x and y are local to the spawner's tile root, x counted from the start of the
/// level. info carries the piece's payload: the power-up id for PowerUps (its hundreds give the
/// PowerUpsType), the TunnelType for Tunnel, the hits for Building, the set index for PowerUpsSet.
/// </summary>
[System.Serializable]
public class TileData
{
	[System.Serializable]
	public class TileInfo
	{
		public int intVal;
		public float floatVal;
		public string stringVal;
	}

	public Tile.TileType tileType;
	public float x;
	public float y;
	public float width = 1f;
	public float height = 1f;
	public bool inTunnel;
	public PathMoveManager.PathType pathType;
	public TileInfo info = new TileInfo();
}
