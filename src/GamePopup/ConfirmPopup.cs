/*
 * Adds an OK button to the message popup. Releasing it reports EventTrigged with value 1 through
 * the callback, and the popup data can set its label and hide the close button.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class ConfirmPopup : MessagePopup
    {
        public UIEventListener btn_ok;
        public UILabel lb_ok;

        public override PopupType GetPopupType()
        {
            return PopupType.Confirm;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            btn_ok.onPress += OnPressOK;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btn_ok.onPress -= OnPressOK;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            if (pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_1))
            {
                lb_ok.text = (string)pPopupData[POPUP_KEY.BTN_LABLE_1];
            }
            // Only the key's presence matters; the stored value is ignored.
            if (pPopupData.ContainsKey(POPUP_KEY.HIDE_CLOSE))
            {
                btn_close.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Pressing down plays the button sound; releasing with no callback set does nothing.
        /// </summary>
        protected virtual void OnPressOK(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
            }
            else if (callback != null)
            {
                callback(id, PopupState.EventTrigged, 1);
            }
        }
    }
}
