/*
 * Credits popup that starts its position and alpha tweens only after popping in, and hides the
 * tween objects before asking the controller to close it.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class CreditsPopup : BasicPopup
    {
        public GameObject tweenPositionGO;
        public GameObject tweenAlphaGO;
        public TweenPosition tweenPosition;
        public TweenAlpha tweenAlpha;

        public override PopupType GetPopupType()
        {
            return PopupType.Credits;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
        }

        /// <summary>
        /// The tweens start here rather than during setup, so they play once the popup is fully
        /// shown.
        /// </summary>
        public override void EndPop()
        {
            base.EndPop();
            tweenPositionGO.SetActive(true);
            tweenPosition.enabled = true;
            tweenAlphaGO.SetActive(true);
            tweenAlpha.enabled = true;
        }

        protected override void HandleOnPressClose(GameObject go, bool state)
        {
            if (state)
            {
                AudioManager.PlayInGameSFX(SFX_NAME.Close_Btn);
            }
            else
            {
                // The tween objects are turned off before the close request so they stop while the
                // popup closes.
                tweenPositionGO.SetActive(false);
                tweenAlphaGO.SetActive(false);
                controller.CloseByID(id);
            }
        }
    }
}
