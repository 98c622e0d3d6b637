/*
 * Drives the giant form through a bit-flag state: it walks right only while MOVE is set and
 * BLOCKED is not, freezes while TRANS is set, and widens its reach while HOOK is set. A building
 * calls EncounterBuilding, takes banked strikes through TakeStrike, and calls PassBuilding when it
 * falls. StartMutation grows the giant in and sets MOVE when done; StartRecovery shrinks it away
 * and cancels any running coroutine. Caught people are eaten and paid out as coins through Digest.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The giant (kata) form. It walks right on its own; a building stops it (BLOCKED) until the
/// building is crashed, and while blocked it strikes every attackInterval seconds and on every
/// button press. Unblocked, a press hooks (a longer reach for hookTime). People within reach are
/// caught, eaten (OnDigestPeople) and pooped out as coins (OnPoopCoin).
/// </summary>
public class KataPlayer : MonoBehaviour
{
	/// <summary>
	/// The same flags as GameGlobal.KataPlayerState.
	/// </summary>
	public enum KataPlayerState
	{
		MOVE = (int)GameGlobal.KataPlayerState.MOVE,
		HOOK = (int)GameGlobal.KataPlayerState.HOOK,
		BLOCKED = (int)GameGlobal.KataPlayerState.BLOCKED,
		TRANS = (int)GameGlobal.KataPlayerState.TRANS
	}

	public delegate void PoopCoinDelegate(int coinVal, Vector3 pos);

	public event GameDelegate.FloatDelegate OnPlayerMove;
	public event GameDelegate.FloatDelegate OnSpeedChange;
	public People.PeopleDelegate OnDigestPeople;
	public PoopCoinDelegate OnPoopCoin;

	public float speedRate = 0.7f;
	public float reach = 2f;
	public float hookReach = 4f;
	public float hookTime = 0.5f;
	public float attackInterval = 0.8f;
	public float transTime = 1f;
	public float digestTime = 0.6f;
	public int poopCoinValue = 5;

	HamsterData data = new HamsterData();
	Transform _cachedTransform;
	/// <summary>
	/// Holds KataPlayerState bits, and several can be set at once, such as MOVE with BLOCKED.
	/// </summary>
	int state;
	int strikes;
	float attackTimer;
	float hookTimer;
	/// <summary>
	/// Starts at -1, a value the factor never takes, so the first frame past the TRANS check always
	/// reports one.
	/// </summary>
	float lastSpeedFactor = -1f;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	/// <summary>
	/// With runSpeed 10 and the default speedRate 0.7 the giant walks 7 units a second.
	/// </summary>
	public float MoveSpeed { get { return data.runSpeed * speedRate; } }
	public float Reach { get { return GetState(KataPlayerState.HOOK) ? hookReach : reach; } }

	public void Init(HamsterData hamsterData)
	{
		data = hamsterData;
		Reset();
	}

	public void Reset()
	{
		StopAllCoroutines();
		state = 0;
		strikes = 0;
		hookTimer = 0f;
		// A full interval must pass before the first timed strike.
		attackTimer = attackInterval;
		cachedTransform.localScale = Vector3.one;
	}

	public bool GetState(KataPlayerState flag)
	{
		return (state & (int)flag) != 0;
	}

	void SetState(KataPlayerState flag, bool on)
	{
		state = on ? state | (int)flag : state & ~(int)flag;
	}

	void Update()
	{
		// While growing or shrinking nothing runs: no hook countdown, no strikes and no movement.
		if (GetState(KataPlayerState.TRANS))
			return;
		float dt = Time.deltaTime;
		if (hookTimer > 0f)
		{
			hookTimer -= dt;
			if (hookTimer <= 0f)
				SetState(KataPlayerState.HOOK, false);
		}
		bool walking = GetState(KataPlayerState.MOVE) && !GetState(KataPlayerState.BLOCKED);
		if (GetState(KataPlayerState.BLOCKED))
		{
			// Strikes bank here every attackInterval while blocked; at 0.8 s, standing blocked for
			// 2 s banks two.
			attackTimer -= dt;
			if (attackTimer <= 0f)
			{
				attackTimer = attackInterval;
				strikes++;
			}
		}
		float factor = walking ? 1f : 0f;
		// Speed is reported only when walking starts or stops, not every frame.
		if (factor != lastSpeedFactor)
		{
			lastSpeedFactor = factor;
			if (OnSpeedChange != null)
				OnSpeedChange(factor);
		}
		if (!walking)
			return;
		Vector3 pos = cachedTransform.position;
		pos.x += MoveSpeed * dt;
		cachedTransform.position = pos;
		if (OnPlayerMove != null)
			OnPlayerMove(pos.x);
	}

	public void UpdateControlState(bool firstButton, bool pressed)
	{
		if (!pressed || !GetState(KataPlayerState.MOVE) || GetState(KataPlayerState.TRANS))
			return;
		// A press while blocked banks an extra strike; otherwise it opens the hook window, and
		// pressing again restarts it.
		if (GetState(KataPlayerState.BLOCKED))
			strikes++;
		else
		{
			SetState(KataPlayerState.HOOK, true);
			hookTimer = hookTime;
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_GRAB);
		}
	}

	/// <summary>
	/// Takes one pending strike; the building the giant is blocked by calls this.
	/// </summary>
	public bool TakeStrike()
	{
		// Strikes are reset by EncounterBuilding and PassBuilding, so none carry from one building
		// to the next.
		if (strikes <= 0 || !GetState(KataPlayerState.BLOCKED))
			return false;
		strikes--;
		return true;
	}

	public void StartMutation(GameDelegate.VoidDelegate done)
	{
		SetState(KataPlayerState.TRANS, true);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_TRANS);
		StartCoroutine(Grow(0f, 1f, delegate() {
			// Assigning MOVE outright clears any HOOK or BLOCKED bit left from before.
			state = (int)KataPlayerState.MOVE;
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_ROAR);
			done();
		}));
	}

	public void StartRecovery(GameDelegate.VoidDelegate done)
	{
		// Stopping coroutines cancels an unfinished Grow, whose done callback then never runs, and
		// any Digest, whose eat and coin events never fire.
		StopAllCoroutines();
		state = (int)KataPlayerState.TRANS;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHRINK);
		StartCoroutine(Grow(cachedTransform.localScale.x, 0f, done));
	}

	IEnumerator Grow(float from, float to, GameDelegate.VoidDelegate done)
	{
		float t = 0f;
		while (t < 1f)
		{
			// Lerp clamps t, so the last step lands exactly on the target scale even when t passes
			// 1, and done runs after that frame.
			t += Time.deltaTime / transTime;
			cachedTransform.localScale = Vector3.one * Mathf.Lerp(from, to, t);
			yield return null;
		}
		done();
	}

	public void EncounterBuilding()
	{
		SetState(KataPlayerState.BLOCKED, true);
		strikes = 0;
		attackTimer = attackInterval;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_STAMP);
	}

	public void AttackBuilding()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_STAMP);
	}

	public void PassBuilding()
	{
		SetState(KataPlayerState.BLOCKED, false);
		strikes = 0;
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_COLLAPSE);
	}

	public void CatchCharacter(People target)
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_CAPTURE);
		target.Grabbed(cachedTransform);
		StartCoroutine(Digest(target));
	}

	IEnumerator Digest(People target)
	{
		// Coins are set before waiting: with poopCoinValue 5, a type 0 person yields 5 and a type
		// 2 yields 15, paid 2 × digestTime after the catch, one unit above where the giant stands
		// then.
		int coins = poopCoinValue * (target.peopleData._TYPE + 1);
		yield return new WaitForSeconds(digestTime);
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_EAT);
		if (OnDigestPeople != null)
			OnDigestPeople(target);
		yield return new WaitForSeconds(digestTime);
		if (OnPoopCoin != null)
			OnPoopCoin(coins, cachedTransform.position + Vector3.up);
	}
}
