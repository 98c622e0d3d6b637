using UnityEngine;

public class LoadingController : MonoBehaviour {

	private bool isLoading = false;
	public UILabel lb_tips;
	public int numOfTips;
	// Use this for initialization
	void Start ()
	{
		// Tip keys are numbered from 1, so TIPS_1 through TIPS_numOfTips must exist.
		lb_tips.text = Localization.Get("TIPS_" + (Random.Range(0, numOfTips) + 1));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The flag makes sure the scene load is requested only once, not on every frame.
		if(!isLoading)
		{
			isLoading = true;
			Application.LoadLevel("StartLevel");
		}
	}
}
