using UnityEngine;

/// <summary>
/// A tunnel mouth at its position, width long. A runner reaching the mouth on the ground is handed
/// to InGameManager.PlayerEnterTunnel with the world path through it: Normal arches over to the
/// far end, Sky climbs away to the sky bonus, Underground dips under the ground.
/// </summary>
public class Tunnel : Tile
{
	public enum TunnelType
	{
		Normal,
		Sky,
		Underground
	}

	public TunnelType type;
	bool used;

	public override void SetTile(TileSpawnController owner, TileData tileData, Vector3 localPos, int id)
	{
		used = false;
		type = (TunnelType)tileData.info.intVal;
		base.SetTile(owner, tileData, localPos, id);
	}

	protected override void Update()
	{
		Player player = LivePlayer;
		if (used || player == null || player.CurrentState == GameGlobal.PlayerState.TUNNELING)
			return;
		Vector3 p = cachedTransform.position;
		Vector3 pp = player.cachedTransform.position;
		if (pp.x >= p.x && pp.x <= p.x + 1f && pp.y < p.y + 2f)
		{
			InGameManager.Instance.PlayerEnterTunnel(GetPath(p), type);
			// A dashing runner is turned away and may still enter further along the mouth.
			used = player.CurrentState == GameGlobal.PlayerState.TUNNELING;
		}
	}

	Vector3[] GetPath(Vector3 p)
	{
		float rise = type == TunnelType.Sky ? 6f : (type == TunnelType.Normal ? 3f : -3f);
		float end = type == TunnelType.Sky ? 12f : 0f;
		return new Vector3[] { p, new Vector3(p.x + width * 0.5f, p.y + rise, p.z), new Vector3(p.x + width, p.y + end, p.z) };
	}
}
