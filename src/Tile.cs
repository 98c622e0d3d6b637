using UnityEngine;

/// <summary>
/// A placed piece. Ground holds the runner up where it stands over it; a Region is the inside of a
/// pit, and a runner that drops below its line enters it. Other pieces derive from this.
/// </summary>
public class Tile : MonoBehaviour
{
	public enum TileType
	{
		Ground,
		Region,
		Obstacle,
		PowerUps,
		Tunnel,
		Building,
		PowerUpsSet
	}

	public int tileID;
	public TileType tileType;
	public float width = 1f;
	public float height = 1f;

	protected TileData data;
	protected TileSpawnController spawner;
	Transform _cachedTransform;
	Vector3 spawnPosition;
	bool inRegion;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	public TileData Data { get { return data; } }
	public Vector3 SpawnPosition { get { return spawnPosition; } }

	public virtual void SetTile(TileSpawnController owner, TileData tileData, Vector3 localPos, int id)
	{
		spawner = owner;
		data = tileData;
		tileType = tileData.tileType;
		width = tileData.width;
		height = tileData.height;
		tileID = id;
		inRegion = false;
		spawnPosition = localPos;
		cachedTransform.localPosition = localPos;
		gameObject.SetActive(true);
	}

	/// <summary>
	/// Pieces act only while their own stage is the one being played.
	/// </summary>
	protected bool IsLive
	{
		get { return spawner == null || spawner.IsPlaying; }
	}

	protected Player LivePlayer
	{
		get
		{
			Player player = InGameManager.Instance.currentPlayer;
			return (IsLive && player != null && player.enabled) ? player : null;
		}
	}

	protected virtual void Update()
	{
		Player player = LivePlayer;
		if (player == null)
			return;
		Vector3 p = cachedTransform.position;
		Vector3 pp = player.cachedTransform.position;
		bool over = pp.x >= p.x && pp.x <= p.x + width;
		if (tileType == TileType.Ground)
		{
			if (over)
				player.Support(p.y);
		}
		else if (tileType == TileType.Region)
		{
			// Entered once per drop below the line; leaving the band re-arms it.
			bool inside = over && pp.y < p.y && pp.y > p.y - 8f;
			if (inside && !inRegion && !InGameManager.Instance.inModeTransition)
			{
				inRegion = true;
				InGameManager.Instance.PlayerEnterRegion(this);
			}
			else if (!inside)
				inRegion = false;
		}
	}
}
