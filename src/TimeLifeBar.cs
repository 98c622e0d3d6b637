/*
 * Draws a timer bar from a fraction of full time, plus an optional extra fraction drawn past its
 * end, with a cursor at the combined tip. SetMaxTime fixes the pixel width from width times scale
 * and resets the value to full.
 */
using UnityEngine;

public class TimeLifeBar : MonoBehaviour
{
	public UIPanel timerPanel;
	public UISprite lifeIcon;
	public UISprite frameSp;
	public UISprite bgSp;
	public UISprite valSp;
	public UISprite valEffectSp;
	public UISprite exValSp;
	public Transform exValSpTrans;
	public Transform cursorTrans;
	
	public bool updataFrameSizeForExVal;
	
	public bool fillMode;
	public bool barEffect;
	public TweenAlpha barTweener;
	
	private Vector3 cursorPos;
	
	public float Value {
		get{ return currentValue; }
	}
	
	public void ActiveBarTween (bool state)
	{
		barTweener.enabled = state;
		valEffectSp.alpha = 0;
	}
	
	public void SetMaxTime (float width, float scale)
	{
		barScale = scale;
		barMaxWidth = (int)(width * barScale);
		currentValue = 1;
		valSp.width = barMaxWidth;
		
		if (frameSp != null) {
			frameSp.width = barMaxWidth + frameEdgeSize;
		}
	}
	
	public int barMaxWidth;
	public float barScale = 1;
	public int frameEdgeSize = 1;
	
	private float currentValue;
	
	public void UpdateTime (float timeVal, float exTimeVal)
	{
		currentValue = timeVal;
		cursorPos = cursorTrans.localPosition;
		if (fillMode) {
			valSp.fillAmount = timeVal;
			if (barEffect) {
				valEffectSp.fillAmount = timeVal;
			}
			// Fill mode keeps the sprite's width and clips it, so the cursor sits at that width
			// times the fraction.
			cursorPos.x = valSp.width * timeVal;
		} else {
			valSp.width = (int)(timeVal * barMaxWidth);
			if (barEffect) {
				valEffectSp.width = (int)(timeVal * barMaxWidth);
			}
			cursorPos.x = valSp.width;
		}
		
		if (exTimeVal > 0) {
			exValSp.enabled = true;
			// Extra time starts at the main fill's end, e.g. barMaxWidth 200, timeVal 0.25 and
			// exTimeVal 0.1 give a 50 px fill, a 20 px extra at x 50, and the cursor at 70.
			exValSp.width = (int)(exTimeVal * barMaxWidth);
			exValSpTrans.localPosition = cursorPos;
			if (updataFrameSizeForExVal) {
				frameSp.width = barMaxWidth + exValSp.width + frameEdgeSize;
			}
			cursorPos.x += exValSp.width;
		} else if (exValSp.enabled) {
			if (updataFrameSizeForExVal) {
				frameSp.width = barMaxWidth + frameEdgeSize;
			}
			exValSp.enabled = false;
		}
		
		cursorTrans.localPosition = cursorPos;
	}

}
