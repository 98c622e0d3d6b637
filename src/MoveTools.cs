using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves transforms at a speed in units per second over game time, after a delay, and calls the
/// callback once when the transform arrives. A new move of the same transform replaces the old
/// one, whose callback is then dropped, as is the callback of a move whose transform is destroyed.
/// Created on first use when no scene holds one, and kept across scene loads.
/// </summary>
public class MoveTools : MonoBehaviour
{
	static MoveTools _inst;
	Dictionary<Transform, int> moveIds = new Dictionary<Transform, int>();
	int lastMoveId;

	public static MoveTools Instance
	{
		get
		{
			if (_inst == null)
			{
				GameObject go = new GameObject("MoveTools");
				_inst = go.AddComponent<MoveTools>();
				DontDestroyOnLoad(go);
			}
			return _inst;
		}
	}

	void Awake()
	{
		if (_inst == null)
			_inst = this;
	}

	public void MoveToTarget(Transform mover, Transform target, float speed, float delay, GameDelegate.VoidDelegate callback)
	{
		StartCoroutine(Move(mover, target, Vector3.zero, speed, delay, callback));
	}

	/// <summary>
	/// The bool's meaning is given by no caller (all pass false); it is not used.
	/// </summary>
	public void MoveToLocalPos(Transform mover, Vector3 localPos, float speed, bool unused, float delay, GameDelegate.VoidDelegate callback)
	{
		StartCoroutine(Move(mover, null, localPos, speed, delay, callback));
	}

	/// <summary>
	/// Follows target's world position when target is set, else moves to localPos.
	/// </summary>
	IEnumerator Move(Transform mover, Transform target, Vector3 localPos, float speed, float delay, GameDelegate.VoidDelegate callback)
	{
		int id = ++lastMoveId;
		bool follow = target != null;
		moveIds[mover] = id;
		if (delay > 0f)
			yield return new WaitForSeconds(delay);
		while (true)
		{
			int current;
			if (!moveIds.TryGetValue(mover, out current) || current != id)
				yield break;
			if (mover == null || (follow && target == null))
			{
				moveIds.Remove(mover);
				yield break;
			}
			Vector3 to = follow ? target.position : localPos;
			Vector3 next = Vector3.MoveTowards(follow ? mover.position : mover.localPosition, to, speed * Time.deltaTime);
			if (follow)
				mover.position = next;
			else
				mover.localPosition = next;
			if (next == to)
				break;
			yield return null;
		}
		moveIds.Remove(mover);
		if (callback != null)
			callback();
	}
}
