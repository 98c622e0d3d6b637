using UnityEngine;

/// <summary>
/// The companion. It trails the runner and, in normal play, uses its skill every skillCD seconds;
/// a POWERUP skill drops its power-up (pupData) ahead of the runner.
/// </summary>
public class SideKick : MonoBehaviour
{
	public Vector3 followOffset = new Vector3(-2f, 3f, 0f);
	public float followRate = 5f;
	public Vector3 dropOffset = new Vector3(8f, 1f, 0f);

	Player owner;
	SideKickData data;
	float skillTimer;
	PowerUps lastDrop;

	public void Init(Player player, SideKickData sideKickData)
	{
		owner = player;
		data = sideKickData;
		skillTimer = data != null ? data.skillCD : 0f;
		gameObject.SetActive(true);
		tk2dSpriteAnimator animator = GetComponent<tk2dSpriteAnimator>();
		if (animator != null && data != null)
			animator.Play(data.skin + "_idle");
	}

	void Update()
	{
		if (owner == null)
			return;
		float dt = Time.deltaTime;
		transform.position = Vector3.Lerp(transform.position, owner.cachedTransform.position + followOffset, Mathf.Min(1f, dt * followRate));

		if (data == null || data.skillCD <= 0f || InGameManager.Instance.gameMode != GameGlobal.GameMode.Normal
			|| InGameManager.Instance.inModeTransition || !owner.enabled)
			return;
		skillTimer -= dt;
		if (skillTimer > 0f)
			return;
		skillTimer = data.skillCD;
		UseSkill();
	}

	void UseSkill()
	{
		AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.PET);
		if (data.skillType == SKSkillType.POWERUP && data.pupData != null)
		{
			// One dropped power-up at a time: an uncollected earlier one goes.
			if (lastDrop != null)
				Destroy(lastDrop.gameObject);
			Vector3 pos = owner.cachedTransform.position + dropOffset;
			lastDrop = Instantiate(InGameManager.Instance.pupsPrefab, pos, Quaternion.identity) as PowerUps;
			lastDrop.SetTileWithFixedPosition(data.pupData, pos);
		}
	}
}
