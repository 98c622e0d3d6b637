using UnityEngine;
using GoogleFu;

/// <summary>
/// A person let out of a building in the kata stage. It drops to the ground and runs ahead of the
/// giant (slower than it); within the giant's reach it raises OnCatched each frame until the giant
/// takes it. RemoveFromStage raises OnRemove once. Pooled, so InitCharacter sets it up afresh.
/// </summary>
public class People : MonoBehaviour
{
	public delegate void PeopleDelegate(People target);

	public PeopleDelegate OnCatched;
	public PeopleDelegate OnRemove;
	public int collectFlagIdx;
	public float gravity = 30f;
	/// <summary>
	/// Run speed per _TYPE, as a share of the giant's speed.
	/// </summary>
	public float[] speedRates = new float[] { 0.25f, 0.4f, 0.55f };

	PeopleStatsRow _peopleData;
	Transform _cachedTransform;
	Transform holder;
	float vy;
	bool removed;

	public Transform cachedTransform
	{
		get
		{
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}

	public PeopleStatsRow peopleData { get { return _peopleData; } }

	public void InitCharacter(PeopleStatsRow data)
	{
		_peopleData = data;
		holder = null;
		vy = 0f;
		removed = false;
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		if (animator != null)
			animator.Play(data._SKIN + "_run");
	}

	public void Grabbed(Transform by)
	{
		holder = by;
	}

	public void RemoveFromStage()
	{
		if (removed || !gameObject.activeSelf)
			return;
		removed = true;
		holder = null;
		if (OnRemove != null)
			OnRemove(this);
	}

	void Update()
	{
		if (removed || _peopleData == null)
			return;
		if (holder != null)
		{
			cachedTransform.position = holder.position + new Vector3(1f, 2f, 0f);
			return;
		}
		float dt = Time.deltaTime;
		Vector3 pos = cachedTransform.position;
		float ground = InGameManager.Instance.peopleManager.groundLevel;
		vy -= gravity * dt;
		pos.y += vy * dt;
		if (pos.y <= ground)
		{
			pos.y = ground;
			vy = 0f;
		}
		KataPlayer kata = InGameManager.Instance.kataPlayer;
		if (kata != null && kata.gameObject.activeSelf)
		{
			pos.x += kata.MoveSpeed * speedRates[Mathf.Min(Mathf.Max(_peopleData._TYPE, 0), speedRates.Length - 1)] * dt;
			cachedTransform.position = pos;
			float kx = kata.cachedTransform.position.x;
			if (pos.x < kx - 5f || pos.x > kx + 60f)
				RemoveFromStage();
			else if (pos.x <= kx + kata.Reach && OnCatched != null)
				OnCatched(this);
		}
		else
			cachedTransform.position = pos;
	}
}
