/*
 * Lets the player pick a hamster from a horizontal list and open its upgrade popup. SetPopupData
 * shows the current coupons, builds one cell per hamster row, marks each cell as locked,
 * purchasable or owned from its saved level, then selects the saved hamster. Choosing a cell that
 * cannot be selected opens the upgrade popup instead. A finished upgrade refreshes that cell, the
 * coupon display and the selection.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class HamsterPopup : BasicPopup
    {
        public UIPanel[] subPanels;

        public PulsateNumber couponNumber;
        public UIGrid uiGrid;
        public HamsterTableCell cellPefabs;
        public UIScrollView scrollView;

        public UISprite sp_leftArrow;
        public UISprite sp_rightArrow;

        [SerializeField]
        GoogleFu.HamsterStatsRow[] hamsterDataList;
        HamsterTableCell[] cellList;
        /// <summary>
        /// Index into cellList of the selected hamster; it stays -1 until the first selection
        /// succeeds.
        /// </summary>
        int selectedHamsterIndex = -1;

        public override PopupType GetPopupType()
        {
            return PopupType.Hamster;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            scrollView.onDragFinished = OnDragFinished;
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        /// <summary>
        /// Same arrow rule as the collection list: the right arrow shows while the scrolled
        /// distance is below the content width minus 882, and the left arrow once x is below -20.
        /// </summary>
        private void OnDragFinished()
        {
            if (-scrollView.transform.localPosition.x < scrollView.bounds.size.x - 862.0f - 20.0f)
            {
                sp_rightArrow.enabled = true;
            }
            else
            {
                sp_rightArrow.enabled = false;
            }
            if (scrollView.transform.localPosition.x < -20.0f)
            {
                sp_leftArrow.enabled = true;
            }
            else
            {
                sp_leftArrow.enabled = false;
            }
        }

        /// <summary>
        /// Depth 10 with two sub-panels gives them 11 and 12.
        /// </summary>
        public override void SetPopupDepth(int depth)
        {
            base.SetPopupDepth(depth);
            for (int i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].depth = depth + i + 1;
            }
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            couponNumber.CurrentNum = GameSaveManager.CurrentCoupons;
            UpdateCellData();
        }

        /// <summary>
        /// When the shown number differs from the saved count, passes the gap between the saved
        /// coupon count and the display's TargetNum to Add.
        /// </summary>
        private void UpdateCoupon()
        {
            int coupon = GameSaveManager.CurrentCoupons;
            if (coupon != couponNumber.CurrentNum)
            {
                couponNumber.Add(coupon - couponNumber.TargetNum);
            }
        }

        private void UpdateCellData()
        {
            hamsterDataList = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRowList();
            Transform trans = uiGrid.transform;
            cellList = new HamsterTableCell[hamsterDataList.Length];
            for (int i = 0; i < hamsterDataList.Length; i++)
            {
                HamsterTableCell c = Instantiate(cellPefabs) as HamsterTableCell;
                c.cachedTransform.parent = trans;
                c.cachedTransform.localScale = Vector3.one;
                c.SetupCell(i, hamsterDataList[i]);
                c.OnClickLevelUp = HandleLevelUpHamster;
                c.OnClickSelect = HandleSelectHamster;
                cellList[i] = c;

                // The saved level decides the cell mode. Below 0 the cell is locked and priced in
                // gems; at 0 it can be bought at the price row's cost type and value; above 0 it
                // is owned and selectable.
                int lv = GameSaveManager.GetHamsterLevel(hamsterDataList[i]._HAMSTERID);
                GoogleFu.PriceStatsRow price = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(hamsterDataList[i]._HAMSTERID);
                if (lv < 0)
                {
                    // Selectable is set before Lock or UnLock because both read it to decide what
                    // to show.
                    c.Selectable = false;
                    c.Lock(price._GEM);
                }
                else if (lv == 0)
                {
                    c.Selectable = false;
                    c.UnLock((GameCurrency)price._COSTTYPE, price._COSTVAL);
                }
                else
                {
                    c.Selectable = true;
                }
            }
            // The positions are laid out at once, before the saved selection is applied.
            uiGrid.Reposition();
            SelectHamster(GameSaveManager.SelectedHamsterIDX);
        }

        /// <summary>
        /// Selecting the current index again does nothing. A cell's Select(true) returns false when
        /// it is not selectable, and then the upgrade popup opens instead. On success the old cell
        /// is deselected, the index is saved, and the menu shows the new skin.
        /// </summary>
        public void SelectHamster(int idx)
        {
            if (idx == selectedHamsterIndex)
            {
                return;
            }
            if (cellList[idx].Select(true))
            {
                if (selectedHamsterIndex > -1)
                {
                    cellList[selectedHamsterIndex].Select(false);
                }
                selectedHamsterIndex = idx;
                GameSaveManager.SelectedHamsterIDX = selectedHamsterIndex;
                GamePrepareManager.Instance.MenuUIController.ChangeHamster(hamsterDataList[idx]._SKIN);
            }
            else
            {
                HandleLevelUpHamster(idx);
            }
        }

        public override void EndPop()
        {
            base.EndPop();
            OnDragFinished();
            scrollView.SetDragAmount(-900.0f, 0.0f, false);
        }

        private void HandleLevelUpHamster(int intValue)
        {
            Hashtable hash = new Hashtable();
            hash.Add(POPUP_KEY.TYPE, PopupType.UpgradeHamster);
            hash.Add(POPUP_KEY.HAMSTER_DATA, hamsterDataList[intValue]);
            hash.Add(POPUP_KEY.SHOW_BANNER, true);
            // PopImmediate opens the upgrade popup at once. Its callback runs on every state
            // change, and only EventTrigged means an upgrade finished.
            GamePrepareManager.Instance.PopupController.PopImmediate(hash, (targetId, state, returnVal) =>
            {
                if (state == PopupState.EventTrigged)
                {
                    //Update HamsterUI
                    hamsterDataList[intValue] = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow(hamsterDataList[intValue]._HAMSTERID);
                    // The row is reloaded and the cell rebuilt and made selectable, since its
                    // level and mode may have changed.
                    cellList[intValue].SetupCell(intValue, hamsterDataList[intValue]);
                    cellList[intValue].Selectable = true;
                    UpdateCoupon();
                    // Setting Selectable resets the label to SELECT, and SelectHamster returns
                    // early for the current index, so an already selected cell has to be marked
                    // again here.
                    if (intValue == selectedHamsterIndex) cellList[intValue].Select(true);
                    SelectHamster(intValue);
                }
            });
        }

        private void HandleSelectHamster(int intValue)
        {
            SelectHamster(intValue);
        }
    }
}
