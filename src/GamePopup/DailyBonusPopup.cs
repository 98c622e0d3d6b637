/*
 * Shows a week of daily bonuses and animates the newly granted days. SetPopupData turns the stored
 * got and give counts into positions within the week, resets the week when the two fall in
 * different weeks, and fills the cells. EndPop reports the grant through the callback and ticks
 * the new days one after another.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class DailyBonusPopup : BasicPopup
    {
        [SerializeField]
        GoogleFu.DailyBonusStatsRow[] statDataList;

        public DailyBonusCell[] cellList;
        public UISprite sp_effect;
        public UISprite sp_btnIcon;

        public bool gotReward = false;
        public bool lastBonus = false;
        public bool neetWeek = false;
        /// <summary>
        /// Day positions within the current week; got -1 means no earlier day of this week is
        /// ticked.
        /// </summary>
        int got = 0;
        int give = 0;

        /// <summary>
        /// Index of the last newly granted day, or -1 when there is none.
        /// </summary>
        public int newBonus = -1;

        public override PopupType GetPopupType()
        {
            return PopupType.DailyBonus;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            statDataList = (GoogleFu.DailyBonusStatsRow[])pPopupData[POPUP_KEY.DAILYBONUSD_ATA];
            // For a week length of 7, counts of 9 and 10 become 2 and 3, which leaves gotReward
            // and lastBonus false.
            got = (int)pPopupData[POPUP_KEY.BONUS_GOT] % DailyBonusManager.BonusWeekLength;
            give = (int)pPopupData[POPUP_KEY.BONUS_GIVE] % DailyBonusManager.BonusWeekLength;
            gotReward = (got == give);
            lastBonus = (give == 6);

            // This is the difference of the two week numbers. For a week length of 7 with counts 6
            // and 7 it is 1, so got becomes -1 and every day from the start counts as new.
            int weeks = (int)pPopupData[POPUP_KEY.BONUS_GIVE] / DailyBonusManager.BonusWeekLength + 1 - ((int)pPopupData[POPUP_KEY.BONUS_GOT] / DailyBonusManager.BonusWeekLength + 1);
            if (weeks != 0)
            {
                got = -1;
                neetWeek = true;
            }

            if (gotReward)
            {
                sp_btnIcon.spriteName = "UI_btn_confirm";
            }
            else
            {
                sp_btnIcon.spriteName = "UI_Icon_CollectionReady";
            }
            sp_btnIcon.MakePixelPerfect();
            UpdateCellData();
        }

        /// <summary>
        /// Days up to got are ticked at once, and days after got up to give are recorded in
        /// newBonus. sp_effect ends on the last of these cells.
        /// </summary>
        private void UpdateCellData()
        {
            for (int i = 0; i < cellList.Length; i++)
            {
                if (i < statDataList.Length)
                {
                    cellList[i].SetupCell(i, statDataList[i]);
                    if (i <= got)
                    {
                        cellList[i].TickBonus();
                        sp_effect.cachedTransform.localPosition = cellList[i].cachedTransform.localPosition;
                    }
                    else if (i <= give)
                    {
                        newBonus = i;
                        sp_effect.cachedTransform.localPosition = cellList[i].cachedTransform.localPosition;
                    }
                }
            }
        }

        public override void EndPop()
        {
            if (callback != null)
            {
                callback(id, PopupState.EventTrigged, 1);
            }
            float delayTime = 0.5f;
            // With got -1 and give 2, cells 0, 1 and 2 tick at 0.5, 0.6 and 0.7 seconds.
            for (int i = got; i < give; i++)
            {
                StartCoroutine(WaitToTick(cellList[i + 1], delayTime));
                delayTime += 0.1f;
            }
            // On the last day of the week, the last cell is ticked as well.
            if (lastBonus)
            {
                StartCoroutine(WaitToTick(cellList[cellList.Length - 1], delayTime));
            }
        }

        IEnumerator WaitToTick(DailyBonusCell cell, float time)
        {
            yield return new WaitForSeconds(time);
            cell.TickBonus();
        }

        protected override void HandleOnPressClose(GameObject go, bool state)
        {
            if (state)
            {
                // The sound tells whether a reward is still waiting.
                if (gotReward)
                {
                    AudioManager.PlayInGameSFX(SFX_NAME.Close_Btn);
                }
                else
                {
                    AudioManager.PlayInGameSFX(SFX_NAME.DailyBonus);
                }
            }
            else
            {
                controller.CloseByID(id);
            }
        }
    }
}
