/*
 * Runs the title screen: it fades in from black, then loads the Menu scene after two seconds or on
 * a start click, whichever comes first, behind a fade to black. disableAllBtn ignores clicks
 * during either fade.
 */
using UnityEngine;
using System.Collections;


public class TitleUIController : MonoBehaviour
{
	public UIEventListener startBtn;
	
	public UISprite spFade;
	bool disableAllBtn = false;
	
	void Start ()
	{
		disableAllBtn = true;
		FadeIn (() => {
			disableAllBtn = false;
			StartCoroutine (AutoLoadMenu ());
		});
	}


	void OnEnable ()
	{
		startBtn.onClick += HandleButtonUpEvent;
	}

	void OnDisable ()
	{
		startBtn.onClick -= HandleButtonUpEvent;
	}
	
	private void HandleButtonUpEvent (GameObject go)
	{
		if (disableAllBtn) {
			return;
		}
		
		// Stopping coroutines cancels the pending auto-load, so only this fade-out loads the menu.
		StopAllCoroutines ();
		disableAllBtn = true;

		FadeOut (() => {
			FlurryManager.StartGameSessionBreakdown ("Loading Menu Page");
			Application.LoadLevel ("Menu");
		});
	}
	
	#region FADE IN/FADE OUT EFFECT

	public void FadeIn (GameDelegate.VoidDelegate callback)
	{
		StopCoroutine ("UpdateFade");
		spFade.color = Color.black;
		StartCoroutine (UpdateFade (1, 0, 0.5f, callback));
	}
	
	public void FadeOut (GameDelegate.VoidDelegate callback)
	{
		StopCoroutine ("UpdateFade");
		spFade.color = Color.clear;
		StartCoroutine (UpdateFade (0, 1, 0.5f, callback));
	}
	
	private IEnumerator UpdateFade (float startVal, float endVal, float time, GameDelegate.VoidDelegate fadeDelegate)
	{
		float t = 0;
		float rate = 1 / time;
		
		while (t < 1) {
			t += Time.deltaTime * rate;
			// Color.black times v is black with alpha v, so only the overlay's opacity changes.
			spFade.color = Color.black * Mathf.Lerp (startVal, endVal, t);
			yield return null;
		}

		// The callback is called without a null check, so callers must pass one.
		fadeDelegate ();
	}
	#endregion

	private IEnumerator AutoLoadMenu ()
	{
		
		yield return new WaitForSeconds (2f);
		
		StopAllCoroutines ();
		disableAllBtn = true;
		
		FadeOut (() => {
			FlurryManager.StartGameSessionBreakdown ("Loading Menu Page");
			Application.LoadLevel ("Menu");		
		});
	}
	
	
}
