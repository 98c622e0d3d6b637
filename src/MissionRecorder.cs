/*
 * Tracks progress toward one mission during play, showing a sliding message panel with the
 * description and a current/target counter, and sets the save's completion flag when the target is
 * reached.
 */
using UnityEngine;
using System.Collections;

public class MissionRecorder : MonoBehaviour
{
	public Mission currentMission;
	public float currentValue = 0;
	[SerializeField]
	private UIWidget wg_missionMsg;
	[SerializeField]
	private UILabel lb_missionMsg;
	[SerializeField]
	private UILabel lb_missionVal;
	[SerializeField]
	private Vector3 msgHidePos;
	[SerializeField]
	private Vector3 msgShowPos;

	public bool missionComplete = false;

	public void StartRecorderMission(Mission mission)
	{
		missionComplete = false;
		currentMission = mission;
		lb_missionMsg.text = string.Format(Localization.Get(currentMission.desc), currentMission.value);
		lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;

		StartCoroutine(MoveMissionMsg(msgHidePos, msgShowPos,0.2f));
	}

	IEnumerator MoveMissionMsg(Vector3 from, Vector3 to, float time)
	{
		// Both the slide-in and the slide-out wait 2 seconds before moving.
		yield return new WaitForSeconds(2);

		float t = 0;
		float rate = 1.0f/time;
		while(t<1.0)
		{
			t+= Time.deltaTime * rate;

			wg_missionMsg.cachedTransform.localPosition = Vector3.Lerp(from, to, t);
			yield return null;
		}
	}
	
	public void ChangeMissionRecord(float floatValue, MissionType mType)
	{
		// Updates for other mission types, or after completion, are ignored, so the completion
		// effects fire once.
		if(mType != currentMission.type || missionComplete)
		{
			return;
		}
		// The value replaces rather than adds, so callers pass total progress; with target 30 and
		// 12.7 the label reads 12/30.
		currentValue = floatValue;
		if(currentValue < currentMission.value)
		{
			lb_missionVal.text = ((int)currentValue).ToString() + "/" + currentMission.value;
		}
		else
		{
			AudioManager.PlayInGameSFX((int)AudioManager.InGameSFXIdx.MISSION);
			GameSaveManager.MissionComplete = true;
			missionComplete = true;
			
			lb_missionVal.text = "Complete!!";
			
			StartCoroutine(MoveMissionMsg(msgShowPos, msgHidePos,1));
		}
	}
}
