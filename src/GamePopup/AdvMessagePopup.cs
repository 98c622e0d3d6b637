/*
 * Extends the confirm popup with an optional second button and a row of icons. SetPopupData reads
 * the icon height, the icon list and the second-button label from the popup data after the base
 * classes have handled theirs. The second button reports value 2 through the same callback that OK
 * uses for value 1. Handlers are attached on enable and detached on disable.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class AdvMessagePopup : ConfirmPopup
    {
        public UIEventListener btn_no;
        public UILabel lb_no;
        public UIWidget iconContainer;
        public UIAtlas iconAtlas;

        public override PopupType GetPopupType()
        {
            return PopupType.Advance;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            btn_no.onPress += OnPressNO;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            btn_no.onPress -= OnPressNO;
        }

        /// <summary>
        /// Press down only plays the close sound; release reports the second button as EventTrigged
        /// with value 2, so callers can tell it from OK (1).
        /// </summary>
        protected virtual void OnPressNO(GameObject go, bool state)
        {
            if (state)
            {
                //play btn sound
                AudioManager.PlayInGameSFX(SFX_NAME.Close_Btn);
            }
            else if (callback != null)
            {
                callback(id, PopupState.EventTrigged, 2);
            }
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            if (pPopupData.ContainsKey(POPUP_KEY.ICON_HEIGHT))
            {
                // The icon height is applied before SetupIcons runs, because the icons are scaled
                // against it.
                iconContainer.height = (int)pPopupData[POPUP_KEY.ICON_HEIGHT];
            }
            if (pPopupData.ContainsKey(POPUP_KEY.ICON_LIST))
            {
                SetupIcons((string)pPopupData[POPUP_KEY.ICON_LIST]);
            }
            if (pPopupData.ContainsKey(POPUP_KEY.BTN_LABLE_2))
            {
                lb_no.text = (string)pPopupData[POPUP_KEY.BTN_LABLE_2];
                btn_no.gameObject.SetActive(true);
                // Showing the second button moves OK 100 units left so the two buttons sit side by
                // side.
                btn_ok.transform.localPosition += Vector3.left * 100.0f;
            }
        }

        /// <summary>
        /// Icons are spread evenly across the container width. With width 400 and three names, the
        /// gap is 100 and the icons sit at x -100, 0 and 100. Each name must be a sprite in
        /// iconAtlas.
        /// </summary>
        private void SetupIcons(string str)
        {
            string[] iconList = str.Split(',');
            if (iconList.Length <= 0)
            {
                return;
            }
            int gap = iconContainer.width / (iconList.Length + 1);
            Vector3 localPos = Vector3.zero;
            localPos.x -= iconContainer.width / 2;
            for (int i = 0; i < iconList.Length; i++)
            {
                localPos.x += gap;
                UISprite sp = NGUITools.AddSprite(iconContainer.cachedGameObject, iconAtlas, iconList[i]);
                sp.cachedTransform.localPosition = localPos;
                sp.MakePixelPerfect();
                // Icons taller than the container are scaled down to its height with their aspect
                // kept, using integer math; a 120x160 icon in an 80-high container becomes 60x80.
                if (sp.height > iconContainer.height)
                {
                    sp.width = sp.width * iconContainer.height / sp.height;
                    sp.height = iconContainer.height;
                }
            }
        }
    }
}
