using UnityEngine;

/// <summary>
/// A block the runner must jump over or slide under (width x height from its bottom-left corner).
/// The first touch is reported to InGameManager.CollideObstacle; a dashing runner crashes it.
/// </summary>
public class Obstacle : Tile
{
	bool touched;

	public override void SetTile(TileSpawnController owner, TileData tileData, Vector3 localPos, int id)
	{
		touched = false;
		base.SetTile(owner, tileData, localPos, id);
	}

	protected override void Update()
	{
		if (touched)
			return;
		Player player = LivePlayer;
		if (player == null)
			return;
		Vector3 p = cachedTransform.position;
		if (player.Overlaps(p.x, p.y, p.x + width, p.y + height))
		{
			touched = true;
			InGameManager.Instance.CollideObstacle(this);
		}
	}

	public void Crash()
	{
		gameObject.SetActive(false);
	}
}
