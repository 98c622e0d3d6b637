/*
 * Fades each logo in, holds it and fades it out, one at a time, then loads Title if the opening
 * was already played, otherwise Opening.
 */
using UnityEngine;
using System.Collections;

public class LogoSceneController : MonoBehaviour {

	public UITexture[] logos;
	// Use this for initialization
	void Start ()
	{
		StartCoroutine(WaitToNextScene(0.5f, 1.0f));
	}

	IEnumerator WaitToNextScene(float fadeTime, float stayTime)
	{
		float tempTime = 0;
		// With fadeTime 0.5 the rate is 2 per second, so each fade takes about 0.5 s and each logo
		// about 2 s including the 1 s hold.
		float rateFade = (1/fadeTime);
		foreach(UITexture tt in logos)
		{
			while(tempTime < 1.0f)
			{
				tempTime += Time.deltaTime*rateFade;
				tt.alpha = Mathf.Lerp(0, 1, tempTime);
				yield return null;
			}
			
			yield return new WaitForSeconds(stayTime);
			
			tempTime = 0;
			while(tempTime < 1.0f)
			{
				tempTime += Time.deltaTime*rateFade;
				tt.alpha = 1- Mathf.Lerp(0, 1, tempTime);
				yield return null;
			}
			tempTime = 0;
		}
	
		GotoNextScene();
	}

	void GotoNextScene()
	{
		if(GameSaveManager.PlayedOpening)
		{
			Application.LoadLevel("Title");
		}
		else
		{
			Application.LoadLevel("Opening");
		}
	}

}
