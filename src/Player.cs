/*
 * Moves the runner each frame by its own physics: horizontal speed from the current state,
 * vertical speed under gravity, and landing on the highest ground reported through Support since
 * the last frame. A path set by MovePlayerPosOnPath takes over the position until it ends and
 * fires its callback once. Update counts down the dash, magnet, slide, hit and revive timers and
 * recomputes movement states, while special states stay until their own methods change them.
 * Listeners hear of position and speed only when they change.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The runner. It moves itself: runs right at its speed, jumps and falls under gravity, and stands
/// on the Ground tiles that report support under it. Pieces test their overlap with its body box
/// (feet at the position, bodyWidth wide, bodyHeight tall, half as tall while sliding).
/// </summary>
public class Player : MonoBehaviour
{
	public event GameDelegate.FloatDelegate OnPlayerMove;
	public event GameDelegate.FloatDelegate OnSpeedChange;
	public event GameDelegate.VoidDelegate OnTimeOver;

	public float gravity = 60f;
	public float maxFallSpeed = 30f;
	public float jumpSpeed = 18f;
	public float slideTime = 0.6f;
	public float hitTime = 0.8f;
	public float hitSpeedRate = 0.5f;
	public float reviveTime = 2f;
	public float mutationTime = 1f;
	public float bodyWidth = 1f;
	public float bodyHeight = 2f;

	HamsterData data = new HamsterData();
	Transform _cachedTransform;
	GameGlobal.PlayerState state = GameGlobal.PlayerState.FALLING;
	float vy;
	int jumpCount;
	bool grounded;
	bool sliding;
	bool slideHeld;
	float slideTimer;
	/// <summary>
	/// Set by Support and cleared at the end of each Update, so a Ground tile must report again
	/// every frame to hold the runner up.
	/// </summary>
	bool supported;
	float supportY;
	float stateTimer;
	float dashTimer;
	bool ultra;
	float magnetTimer;
	float lastSpeedFactor = -1f;
	float lastX = float.MinValue;
	bool timeOver;
	bool timeOverRaised;
	bool enterBonus;

	Vector3[] path;
	float pathTime;
	float pathDuration;
	GameDelegate.VoidDelegate pathEnd;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	public GameGlobal.PlayerState CurrentState { get { return state; } }
	public bool Dashing { get { return dashTimer > 0f; } }
	public bool ultraDashing { get { return ultra && dashTimer > 0f; } }
	public float maxDashSpeed { get { return Mathf.Max(data.dashSpeed, data.runSpeed); } }
	public bool MagnetActived { get { return magnetTimer > 0f; } }
	public float MagnetSize { get { return Mathf.Max(data.magnetSize, GameStateManager.Instance.CurrentStates.magnetSize); } }
	public bool EnterBonus { get { return enterBonus; } set { enterBonus = value; } }

	public bool TimeOver
	{
		get { return timeOver; }
		set
		{
			timeOver = value;
			if (!value)
				timeOverRaised = false;
		}
	}

	float CurrentSpeed
	{
		get
		{
			if (state == GameGlobal.PlayerState.EXPIRE || state == GameGlobal.PlayerState.TUNNELING || state == GameGlobal.PlayerState.KATA)
				return 0f;
			if (Dashing)
				return maxDashSpeed;
			// In HIT the speed is scaled, so runSpeed 8 with hitSpeedRate 0.5 gives 4.
			return state == GameGlobal.PlayerState.HIT ? data.runSpeed * hitSpeedRate : data.runSpeed;
		}
	}

	public void Init(HamsterData hamsterData)
	{
		data = hamsterData;
		state = GameGlobal.PlayerState.FALLING;
		vy = 0f;
		jumpCount = 0;
		dashTimer = 0f;
		magnetTimer = 0f;
		ultra = false;
		timeOver = false;
		timeOverRaised = false;
		path = null;
		pathEnd = null;
		gameObject.SetActive(true);
	}

	void Update()
	{
		float dt = Time.deltaTime;
		// Raised once per time over: EXPIRE, the death sound and OnTimeOver happen on the first
		// frame only, until setting TimeOver false re-arms it.
		if (timeOver && !timeOverRaised)
		{
			timeOverRaised = true;
			state = GameGlobal.PlayerState.EXPIRE;
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.DEATH);
			if (OnTimeOver != null)
				OnTimeOver();
		}

		if (dashTimer > 0f)
		{
			dashTimer -= dt;
			if (dashTimer <= 0f)
				ultra = false;
		}
		if (magnetTimer > 0f)
			magnetTimer -= dt;
		if (slideTimer > 0f)
			slideTimer -= dt;
		sliding = slideHeld || slideTimer > 0f;
		if (stateTimer > 0f)
		{
			stateTimer -= dt;
			if (stateTimer <= 0f && (state == GameGlobal.PlayerState.HIT || state == GameGlobal.PlayerState.REVIVE))
				state = GameGlobal.PlayerState.RUN;
		}

		Vector3 pos = cachedTransform.position;
		if (path != null)
		{
			pathTime += dt;
			float t = Mathf.Min(pathTime / pathDuration, 1f);
			pos = Spline.Interp(path, t);
			cachedTransform.position = pos;
			if (t >= 1f)
				FinishPath();
		}
		else if (state != GameGlobal.PlayerState.TUNNELING)
		{
			pos.x += CurrentSpeed * dt;
			vy = Mathf.Max(vy - gravity * dt, -maxFallSpeed);
			// A dash carries the runner over gaps: it does not drop while dashing.
			if (Dashing && vy < 0f && !supported)
				vy = 0f;
			pos.y += vy * dt;
			// Landing snaps to the ground top when falling and between 0.05 above and 1.1 below
			// it; with supportY 0, a y of -0.5 snaps to 0, but -1.5 keeps falling.
			if (supported && vy <= 0f && pos.y <= supportY + 0.05f && pos.y >= supportY - 1.1f)
			{
				pos.y = supportY;
				vy = 0f;
				jumpCount = 0;
				grounded = true;
			}
			else
				grounded = false;
			cachedTransform.position = pos;
		}
		supported = false;

		switch (state)
		{
			case GameGlobal.PlayerState.RUN:
			case GameGlobal.PlayerState.JUMP:
			case GameGlobal.PlayerState.SLIDE:
			case GameGlobal.PlayerState.FALLING:
			case GameGlobal.PlayerState.LANDING:
				// Only the movement states are recomputed here, and a LANDING state turns into
				// RUN, SLIDE, JUMP or FALLING.
				state = grounded ? (sliding ? GameGlobal.PlayerState.SLIDE : GameGlobal.PlayerState.RUN)
					: (vy > 0f ? GameGlobal.PlayerState.JUMP : GameGlobal.PlayerState.FALLING);
				break;
		}

		// The factor is speed over run speed, such as 0.5 while hit or 0 while tunnelling; a run
		// speed of 0 gives 0 instead of a division.
		float factor = data.runSpeed > 0f ? CurrentSpeed / data.runSpeed : 0f;
		if (factor != lastSpeedFactor)
		{
			lastSpeedFactor = factor;
			if (OnSpeedChange != null)
				OnSpeedChange(factor);
		}
		if (pos.x != lastX)
		{
			lastX = pos.x;
			if (OnPlayerMove != null)
				OnPlayerMove(pos.x);
		}
	}

	public void UpdateControlState(bool firstButton, bool pressed)
	{
		// A tap slides for slideTime; holding the button keeps the slide going.
		if (!firstButton)
			slideHeld = pressed;
		// The hold flag above is updated even when the press is ignored here, so releasing always
		// ends a held slide.
		if (!pressed || path != null || state == GameGlobal.PlayerState.EXPIRE
			|| state == GameGlobal.PlayerState.TUNNELING || state == GameGlobal.PlayerState.KATA)
			return;

		if (firstButton)
		{
			// Max keeps at least one jump even if maxJump is 0; with maxJump 2 the runner can jump
			// again in the air, and landing resets the count.
			if (jumpCount < Mathf.Max(1, data.maxJump))
			{
				jumpCount++;
				vy = jumpSpeed;
				grounded = false;
				AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.JUMP);
				InGameManager.Instance.PlayerJump();
			}
		}
		else
		{
			slideTimer = slideTime;
			sliding = true;
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.SLIDE);
			// Sliding in the air drops the runner down at once.
			if (!grounded)
				vy = Mathf.Min(vy, -jumpSpeed);
		}
	}

	/// <summary>
	/// Called by a Ground tile the runner is over this frame.
	/// </summary>
	public void Support(float topY)
	{
		// The first report in a frame always sets the height and later ones only raise it, so the
		// highest tile under the runner wins.
		if (!supported || topY > supportY)
			supportY = topY;
		supported = true;
	}

	public bool Overlaps(float x0, float y0, float x1, float y1)
	{
		Vector3 p = cachedTransform.position;
		// With the runner at (0, 0), width 1 and height 2, the box spans x -0.5 to 0.5 and y 0 to
		// 2, or y 0 to 1 when sliding on the ground; edges that only touch do not count.
		float h = (sliding && grounded) ? bodyHeight * 0.5f : bodyHeight;
		return p.x + bodyWidth * 0.5f > x0 && p.x - bodyWidth * 0.5f < x1 && p.y + h > y0 && p.y < y1;
	}

	public void Dash(float extraTime)
	{
		Dash(data.dashTime, extraTime, false);
	}

	public void Dash(float time, float extraTime, bool ultraDash)
	{
		// A new dash never shortens the one running: 1 s left and a 3 s dash gives 3 s; ultra is
		// ORed in, so a plain dash keeps an ultra dash ultra.
		dashTimer = Mathf.Max(dashTimer, time + extraTime);
		ultra |= ultraDash;
	}

	public void UltraDash(float seconds)
	{
		Dash(seconds, 0f, true);
	}

	/// <summary>
	/// extend adds the time to what is left instead of restarting; active false ends the magnet.
	/// </summary>
	public void Magnet(float time, bool extend, bool active)
	{
		// With 2 s left and time 5, extending gives 7 while a fresh start gives 5; the Max with 0
		// drops any negative leftover from the countdown.
		if (!active)
			magnetTimer = 0f;
		else
			magnetTimer = extend ? Mathf.Max(magnetTimer, 0f) + time : Mathf.Max(magnetTimer, time);
	}

	public void EnterTunnel()
	{
		state = GameGlobal.PlayerState.TUNNELING;
		vy = 0f;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.TUNNEL);
	}

	public void ExitTunnel()
	{
		if (state == GameGlobal.PlayerState.TUNNELING)
			state = GameGlobal.PlayerState.FALLING;
		vy = 0f;
	}

	/// <summary>
	/// Moves through the world points at speed (the whole path takes at least a quarter second per
	/// section) and then calls onEnd once.
	/// </summary>
	public void MovePlayerPosOnPath(Vector3[] points, float speed, GameDelegate.VoidDelegate onEnd)
	{
		// A running path is finished first so its callback is not lost, and fewer than two points
		// call onEnd at once with no movement.
		if (path != null)
			FinishPath();
		if (points == null || points.Length < 2)
		{
			if (onEnd != null)
				onEnd();
			return;
		}
		float length = 0f;
		for (int i = 1; i < points.Length; i++)
		{
			float dx = points[i].x - points[i - 1].x, dy = points[i].y - points[i - 1].y;
			length += Mathf.Sqrt(dx * dx + dy * dy);
		}
		path = points;
		pathTime = 0f;
		// Three points with segments 4 and 3 at speed 20 take 0.35 s by length, raised to the 0.5
		// s floor; a speed of 0 gives the floor alone.
		pathDuration = Mathf.Max(speed > 0f ? length / speed : 0f, 0.25f * (points.Length - 1));
		pathEnd = onEnd;
	}

	void FinishPath()
	{
		cachedTransform.position = path[path.Length - 1];
		GameDelegate.VoidDelegate end = pathEnd;
		// path and pathEnd are cleared before end runs, so the callback can start a new path
		// without it being wiped.
		path = null;
		pathEnd = null;
		vy = 0f;
		if (end != null)
			end();
	}

	public void Falling()
	{
		state = GameGlobal.PlayerState.FALLING;
		vy = 0f;
		grounded = false;
	}

	public void Hit()
	{
		state = GameGlobal.PlayerState.HIT;
		stateTimer = hitTime;
	}

	public void Expire()
	{
		state = GameGlobal.PlayerState.EXPIRE;
		dashTimer = 0f;
	}

	public void Revive()
	{
		TimeOver = false;
		state = GameGlobal.PlayerState.REVIVE;
		stateTimer = reviveTime;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.REVIVE);
	}

	public bool CheckCrash()
	{
		return Dashing;
	}

	public bool CheckHit()
	{
		// The runner takes no hit while dashing, already hit or reviving, tunnelling, expired or
		// in giant form.
		return !Dashing && state != GameGlobal.PlayerState.HIT && state != GameGlobal.PlayerState.REVIVE
			&& state != GameGlobal.PlayerState.TUNNELING && state != GameGlobal.PlayerState.EXPIRE
			&& state != GameGlobal.PlayerState.KATA;
	}

	public void StartKataMutation(GameDelegate.VoidDelegate done)
	{
		// A path in progress ends here, so its callback still runs once.
		if (path != null)
			FinishPath();
		state = GameGlobal.PlayerState.KATA;
		dashTimer = 0f;
		StartCoroutine(Morph(1f, 1.5f, mutationTime, done));
	}

	public void EndKataRecovery(GameDelegate.VoidDelegate done)
	{
		// Recovery morphs back in half the mutation time and sets FALLING before done, so the
		// runner drops back onto the ground.
		StartCoroutine(Morph(1.5f, 1f, mutationTime * 0.5f, delegate() {
			state = GameGlobal.PlayerState.FALLING;
			done();
		}));
	}

	IEnumerator Morph(float fromScale, float toScale, float time, GameDelegate.VoidDelegate done)
	{
		float t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime / time;
			cachedTransform.localScale = Vector3.one * Mathf.Lerp(fromScale, toScale, t);
			yield return null;
		}
		done();
	}
}
