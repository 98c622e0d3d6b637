/*
 * Lists every collection in a horizontal scroll view and lets the player claim finished ones.
 * SetPopupData builds one cell per collection row, connects each cell's select click to
 * HandleSelectCollection, and asks the grid to reposition. The end of a drag and EndPop both
 * update the left and right arrows from the scroll position.
 */
using System.Collections;
using UnityEngine;

namespace GamePopup
{
    public class CollectionPopup : BasicPopup
    {
        public UIPanel[] subPanels;

        public UIGrid uiGrid;
        public CollectionTableCell cellPefabs;
        public UIScrollView scrollView;

        public UISprite sp_leftArrow;
        public UISprite sp_rightArrow;

        [SerializeField]
        GoogleFu.CollectionStatsRow[] collectionDataList;
        CollectionTableCell[] cellList;

        public override PopupType GetPopupType()
        {
            return PopupType.Collection;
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
        /// The right arrow shows while the scrolled distance is below the content width minus 862
        /// and a 20 margin. With content 2000 wide the limit is 1118, so at x -500 it shows. The
        /// left arrow shows once x is below -20.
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
        /// Sub-panels stack directly above the main panel: depth 10 with two sub-panels gives them
        /// 11 and 12.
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
            UpdateCellData();
        }

        public override void EndPop()
        {
            base.EndPop();
            OnDragFinished();
            // The arrows were refreshed from the position held before this drag reset.
            scrollView.SetDragAmount(-900.0f, 0.0f, false);
        }

        private void UpdateCellData()
        {
            collectionDataList = GamePrepareManager.Instance.CollectionManager.GetAllCollectionStatsRow();
            Transform trans = uiGrid.transform;
            cellList = new CollectionTableCell[collectionDataList.Length];
            for (int i = 0; i < collectionDataList.Length; i++)
            {
                CollectionTableCell c = Instantiate(cellPefabs) as CollectionTableCell;
                c.cachedTransform.parent = trans;
                c.cachedTransform.localScale = Vector3.one;
                c.SetupCell(i, collectionDataList[i]);
                c.OnClickSelect = HandleSelectCollection;
                cellList[i] = c;
            }
            // repositionNow lets the grid lay out the new cells on its next update.
            uiGrid.repositionNow = true;
        }

        /// <summary>
        /// The cell is marked as claimed before the reward is requested. The account board
        /// refreshes only when GetCollectionReward returns true.
        /// </summary>
        private void HandleSelectCollection(int intValue)
        {
            AudioManager.PlayInGameSFX(SFX_NAME.Generic_Btn);
            cellList[intValue].UpdateRewardBtn(true, true);
            if (GamePrepareManager.Instance.CollectionManager.GetCollectionReward(collectionDataList[intValue]))
            {
                GamePrepareManager.Instance.MenuUIController.UpdateAccountBorad();
            }
        }
    }
}
