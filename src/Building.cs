using UnityEngine;
using System.Collections;

/// <summary>
/// A kata-stage building. The giant walking into its front is reported to
/// InGameManager.CollideBuilding and stays blocked; each of its strikes is an AttackBuilding and
/// lets one person out; after the last hit it is crashed (CrashedBuilding) and lets the giant pass.
/// exitPoints are the door offsets per PeopleStats _TYPE.
/// </summary>
public class Building : Tile
{
	public Vector3[] exitPoints = new Vector3[] { new Vector3(-1f, 0f, 0f), new Vector3(-1f, 3f, 0f), new Vector3(-1f, 6f, 0f) };
	public bool isCrashed;
	public int maxHits = 3;

	int hitsLeft;
	bool collided;
	Vector3 basePos;

	public override void SetTile(TileSpawnController owner, TileData tileData, Vector3 localPos, int id)
	{
		base.SetTile(owner, tileData, localPos, id);
		basePos = localPos;
		InitData();
	}

	public void InitData()
	{
		hitsLeft = (data != null && data.info.intVal > 0) ? data.info.intVal : maxHits;
		isCrashed = false;
		collided = false;
		StopAllCoroutines();
		cachedTransform.localPosition = basePos;
	}

	public void Shake()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.KT_SHAKE);
		StartCoroutine(ShakeRoutine());
	}

	IEnumerator ShakeRoutine()
	{
		for (int i = 0; i < 6; i++)
		{
			cachedTransform.localPosition = basePos + Vector3.left * ((i % 2 == 0) ? 0.15f : -0.15f);
			yield return null;
		}
		cachedTransform.localPosition = basePos;
	}

	protected override void Update()
	{
		KataPlayer kata = InGameManager.Instance.kataPlayer;
		if (isCrashed || !IsLive || kata == null || !kata.gameObject.activeSelf || kata.GetState(KataPlayer.KataPlayerState.TRANS))
			return;
		if (!collided)
		{
			if (kata.cachedTransform.position.x + kata.reach >= cachedTransform.position.x)
			{
				collided = true;
				InGameManager.Instance.CollideBuilding(this);
			}
			return;
		}
		if (kata.TakeStrike())
		{
			hitsLeft--;
			InGameManager.Instance.AttackBuilding(this);
			InGameManager.Instance.peopleManager.ReleaseCharacter(this);
			if (hitsLeft <= 0)
			{
				isCrashed = true;
				InGameManager.Instance.CrashedBuilding(this);
				gameObject.SetActive(false);
			}
		}
	}
}
