/*
 * Shows popups as a stack on screen and keeps a first-in, first-out queue of popups waiting for an
 * empty screen. Each popup gets a new integer id, is created from the prefab registered for its
 * type and is stored in popupDict. It is then pushed on top at once (PopImmediate) or queued
 * (AddToQueue). Pushing covers the old top, sets the depth from the stack size and scales the new
 * popup in over 0.2 s before it becomes top. Closing scales it out, makes the new last entry top
 * and pulls the next queued popup only once the screen is empty. InitController runs lazily from
 * both entry points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GamePopup
{
	public class PopupController : MonoBehaviour
	{
		[SerializeField]
		Transform popupHolder;

		public BasicPopup[] popupPrefabs;
	
		/// <summary>
		/// Maps each popup type to its index in popupPrefabs.
		/// </summary>
		Dictionary<PopupType, int> popupPrefabIdxDict;
		/// <summary>
		/// Every created popup that is not yet closed, by id, whether it is shown or queued.
		/// </summary>
		public Dictionary<int, BasicPopup> popupDict;
		/// <summary>
		/// Ids added by AddToQueue, shown in order as the screen empties.
		/// </summary>
		public List<int> waitingQueue;
		/// <summary>
		/// Ids currently shown; the last element is the top popup.
		/// </summary>
		public List<int> popupInScene;
	
		int lastPopID;
	
		bool isInitialized = false;

		int GetNewPopupID ()
		{
			// Ids start at 1 and are never reused by this controller.
			return ++lastPopID;
		}

		int GetNewPopupDepth ()
		{
			const int DIST = 10;
			// PopOnTop adds the new id before calling this, so the first popup gets (1+1)*10 = 20
			// and the second gets 30.
			return (popupInScene.Count + 1) * DIST;
		}

		public int NumOfPopupInScene ()
		{
			if (popupInScene == null)
				return 0;
			return popupInScene.Count;
		}

		public int NumOfPopupInQueue ()
		{
			if (waitingQueue == null)
				return 0;
			return waitingQueue.Count;
		}

		public Transform PopupHolder {
			get {
				if (popupHolder == null) {
					// When none was assigned, a holder is created under the current UICamera's
					// object.
					popupHolder = NGUITools.AddChild (UICamera.current.gameObject).transform;
					popupHolder.name = "PopupHolder";
				}
				return popupHolder;
			}
		}
	
		public void InitController ()
		{
			if (isInitialized)
				return;
	
			// With no prefabs it returns without setting isInitialized, so the collections stay
			// null.
			if (popupPrefabs.Length < 1)
				return;
		
			popupPrefabIdxDict = new Dictionary<PopupType, int> ();
			for (int i = 0; i < popupPrefabs.Length; i++) {
				// On a duplicate type the error is logged and the first prefab's index is kept.
				if (popupPrefabIdxDict.ContainsKey (popupPrefabs [i].GetPopupType ()))
					Debug.LogError ("popup type duplicated in popupPrefabs");
				else
					popupPrefabIdxDict.Add (popupPrefabs [i].GetPopupType (), i);
			}
	
			popupDict = new Dictionary<int, BasicPopup> ();
			waitingQueue = new List<int> ();
			popupInScene = new List<int> ();
	
			isInitialized = true;
		}
	
		public bool CheckPopupInQueue (PopupType type)
		{
			// Scans popupDict, so queued popups match as well as shown ones.
			foreach (KeyValuePair<int, BasicPopup> pair in popupDict) {
				if (pair.Value.GetPopupType () == type)
					return true;
			}
			return false;
		}

		int CreatePopup (Hashtable popupData, PopupCallback callback)
		{
			int id = GetNewPopupID ();

			// popupData must hold a TYPE entry with a PopupType whose prefab was registered;
			// otherwise the cast or the lookup throws.
			PopupType type = (PopupType)popupData [POPUP_KEY.TYPE];
			BasicPopup obj = Instantiate (popupPrefabs [popupPrefabIdxDict [type]]) as BasicPopup;
			obj.SetPopupData (id, popupData, this, callback);
			// The popup is only created and registered here; nothing is shown until PopOnTop.
			obj.gameObject.SetActive (false);

			popupDict.Add (id, obj);
			return id;
		}
	
		public int PopImmediate (Hashtable popupData, PopupCallback callback = null)
		{
			if (!isInitialized)
				InitController ();
		
			int id = CreatePopup (popupData, callback);
			PopOnTop (id);
			return id;
		}
	
		public int AddToQueue (Hashtable popupData, PopupCallback callback = null)
		{
			if (!isInitialized)
				InitController ();
		
			int id = CreatePopup (popupData, callback);
			waitingQueue.Add (id);
			// The new popup shows at once only if the screen is empty; otherwise it waits its
			// turn.
			ProcessNextPopup ();
		
			return id;
		}
	
		//
		// Pre built Popup
		//
	
		public void PopShop ()
		{
			Hashtable popupData = new Hashtable ();
			popupData.Add (POPUP_KEY.TYPE, PopupType.Shop);
			popupData.Add (POPUP_KEY.SHOW_BANNER, true);

			PopImmediate (popupData, delegate(int id, PopupState state, int returnVal) {
			});
		}
		
		public int PopMsg (string msg)
		{
			Hashtable popupData = new Hashtable ();
			popupData.Add (POPUP_KEY.TYPE, PopupType.Message);
			popupData.Add (POPUP_KEY.MSG, msg);
			
			return PopImmediate (popupData, null);
		}

		public int PopLoading (string msg)
		{
			Hashtable popupData = new Hashtable ();
			popupData.Add (POPUP_KEY.TYPE, PopupType.Basic);
			popupData.Add (POPUP_KEY.MSG, msg);

			return PopImmediate (popupData);
		}

		public int PopNotEnoughCurrency (GameCurrency type, int val)
		{
			Hashtable popupData = new Hashtable ();
			popupData.Add (POPUP_KEY.TYPE, PopupType.Confirm);
	
			// For any other currency no MSG entry is added.
			switch (type) {
			case GameCurrency.COIN:
				popupData.Add (POPUP_KEY.MSG, "SYS_MSG_NO_COINS");
				break;
			case GameCurrency.COUPON:
				popupData.Add (POPUP_KEY.MSG, "SYS_MSG_NO_COUPON");
				break;
			case GameCurrency.GEM:
				popupData.Add (POPUP_KEY.MSG, "SYS_MSG_NO_GEMS");
				break;
			}

			return PopImmediate (popupData, delegate(int id, PopupState state, int returnVal) {
				// On the confirm event the message closes, and the shop opens for every currency
				// except coupons.
				if (state == PopupState.EventTrigged) {
					CloseByID (id);
					if (type != GameCurrency.COUPON)
						PopShop ();
				}
			});
		}
		
		public void PurchaseSucceed ()
		{
			Hashtable popupData = new Hashtable ();
			popupData.Add (POPUP_KEY.TYPE, PopupType.Message);
			popupData.Add (POPUP_KEY.MSG, "SYS_MSG_PUR_SUCC");
			
			PopImmediate (popupData);
		}
	
		void PopOnTop (int id)
		{
			BasicPopup topPopup = popupDict [id];
			if (popupInScene.Count > 0)
				popupDict [popupInScene [popupInScene.Count - 1]].Covered ();
		
			popupInScene.Add (id);
		
			// The root scale is reset, and the tween scales only animationTarget.
			topPopup.cachedTransform.localScale = Vector3.one;
			topPopup.SetPopupDepth (GetNewPopupDepth ());
			topPopup.StartPop ();
			
			//only tween the animation scale target
			StartCoroutine (UpdatePopupAnimation (topPopup, 0f, 1f, 0.2f, delegate() {
				// BecomeTop runs only after the 0.2 s scale-in ends.
				topPopup.EndPop ();
				topPopup.BecomeTop ();
			}));
		}
	
		void ProcessNextPopup ()
		{
			// Pulls at most one popup per call, and only onto an empty screen.
			if (popupInScene.Count == 0 && waitingQueue.Count > 0) {
				int id = waitingQueue [0];
				waitingQueue.RemoveAt (0);
				PopOnTop (id);
			}
		}
		
		public PopupType GetLastPopupType()
		{
			if (popupInScene.Count > 0) {
				int id = popupInScene[popupInScene.Count - 1];
				return popupDict[id].GetPopupType();
			}
			
			// Basic is also returned when nothing is shown, so callers cannot tell an empty screen
			// from a Basic popup on top.
			return PopupType.Basic;
		}
		
		public void CloseTopPopup ()
		{
			if (popupInScene.Count > 0) {
				int id = popupInScene [popupInScene.Count - 1];
				
				BasicPopup topPopup = popupDict [id];
				// The id is popped before BecomeTop so that the new last element is the popup that
				// gets focus.
				popupInScene.RemoveAt (popupInScene.Count - 1);
				topPopup.Close ();
				
				if (popupInScene.Count > 0)
					popupDict [popupInScene [popupInScene.Count - 1]].BecomeTop ();
				
				// The entry leaves popupDict at once, while the scale-out still runs on the
				// object.
				popupDict.Remove (id);
				StartCoroutine (UpdatePopupAnimation (topPopup, 1f, 0f, 0.2f, delegate() {
					topPopup.Disappear ();
				}));
			}
		
			// Runs even when nothing was shown, so a waiting popup can appear.
			ProcessNextPopup ();
		}
	
		public bool CloseByID (int id)
		{
			if (popupDict.ContainsKey (id)) {
				BasicPopup popup = popupDict [id];
				popup.Close ();
				popupDict.Remove (id);
				
				StartCoroutine (UpdatePopupAnimation (popup, 1f, 0f, 0.2f, delegate() {
					popup.Disappear ();
				}));
				
				//just remove the id in the list
				if (!popupInScene.Remove (id)) {
					waitingQueue.Remove (id);
				}
			
				// After closing a popup that is not on top, the unchanged top still gets
				// BecomeTop.
				if (popupInScene.Count > 0)
					popupDict [popupInScene [popupInScene.Count - 1]].BecomeTop ();
			
				ProcessNextPopup ();
			
				return true;
			}
		
			return false;
		}
	
		IEnumerator UpdatePopupAnimation (BasicPopup target, float startVal, float endVal, float time, GameDelegate.VoidDelegate callback)
		{
			float t = 0f;
			// With time 0.2 the rate is 5, so t reaches 1 after about 0.2 s of frames; Mathf.Lerp
			// clamps t, so the last frame lands exactly on endVal.
			float rate = 1f / time;
		
			// Only x and y are tweened; z stays at 1.
			Vector3 scale = Vector3.one;
			scale.x = startVal;
			scale.y = startVal;
			target.animationTarget.localScale = scale;
		
			while (t < 1f) {
				t += Time.deltaTime * rate;
			
				scale.x = Mathf.Lerp (startVal, endVal, t);
				scale.y = Mathf.Lerp (startVal, endVal, t);
				target.animationTarget.localScale = scale;
			
				yield return null;
			}
		
			if (callback != null)
				callback ();
		}
	}
}
