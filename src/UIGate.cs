/*
 * Animates a gate of stacked sprite units that drop in one after another to close and lift away in
 * reverse to open. isOpen makes a repeated close or open call its callback at once without moving
 * anything. CloseAndReopen resets every unit, closes, reports false, reopens after the delay, and
 * reports true.
 */
using UnityEngine;
using System.Collections;

public class UIGate : MonoBehaviour
{
	public UISprite[] gateUnits;

	bool isOpen = false;
	
	public void CloseAndReopen (float time, float delay, GameDelegate.BoolDelegate callback)
	{
		StopAllCoroutines ();
		
		resetGateUnits ();
		
		Close (time, () =>  {
			// callback is invoked without a null check, so it must be non-null.
			callback (false);
			Open (time, delay, () => {
				callback (true);
			});
		});
	}
	
	private void resetGateUnits ()
	{
		isOpen = true;
		for (int i = 0; i < gateUnits.Length; i++) {
			gateUnits [i].fillAmount = 0;
			gateUnits [i].collider.enabled = true;
		}
	}

	public void Close (float time, GameDelegate.VoidDelegate callback)
	{
		StartCoroutine (CloseGateUnits (time, callback));
	}

	IEnumerator CloseGateUnits (float time, GameDelegate.VoidDelegate callback)
	{
		if (gateUnits.Length == 0 || !isOpen) {
			if (callback != null) {
				callback ();
			}
			yield break;
		}
		
		isOpen = false;
		float t = 0;
		// Each unit gets an equal share of the time, e.g. 1 s over 4 units is 0.25 s apiece.
		float rate = 1 / (time / gateUnits.Length);
		int idx = 0;
		// The first unit only fills to 0.28 of its height; later units fill completely.
		float targetFill = 0.28f;
		Vector3 start = Vector3.zero;
		Vector3 end = Vector3.zero;
		end.y = -(gateUnits [idx].height * targetFill);
		
		while (t < 1) {
			t += Time.deltaTime * rate;
			
			gateUnits [idx].cachedTransform.localPosition = Vector3.Lerp (start, end, t);
			gateUnits [idx].fillAmount = Mathf.Lerp (0, targetFill, t);
			if (t >= 1 && idx < gateUnits.Length - 1) {
				t = 0;
				targetFill = 1;
				// The next unit starts where the previous one stopped and ends one unit height
				// lower, shifted back up by idx pixels.
				start.y = gateUnits [idx].cachedTransform.localPosition.y;
				idx++;
				end.y -= gateUnits [idx].height;
				end.y += idx;
			}
			
			yield return null;
		}
		
		if (callback != null) {
			callback ();
		}
	}


	public void Open (float time,float delay, GameDelegate.VoidDelegate callback)
	{
		StartCoroutine (OpenGateUnits (time, delay, callback));
	}

	IEnumerator OpenGateUnits (float time, float delay, GameDelegate.VoidDelegate callback)
	{
		if (gateUnits.Length == 0 || isOpen) {
			if (callback != null) {
				callback ();
			}
			yield break;
		}
		
		isOpen = true;
		yield return new WaitForSeconds (delay);
		
		
		float t = 0;
		float rate = 1 / (time / gateUnits.Length);
		int idx = gateUnits.Length - 1;
		Vector3 start, end;
		start = gateUnits [idx].cachedTransform.localPosition;
		end = start;
		end.y += gateUnits [idx].height;
		
		float startFill = gateUnits [idx].fillAmount;
		
		while (t < 1) {
			t += Time.deltaTime * rate;
			gateUnits [idx].cachedTransform.localPosition = Vector3.Lerp (start, end, t);
			gateUnits [idx].fillAmount = Mathf.Lerp (startFill, 0, t);
			
			if (t >= 1 && idx > 0) {
				t = 0;
				
				start.y = gateUnits [idx].cachedTransform.localPosition.y;
				idx--;
				startFill = gateUnits [idx].fillAmount;
				// Each unit rises by its height scaled by its remaining fill, so a partly filled
				// unit moves less.
				end.y += gateUnits [idx].height * startFill;
				
				end.y -= idx;
			}
			
			yield return null;
		}
		
		for (int i=0; i<gateUnits.Length; i++) {
			// Colliders stay on from resetGateUnits until the gate has fully opened.
			gateUnits [i].collider.enabled = false;
		}
		
		if (callback != null) {
			callback ();
		}
	}

}
