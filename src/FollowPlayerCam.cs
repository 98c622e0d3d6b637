using UnityEngine;

/// <summary>
/// Camera follow: x tracks the target plus the offset's x; y and z stay at the offset, which
/// StageManager anchors to the current stage's tile root.
/// </summary>
public class FollowPlayerCam : MonoBehaviour
{
	public Transform target;
	public bool startFollowing;

	Vector3 followOffset;

	public void SetFollowOffset(Vector3 offset)
	{
		followOffset = offset;
	}

	void LateUpdate()
	{
		if (!startFollowing || target == null)
			return;
		transform.position = new Vector3(target.position.x + followOffset.x, followOffset.y, followOffset.z);
	}
}
