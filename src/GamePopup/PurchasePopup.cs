using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GamePopup
{
	public class PurchasePopup : BasicPopup
	{
		public UISprite sp_pic;
		public UILabel lb_desc;
		public UILabel lb_price;
		public UISprite sp_currency;
		public UIButton btn_purchase;

		public PurchasePopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Purchase;
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			EventDelegate.Add (btn_purchase.onClick, HandleOnClickPurchase);
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
			EventDelegate.Remove (btn_purchase.onClick, HandleOnClickPurchase);
		}

		public override void SetPopupData (int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
		{
			base.SetPopupData (pId, pPopupData, pController, pCallback);
		}

		/// <summary>
		/// Virtual, so a subclass can supply the action for the button wired in OnEnable.
		/// </summary>
		protected virtual void HandleOnClickPurchase ()
		{


		}
	}
}
