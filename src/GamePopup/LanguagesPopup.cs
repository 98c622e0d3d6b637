/*
 * Shows language buttons and reports the chosen one. Each button's press listener is attached on
 * enable and detached on disable. On release, the pressed button's index is marked as selected and
 * sent through the callback as the event value. SELECTED_INDEX in the popup data sets the initial
 * mark.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class LanguagesPopup : BasicPopup
    {
        public UIButton[] btn_Languages;
        public UILabel[] btn_LanguageFlags;

        public string spNameOn;
        public string spNameOff;

        public override PopupType GetPopupType()
        {
            return PopupType.Languages;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            foreach (UIButton btn in btn_Languages)
            {
                btn.GetComponent<UIEventListener>().onPress += HandleOnPressOption;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            foreach (UIButton btn in btn_Languages)
            {
                btn.GetComponent<UIEventListener>().onPress -= HandleOnPressOption;
            }
        }

        private void HandleOnPressOption(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
            }
            else
            {
                // Every button is compared with the released object, so the value sent is the
                // button's position in btn_Languages.
                for (int i = 0; i < btn_Languages.Length; i++)
                {
                    if (btn_Languages[i].gameObject == go)
                    {
                        SetButtonStates(i);
                        callback(id, PopupState.EventTrigged, i);
                    }
                }
            }
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            if (pPopupData.ContainsKey(POPUP_KEY.SELECTED_INDEX))
            {
                int selected = (int)pPopupData[POPUP_KEY.SELECTED_INDEX];
                SetButtonStates(selected);
            }
        }

        public void SetButtonStates(int selected)
        {
            // Only indices 0 to 2 are shown, labelled from the LANGUAGE entry at that index, so
            // btn_LanguageFlags needs an entry for each of them. The matching index gets spNameOn
            // and the others spNameOff, so an index outside 0 to 2 leaves every button off.
            for (int i = 0; i < btn_Languages.Length; i++)
            {
                if (i < 3)
                {
                    btn_LanguageFlags[i].text = Localization.Get("LANGUAGE", i);
                    btn_Languages[i].gameObject.SetActive(true);
                    if (i == selected)
                    {
                        SetButtonState(i, true);
                    }
                    else
                    {
                        SetButtonState(i, false);
                    }
                }
                else
                {
                    btn_Languages[i].gameObject.SetActive(false);
                }
            }
        }

        private void SetButtonState(int idx, bool state)
        {
            btn_Languages[idx].normalSprite = state ? spNameOn : spNameOff;
        }
    }
}
