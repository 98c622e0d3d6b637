/*
 * Base for every popup the controller manages. It keeps the id, controller and callback from
 * SetPopupData and reports each lifecycle step through the callback: InQueue on setup, Popping on
 * StartPop, OnTop and Covered as the stack changes, Closing on Close, and Disappear just before
 * the object is destroyed. The close button asks the controller to close this popup by id rather
 * than closing it directly.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class BasicPopup : MonoBehaviour
    {
        #region variables
        /// <summary>
        /// Called with this popup's id, a state and a value; subclasses use the value to tell their
        /// buttons apart.
        /// </summary>
        public PopupCallback callback;
        public int id;
        public PopupController controller;
        public Transform cachedTransform;
        public Transform animationTarget;

        public GameObject backgraundDim;
        [SerializeField]
        protected UIPanel popupPanel;

        public UIEventListener btn_close;
        #endregion

        public virtual PopupType GetPopupType()
        {
            return PopupType.Basic;
        }

        /// <summary>
        /// Subclasses with extra panels override this to stack them above popupPanel.
        /// </summary>
        public virtual void SetPopupDepth(int depth)
        {
            popupPanel.depth = depth;
        }

        protected virtual void OnEnable()
        {
            if (btn_close != null)
            {
                btn_close.onPress += HandleOnPressClose;
            }
        }

        protected virtual void OnDisable()
        {
            if (btn_close != null)
            {
                btn_close.onPress -= HandleOnPressClose;
            }
        }

        public virtual void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            id = pId;
            controller = pController;
            callback = pCallback;
            // Moves the popup under the controller's holder transform before any state is
            // reported.
            cachedTransform.parent = pController.PopupHolder;
            if (callback != null)
            {
                callback(id, PopupState.InQueue, 0);
            }
            // An AUTO_CLOSE value of true hides the close button, and false shows it.
            if (pPopupData.ContainsKey(POPUP_KEY.AUTO_CLOSE))
            {
                btn_close.gameObject.SetActive(!(bool)pPopupData[POPUP_KEY.AUTO_CLOSE]);
            }
            // Only the key's presence matters here; Close turns the banner back off.
            if (pPopupData.ContainsKey(POPUP_KEY.SHOW_BANNER))
            {
                AdManager.Instance.ShouldShowBanner = true;
            }
        }

        public virtual void StartPop()
        {
            AudioManager.PlayInGameSFX(SFX_NAME.Popup);
            gameObject.SetActive(true);
            if (callback != null)
            {
                callback(id, PopupState.Popping, 0);
            }
        }

        public virtual void EndPop()
        {
        }

        /// <summary>
        /// The dim background shows only while this popup is on top. It is hidden again when the
        /// popup is covered, closed or gone.
        /// </summary>
        public virtual void BecomeTop()
        {
            backgraundDim.SetActive(true);
            if (callback != null)
            {
                callback(id, PopupState.OnTop, 0);
            }
        }

        public virtual void Covered()
        {
            backgraundDim.SetActive(false);
            if (callback != null)
            {
                callback(id, PopupState.Covered, 0);
            }
        }

        public virtual void Close()
        {
            AdManager.Instance.ShouldShowBanner = false;
            AudioManager.PlayInGameSFX(SFX_NAME.Popup_Close);
            backgraundDim.SetActive(false);
            if (callback != null)
            {
                callback(id, PopupState.Closing, 0);
            }
        }

        public virtual void Disappear()
        {
            backgraundDim.SetActive(false);
            if (callback != null)
            {
                callback(id, PopupState.Disappear, 0);
            }
            // Disappear is the last step: after reporting, the whole object is destroyed, so
            // nothing should be called on it afterwards.
            GameObject.Destroy(gameObject);
        }

        /// <summary>
        /// Pressing down plays the sound; releasing asks the controller to close this popup.
        /// </summary>
        protected virtual void HandleOnPressClose(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(SFX_NAME.Close_Btn);
            }
            else
            {
                controller.CloseByID(id);
            }
        }
    }
}
