/*
 * Shows rank and experience progress as a percentage label and a filled sprite.
 */
using UnityEngine;

public class ExpBar : MonoBehaviour {
	public UILabel lb_rank;
	public UILabel lb_exp;
	public UISprite sp_exp;
	
	public float barOffset;
	public float barMax = 100f;

	int maxExp;

	public void UpdateExp(int current, int max)
	{
		maxExp = max;
		// The one-argument overload reuses the stored maxExp, so this overload has to run first.
		UpdateExp (current);
	}
	
	public void UpdateExp(int current)
	{
		// The label is capped at 99%, so 50/50 reads 99% while the fill still reaches barMax.
		float realPercent = Mathf.Min (99f, (float)current/(float)maxExp * 100f);
		lb_exp.text = realPercent.ToString("0")+"%";
		sp_exp.fillAmount = barOffset + (barMax-barOffset) * ((float)current/(float)maxExp);
	}
	
	public void UpdateRank(int r)
	{
		lb_rank.text = string.Empty + r;
	}
}
