using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GamePopup
{
	public class TutorialPopup : BasicPopup
	{
		public GameObject[] tutorialSectionContainers;
		/// <summary>
		/// The page shown by SetPopupData. It is not reset there, so it carries over from the
		/// inspector value or from a previous show on this instance.
		/// </summary>
		public int currentTutorialIdx;
		public UIEventTrigger nextBtn;
		public UIEventTrigger backBtn;
		public UIEventTrigger skipBtn;

		public TutorialPopup()
		{
			
		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Tutorial;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			EventDelegate.Add(nextBtn.onClick, HandleOnClickNext);
			EventDelegate.Add(backBtn.onClick, HandleOnClickBack);
			EventDelegate.Add(skipBtn.onClick, HandleOnClickSkip);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			EventDelegate.Remove (nextBtn.onClick, HandleOnClickNext);
			EventDelegate.Remove (backBtn.onClick, HandleOnClickBack);
			EventDelegate.Remove (skipBtn.onClick, HandleOnClickSkip);
		}

		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
			tutorialSectionContainers[currentTutorialIdx].SetActive(true);
			// Back starts hidden and is shown by the first Next that advances a page.
			backBtn.gameObject.SetActive(false);
		}
			
		private void NextTutorial ()
		{
			// With 3 pages, Next from index 1 shows page 2, and Next from page 2 closes the popup.
			if (currentTutorialIdx < tutorialSectionContainers.Length-1) {
				tutorialSectionContainers[currentTutorialIdx].SetActive(false);
				currentTutorialIdx += 1;
				tutorialSectionContainers[currentTutorialIdx].SetActive(true);
				backBtn.gameObject.SetActive(true);
			} else {
				// The close request goes to the controller before the callback is invoked.
				controller.CloseByID(id);
				callback(id,PopupState.EventTrigged,1);
			}
		}

		private void PrevTutorial ()
		{
			if (currentTutorialIdx > 0) {
				tutorialSectionContainers[currentTutorialIdx].SetActive(false);
				currentTutorialIdx -= 1;
				tutorialSectionContainers[currentTutorialIdx].SetActive(true);
				backBtn.gameObject.SetActive(currentTutorialIdx>0);
			}
		}
		private void HandleOnClickNext()
		{
			NextTutorial ();
		}

		private void HandleOnClickBack ()
		{
			PrevTutorial ();
		}

		private void HandleOnClickSkip ()
		{
			controller.CloseByID(id);
			callback(id,PopupState.EventTrigged,1);
		}
	}
}
