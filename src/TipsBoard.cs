using UnityEngine;


/// <summary>
/// Steps through the tip pages in order, then hides itself and calls the end callback once.
/// </summary>
public class TipsBoard : MonoBehaviour
{

	public GameDelegate.VoidDelegate showTipsEnd;
	public GameObject[] tipsContainer;
	public int currentTutorialIdx = 0;

	public UIEventTrigger nextBtn;

	void OnEnable ()
	{
		EventDelegate.Add (nextBtn.onClick, HandleOnClickNext);
	}
	
	void OnDisable ()
	{
		EventDelegate.Remove (nextBtn.onClick, HandleOnClickNext);
	}

	public void ShowMenuTips (GameDelegate.VoidDelegate callback)
	{
		showTipsEnd = callback;

		gameObject.SetActive (true);

		currentTutorialIdx = 0;
		// Needs at least one page in tipsContainer.
		tipsContainer [currentTutorialIdx].SetActive (true);
	}

	public void HandleOnClickNext (){
		NextTip ();
	}

	private void NextTip ()
	{
		if (currentTutorialIdx < tipsContainer.Length - 1) {
			tipsContainer [currentTutorialIdx].SetActive (false);
			currentTutorialIdx++;
			
			tipsContainer [currentTutorialIdx].SetActive (true);
		} else {
			tipsContainer [currentTutorialIdx].SetActive (false);
			currentTutorialIdx = 0;
			gameObject.SetActive (false);
			// The callback is cleared before use so it fires only once per ShowMenuTips, and a
			// callback that shows the tips again keeps its new one.
			if(showTipsEnd!=null){
				GameDelegate.VoidDelegate end = showTipsEnd;
				showTipsEnd = null;
				end();
			}
		}
	}

}
