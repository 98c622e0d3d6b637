/*
 * Each frame the collectible first moves, toward its magnet target if one is set and otherwise
 * along an optional path, then tests the player's box against a square of side pickSize around
 * itself. A hit hands it to InGameManager.PickPowerUps; otherwise, when the player's magnet is on
 * and reaches it, InGameManager.PullPowerUps is asked once. SetType and SetTileWithFixedPosition
 * both call ResetState and reactivate the object, so a reused copy starts unpicked, with no
 * target, at the path start and with its collider on. Disappear sets picked, which stops Update
 * from moving or picking it until the next setup.
 */
using UnityEngine;

/// <summary>
/// A collectible. Its type comes from its power-up id: the hundreds of igpID are the PowerUpsType
/// (coins 1-99, seed 101, dash 201, ...). On contact it hands itself to InGameManager.PickPowerUps;
/// inside the runner's magnet it asks InGameManager.PullPowerUps and then flies to the runner.
/// It may ride a PathMoveData (rain drops); pooled copies are set up again on every use.
/// </summary>
public class PowerUps : Tile
{
	/// <summary>
	/// The order of the members is the hundreds digit of an id, so inserting or reordering one
	/// changes the type of every id after it.
	/// </summary>
	public enum PowerUpsType
	{
		COIN,
		SEED,
		DASH,
		DASH_SK,
		MAGNET,
		MAGNET_SK,
		RANDOM,
		LIFE,
		TIMEFREEZE,
		RAIN,
		R_CHAR
	}

	public PowerUpsType type;
	public int igpID;
	public int value;
	public string spriteName;
	public bool inTunnel;
	public float speed = 1f;
	public float pathScale = 1f;
	public bool loop;
	public bool pinpong;
	public float pickSize = 1f;

	Collider2D _cachedCollider;
	bool picked;
	Transform magnetTarget;
	float flySpeed;
	PathMoveData pathData;
	float pathT;
	float pathDir;

	public Collider2D cachedCollider
	{
		get
		{
			// When the object has no Collider2D, a BoxCollider2D is added on first access; Update
			// uses only its enabled flag, as the switch for pickups.
			if (_cachedCollider == null)
			{
				_cachedCollider = GetComponent<Collider2D>();
				if (_cachedCollider == null)
					_cachedCollider = gameObject.AddComponent<BoxCollider2D>();
			}
			return _cachedCollider;
		}
	}

	public static PowerUpsType GetTypeOfID(int id)
	{
		// Integer division truncates: 250 / 100 = 2, which gives DASH, and 1 to 99 give 0, which
		// is COIN; ids of 1100 and above give values outside the enum.
		return (PowerUpsType)(id / 100);
	}

	public void SetType(int id, int coinValue, string sprite)
	{
		igpID = id;
		type = GetTypeOfID(id);
		value = coinValue;
		spriteName = sprite;
		ResetState();
		// pathData is cleared after the reset, so a copy set up here never moves on a path, even
		// if it rode one before.
		pathData = null;
		gameObject.SetActive(true);
	}

	public override void SetTile(TileSpawnController owner, TileData tileData, Vector3 localPos, int id)
	{
		base.SetTile(owner, tileData, localPos, id);
		// The position already on the transform after the base call is passed in, so any path
		// starts from it.
		SetTileWithFixedPosition(tileData, cachedTransform.position);
	}

	public void SetTileWithFixedPosition(TileData tileData, Vector3 worldPos)
	{
		data = tileData;
		igpID = tileData.info.intVal;
		type = GetTypeOfID(igpID);
		spriteName = tileData.info.stringVal;
		inTunnel = tileData.inTunnel;
		cachedTransform.position = worldPos;
		ResetState();
		// With PathType.NONE there is no path; otherwise the manager builds one from the start
		// position and pathScale.
		pathData = tileData.pathType == PathMoveManager.PathType.NONE ? null
			: InGameManager.Instance.pathMoveManager.GetPathMoveData(tileData.pathType, worldPos, pathScale);
		gameObject.SetActive(true);
	}

	void ResetState()
	{
		picked = false;
		magnetTarget = null;
		pathT = 0f;
		pathDir = 1f;
		cachedCollider.enabled = true;
	}

	public void PlayMagneticAnimation(Transform player, bool playerDashing)
	{
		magnetTarget = player;
		// Clearing pathData stops path motion for good until the next setup; a dashing player gets
		// twice the fly speed, 40 instead of 20 units per second.
		pathData = null;
		flySpeed = playerDashing ? 40f : 20f;
	}

	public void Disappear()
	{
		picked = true;
		magnetTarget = null;
		gameObject.SetActive(false);
	}

	protected override void Update()
	{
		if (picked)
			return;
		float dt = Time.deltaTime;
		Vector3 p = cachedTransform.position;
		if (magnetTarget != null)
		{
			// The target is one unit above the player's transform, the same point the magnet range
			// is measured from below.
			Vector3 to = magnetTarget.position + Vector3.up;
			float dx = to.x - p.x, dy = to.y - p.y;
			float dist = Mathf.Sqrt(dx * dx + dy * dy);
			// step is the share of the remaining distance covered this frame: speed 20, dt 0.02
			// and dist 2 give 0.2, a move of 0.4 units; the cap at 1 lands it exactly once it is
			// close, and the 0.001 floor avoids dividing by zero.
			float step = Mathf.Min(1f, flySpeed * dt / Mathf.Max(dist, 0.001f));
			p = Vector3.Lerp(p, to, step);
			cachedTransform.position = p;
		}
		else if (pathData != null)
			p = MoveOnPath(dt);

		if (!cachedCollider.enabled)
			return;
		Player player = LivePlayer;
		if (player == null)
			return;
		float half = pickSize * 0.5f;
		// With pickSize 1 the square runs from p - 0.5 to p + 0.5 on both axes.
		if (player.Overlaps(p.x - half, p.y - half, p.x + half, p.y + half))
		{
			InGameManager.Instance.PickPowerUps(this);
			// Returning here keeps a picked collectible from also being pulled in the same frame.
			return;
		}
		// The null check asks for a pull only once per setup; the distance is compared squared
		// against MagnetSize, so no square root is needed.
		if (magnetTarget == null && player.MagnetActived)
		{
			Vector3 pp = player.cachedTransform.position;
			float dx = pp.x - p.x, dy = pp.y + 1f - p.y;
			if (dx * dx + dy * dy <= player.MagnetSize * player.MagnetSize)
				InGameManager.Instance.PullPowerUps(this);
		}
	}

	Vector3 MoveOnPath(float dt)
	{
		// With speed 1, pathT crosses the whole path in one second, backwards while pathDir is -1.
		pathT += dt * speed * pathDir;
		if (pathT >= 1f || pathT <= 0f)
		{
			// At an end, ping-pong reverses direction and the clamp holds pathT at the end, a
			// plain loop wraps by one (1.02 becomes 0.02), and without loop the clamp stops at 1.
			if (loop && pinpong)
				pathDir = -pathDir;
			else if (loop)
				pathT -= pathDir;
			pathT = Mathf.Max(0f, Mathf.Min(1f, pathT));
		}
		float t = Spline.Ease(pathT, pathData.easingType, true, true);
		Vector3 p = pathData.isCurve ? Spline.Interp(pathData.movePath, t) : Line.Interp(pathData.movePath, t);
		cachedTransform.position = p;
		// A path that does not loop is dropped once it reaches its end, so the collectible stays
		// at the last point.
		if (!loop && pathT >= 1f)
			pathData = null;
		return p;
	}
}
