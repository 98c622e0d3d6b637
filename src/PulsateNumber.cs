/*
 * Animates a number label counting toward a target, optionally floating a coloured +N or -N label
 * and pulsing the number's scale on each change. CurrentNum jumps straight to a value with no
 * animation. TargetNum and Add move the target and start PendingToAddCoins unless a count is
 * already running, which then picks up the new target. The finished flag is the only guard against
 * two counts running at once.
 */
using UnityEngine;
using System.Collections;

public class PulsateNumber : MonoBehaviour
{
	public UILabel numText;
	public Transform iconTrans;
	public bool showAddNum;
	public bool scaleAnimetion;
	[SerializeField]private float
		targetNum;
	[SerializeField]private float
		currentNum;
	public float addTime = 0.5f;
	private bool finished = true;
	
	public int CurrentNum {
		get { return (int)currentNum; }
		set {
			currentNum = value;
			targetNum = value;
			numText.text = ((int)currentNum).ToString ("N0");
		}
	}
	
	public int TargetNum {
		get { return (int)targetNum; }
		set {
			// Only increases get a floating label here, sized by the difference from the old
			// target.
			if (showAddNum && value - targetNum > 0) {
				StartCoroutine (ShowCoinsAnimation ((int)(value - targetNum), showAddNum, scaleAnimetion));
			}
			targetNum = value;
			if (!finished) {
				return;
			}
			StartCoroutine (PendingToAddCoins ());
		}
	}
	
	public void Add (int num)
	{
		targetNum += num;
		if (showAddNum || scaleAnimetion) {
			StartCoroutine (ShowCoinsAnimation (num, showAddNum, scaleAnimetion));
		}
		if (!finished) {
			return;
		}
		StartCoroutine (PendingToAddCoins ());
	}
	
	private IEnumerator PendingToAddCoins ()
	{
		// addTime is clamped to at least 0.1 s, so rate stays at most 10.
		if (addTime < 0.1f) {
			addTime = 0.1f;
		}
		
		finished = false;
		
		float t = 0;
		float rate = 1 / addTime;
		// A target changed after the last step is still reached before the count finishes.
		while (t < 1 || currentNum != targetNum) {
			t += Time.deltaTime * rate;
			// Lerping from the current value gives an ease-out. Once t reaches 1, Mathf.Lerp
			// clamps and lands exactly on targetNum. With addTime 0.5, rate is 2, so this takes
			// about 0.5 s.
			currentNum = Mathf.Lerp (currentNum, targetNum, t);
			numText.text = ((int)currentNum).ToString ("N0");
			
			yield return null;
		}
		
		finished = true;
	}
	
	private IEnumerator ShowCoinsAnimation (int num, bool addLable, bool scaleAni)
	{
		if (num == 0) {
			yield break;
		}
		
		if (addTime < 0.1f) {
			addTime = 0.1f;
		}
		
		float t = 0;
		float rate = 1 / addTime;
		
		UILabel lb = null;
		Vector3 startPos = Vector3.zero, endPos = Vector3.zero;
		Color startColor = Color.white;
		
		if (addLable) {
			lb = Instantiate (numText) as UILabel;
			if (num > 0) {
				startPos = numText.cachedTransform.localPosition + Vector3.down * 50;
				endPos = numText.cachedTransform.localPosition;
				startColor = Color.green;
				lb.text = "+" + num.ToString ("N0");
			} else {
				endPos = numText.cachedTransform.localPosition + Vector3.up * 50;
				startPos = numText.cachedTransform.localPosition;
				startColor = Color.red;
				lb.text = num.ToString ("N0");
			}

			lb.cachedTransform.parent = transform;
			
			lb.cachedTransform.localScale = Vector3.one;
			lb.cachedTransform.localPosition = startPos;
		}
		
		while (t < 1) {
			t += Time.deltaTime * rate;
			if (addLable) {
				lb.cachedTransform.localPosition = Vector3.Lerp (startPos, endPos, t);
				// Subtracting black scaled by t lowers only alpha, fading the label from opaque to
				// clear.
				lb.color = startColor - Color.black * (1 - Mathf.Lerp (1, 0, t));
			}

			if (scaleAni) {
				// Vector3.Lerp clamps negative sine values to scale one, so the number swells to
				// 1.2 in two bumps over the run.
				numText.cachedTransform.localScale = Vector3.Lerp (Vector3.one, Vector3.one + Vector3.one * 0.2f, Mathf.Sin (t * 4 * 3));
			}
			
			yield return null;
		}
		if (addLable) {
			Destroy (lb.cachedGameObject);
		}
	}
}
