using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GamePopup;

namespace GamePopup
{
	public class MissionPopup : BasicPopup
	{
		[SerializeField]
		private Mission currentMission;
		[SerializeField]
		private UILabel lb_missionDesc;
		[SerializeField]
		private UIButton btn_renew;
		[SerializeField]
		private UIButton btn_complete;
		[SerializeField]
		private UILabel lb_reload;
		[SerializeField]
		private UILabel lb_price;
		[SerializeField]
		private UILabel lb_rewardVal;
		[SerializeField]
		private UISprite sp_currency;
		[SerializeField]
		private UISprite sp_fade;
		[SerializeField]
		private UILabel lb_new;

		/// <summary>
		/// Mirrors GameSaveManager.MissionComplete and decides which buttons UpdateMission shows.
		/// </summary>
		private bool complete = false;
		/// <summary>
		/// Cleared while the fade sequence runs; OnClickRenew returns at once while it is false.
		/// </summary>
		private bool canRenew = true;

		public MissionPopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Mission;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			// Paired with the removals in OnDisable, so hiding the popup detaches both buttons
			// from it.
			EventDelegate.Add (btn_renew.onClick, OnClickRenew);
			EventDelegate.Add (btn_complete.onClick, OnClickComplete);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			EventDelegate.Remove (btn_renew.onClick, OnClickRenew);
			EventDelegate.Remove (btn_complete.onClick, OnClickComplete);
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			complete = GameSaveManager.MissionComplete;
			UpdateMission ();
		}

		private void UpdateMission ()
		{
			currentMission = GamePrepareManager.Instance.MissionManager.GetCurrentMission ();
			lb_missionDesc.text = string.Format(Localization.Get(currentMission.desc),currentMission.value);
			// A complete mission hides the close and renew buttons and leaves only the complete
			// button, so claiming is the only action offered.
			btn_close.gameObject.SetActive (!complete);
			btn_complete.gameObject.SetActive (complete);
			btn_renew.gameObject.SetActive (!complete);
			if (complete)
			{
				lb_new.enabled = true;
				lb_new.bitmapFont = Localization.GetFont();
				lb_new.text = Localization.Get("COMPLETE");
			}
			lb_price.text = currentMission.refreshcoins.ToString ("N0");
			lb_rewardVal.text = currentMission.reward.value.ToString("N0");
			// Places the currency icon left of the reward label: x is the label's x minus (width +
			// 5), and y is 6 units lower. For example, a label at x 100 with width 80 puts the
			// icon at x 15.
			sp_currency.cachedTransform.localPosition = lb_rewardVal.cachedTransform.localPosition+((lb_rewardVal.width+5f) * Vector3.left) + (Vector3.down * 6f);
			// A reward type other than these three leaves the sprite as it was.
			if(currentMission.reward.type == MissionRewardType.Coins)
			{
				sp_currency.spriteName = "UI_Coins";
				sp_currency.width = 56;
				sp_currency.height = 56;
			}
			else if(currentMission.reward.type == MissionRewardType.Coupons)
			{
				sp_currency.spriteName = "UI_Coupon";
				sp_currency.width = 56;
				sp_currency.height = 56;
			}
			else if(currentMission.reward.type == MissionRewardType.Gems)
			{
				sp_currency.spriteName = "UI_Gem";
				sp_currency.width = 56;
				sp_currency.height = 56;
			}
		}

		protected virtual void OnClickRenew ()
		{
			if (!canRenew)
				return;
			AudioManager.PlayInGameSFX (SFX_NAME.Generic_Btn);
			// A false result from the manager is treated as too few coins and opens the
			// not-enough-currency popup for the refresh price.
			if(GamePrepareManager.Instance.MissionManager.RenewMission())
			{
				RenewMission();
			}
			else
			{
				controller.PopNotEnoughCurrency(GameCurrency.COIN,currentMission.refreshcoins);
			}
		}

		protected virtual void OnClickComplete ()
		{
			AudioManager.PlayInGameSFX ((int)AudioManager.MenuSFXIdx.GOT_REWARD);
			// The saved flag and the local copy are cleared before the manager completes the
			// mission, so the redraw inside RenewMission shows the uncompleted layout.
			GameSaveManager.MissionComplete = false;
			complete = false;
			GamePrepareManager.Instance.MissionManager.CompleteCurrentMission();
			RenewMission ();
		}

		private void RenewMission ()
		{
			canRenew = false;
			StartCoroutine (IEnumeratorFade (0f, 1f, .2f, () => 
				{
					// Fires at full overlay opacity, before the redraw, with 1 as its value.
					callback.Invoke(id,PopupState.EventTrigged,1);
					UpdateMission ();
					lb_new.enabled = true;
					lb_new.bitmapFont = Localization.GetFont();
					lb_new.text = Localization.Get("NEW_MISSION");
					StartCoroutine (IEnumeratorFade (1f, 0f, .2f, () => 
						{
							canRenew = true;
						}));
				}));
		}

		/// <summary>
		/// Moves sp_fade's alpha from startVal to endVal one step per frame, then runs the
		/// callback. With time 0.2 the rate is 5, so a 0.02 s frame advances t by 0.1. On the last
		/// frame t may pass 1, but Mathf.Lerp clamps it, so the final alpha is exactly endVal.
		/// </summary>
		private IEnumerator IEnumeratorFade (float startVal,float endVal,float time,GameDelegate.VoidDelegate callback)
		{
			Color c = Color.white;
			c.a = startVal;
			float t = 0f;
			float rate = 1f / time;
			while (t < 1f) {
				t += Time.deltaTime * rate;
				c.a = Mathf.Lerp (startVal, endVal, t);
				sp_fade.color = c;
				yield return null;
			}
			if (callback != null)
				callback ();
		}
	}

}
