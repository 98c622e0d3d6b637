/*
 * Fills the message popup's title and body labels from the popup data table after the base setup
 * has run.
 */
using System.Collections;
using UnityEngine;
using GamePopup;

namespace GamePopup
{
	public class MessagePopup : BasicPopup
	{
		public UILabel lb_title;
		public UILabel lb_msg;

		public MessagePopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Message;
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);

			// If the label is missing or the key is absent, the label keeps its current text. The
			// value is cast to string, so an entry that is not a string throws.
			if (lb_title != null && pPopupData.ContainsKey(POPUP_KEY.TITLE))
			{
				lb_title.text = (string)pPopupData[POPUP_KEY.TITLE];
			}
			else
			{

			}

			if (lb_msg != null && pPopupData.ContainsKey(POPUP_KEY.MSG))
			{
				lb_msg.text = (string)pPopupData[POPUP_KEY.MSG];
			}
			else
			{
				
			}
		}
	}
}
