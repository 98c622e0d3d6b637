using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GamePopup
{
	public class ResultPopup : BasicPopup
	{
		public PulsateNumber lb_score;
		public UILabel lb_levelBonus;
		public PulsateNumber lb_coin;
		public PulsateNumber lb_exp;
		public UISprite[] pplIcons;
		public UIEventListener btn_share;
		public UISprite sp_close;
		public UISprite sp_share;
		public UISprite sp_expIcon;
		public string disableSpName;
		public string enableSpName;

		/// <summary>
		/// Targets stored by SetPopupData and read by the animation; a key missing from the data
		/// leaves the value from the previous show.
		/// </summary>
		private int score;
		private int coin;
		private int exp;
		/// <summary>
		/// How many of pplIcons the animation reveals; it is set through Mathf.Min, so it never
		/// exceeds the icon count.
		/// </summary>
		private int numOfPpl;

		public ResultPopup ()
		{

		}
			
		public override PopupType GetPopupType ()
		{
			return PopupType.Result;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			btn_share.onPress += HandleOnPressShare;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			btn_share.onPress -= HandleOnPressShare;
		}

		private void HandleOnPressShare (GameObject go, bool state)
		{
			if (state)
			{
				AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
			}
			else
			{
				if (callback != null)
				{
					callback(id, PopupState.EventTrigged,1);
				}
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			// Both buttons stay unclickable and greyed until IEnumeratorResultAnimation finishes,
			// which blocks closing or sharing while the numbers are being added.
			btn_close.collider.enabled = false;
			btn_share.collider.enabled = false;
			sp_close.spriteName = disableSpName;
			sp_share.spriteName = disableSpName;
			if (pPopupData.ContainsKey(POPUP_KEY.SCORE)) {
				lb_score.CurrentNum = 0; 
				score = (int)pPopupData[POPUP_KEY.SCORE];
			}
			if (pPopupData.ContainsKey(POPUP_KEY.S_BONUS)) {
				lb_levelBonus.text = string.Format(Localization.Get("LV_BONUS_RESULT"),((int)pPopupData [POPUP_KEY.S_BONUS]).ToString());
			}
			if (pPopupData.ContainsKey(POPUP_KEY.COIN)) {
				lb_coin.CurrentNum = 0;
				coin = (int)pPopupData[POPUP_KEY.COIN];
			}
			if (pPopupData.ContainsKey(POPUP_KEY.EXP)) {
				lb_exp.CurrentNum = 0;
				exp = (int)pPopupData[POPUP_KEY.EXP];
			}
			if (pPopupData.ContainsKey(POPUP_KEY.PPL_UNLOCK)) {
				string[] pplIds = (string[])pPopupData[POPUP_KEY.PPL_UNLOCK];
				numOfPpl = Mathf.Min(pplIds.Length, pplIcons.Length);
				// Every icon starts hidden, and the animation reveals the first numOfPpl of them.
				// Names past the number of icons are not shown.
				for (int i = 0; i < pplIcons.Length; ++i) {
					if (i < pplIds.Length)
						pplIcons [i].spriteName = GamePrepareManager.Instance.CollectionManager.GetPeopleStatsRow(pplIds [i])._SKIN+"_icon";
					pplIcons [i].enabled = false;
				}
			}
			else
			{
				// With no unlock list, every icon is hidden.
				for (int i = 0; i < pplIcons.Length; ++i) {
					pplIcons [i].enabled = false;
				}
			}

		}

		/// <summary>
		/// The result animation starts only after the base EndPop, not during SetPopupData.
		/// </summary>
		public override void EndPop ()
		{
			base.EndPop ();
			StartCoroutine (IEnumeratorResultAnimation ());
		}

		private IEnumerator IEnumeratorResultAnimation ()
		{
			// Timeline: 0.1 s then score, 0.4 s then coin, 0.4 s then exp, 0.4 s, then one icon
			// every 0.1 s. With 3 unlocks the buttons come back about 1.6 s after EndPop.
			yield return new WaitForSeconds (.1f);
			lb_score.Add (score);
			yield return new WaitForSeconds (.4f);
			lb_coin.Add (coin);
			yield return new WaitForSeconds (.4f);
			lb_exp.Add (exp);
			yield return new WaitForSeconds (.4f);
			for (int i = 0; i < numOfPpl; ++i)
			{
				yield return new WaitForSeconds (.1f);
				pplIcons [i].enabled = true;
			}
			btn_close.collider.enabled = true; 
			sp_close.spriteName = enableSpName;
			btn_share.collider.enabled = true; 
			sp_share.spriteName = enableSpName;
		}
	}
}
