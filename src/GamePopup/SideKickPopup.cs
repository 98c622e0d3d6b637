using System.Collections;
using UnityEngine;
using GoogleFu;

namespace GamePopup
{
	public class SideKickPopup : BasicPopup {
		public UIPanel[] subPanels;
		public UIGrid uiGrid;
		public SideKickTableCell cellPefabs;
		public PulsateNumber couponNumber;
		public UIScrollView scrollView;
		public UISprite sp_leftArrow;
		public UISprite sp_rightArrow;

		[SerializeField]
		private SideKickStatsRow[] sidekickDataList;
		private SideKickTableCell[] cellList;
		/// <summary>
		/// -1 means nothing is selected yet. SelectSideKick returns early when asked for the index
		/// it already holds.
		/// </summary>
		private int selectedSideKickIndex = -1;

		public SideKickPopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.SideKick;
		}

		public override void SetPopupDepth(int depth)
		{
			base.SetPopupDepth (depth);
			for (int i = 0; i < subPanels.Length; ++i) {
				subPanels [i].depth = depth + i +1;
			}
		}

		protected override void OnEnable ()
		{
			base.OnEnable ();
			scrollView.onDragFinished = OnDragFinished;
		}

		protected override void OnDisable ()
		{
			base.OnDisable ();
		}

		private void OnDragFinished ()
		{
			if (-scrollView.transform.localPosition.x  < scrollView.bounds.size.x - 862-20)
			{
				sp_rightArrow.enabled = true;
			}
			else
			{
				sp_rightArrow.enabled = false;
			}
			if (scrollView.transform.localPosition.x < -20)
			{
				sp_leftArrow.enabled = true;
			}
			else
			{
				sp_leftArrow.enabled = false;
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			// Set directly from the saved coupons; later changes go through UpdateCoupon's Add.
			couponNumber.CurrentNum = GameSaveManager.CurrentCoupons;
			sidekickDataList = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRowList();
			Transform gridTransform = uiGrid.transform;
			cellList = new SideKickTableCell[sidekickDataList.Length];
			for(int i = 0 ; i < sidekickDataList.Length ; ++i)
			{
				SideKickTableCell instance = Instantiate(cellPefabs) as SideKickTableCell;
				instance.cachedTransform.parent = gridTransform;
				instance.cachedTransform.localScale = Vector3.one;
				instance.SetupCell (i, sidekickDataList[i]);
				instance.OnClickLevelUp = HandleLevelUpSideKick;
				instance.OnClickSelect = HandleSelectSideKick;
				cellList [i] = instance;
				int level = GameSaveManager.GetSideKickLevel(sidekickDataList[i]._SIDEKICKID);
				PriceStatsRow price = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(sidekickDataList[i]._SIDEKICKID);
				// A saved level below 0 locks the cell with a gem price. Level 0 offers an unlock
				// at the price's cost type and value. Above 0 the cell is selectable.
				if(level < 0)
				{
					instance.Selectable = false;
					instance.Lock(price._GEM);
				}
				else if(level == 0)
				{
					instance.Selectable = false;
					instance.UnLock((GameCurrency)price._COSTTYPE,price._COSTVAL);
				}
				else
				{
					instance.Selectable = true;
				}
			}
			uiGrid.repositionNow = true;

			// Must run after cellList is filled, because SelectSideKick indexes it; the saved
			// index must be in range.
			SelectSideKick(GameSaveManager.SelectedSideKickIDX);
		}
			
		public override void EndPop ()
		{
			base.EndPop ();
			OnDragFinished ();
			scrollView.SetDragAmount (-900, 0f, false);
		}

		private void UpdateCoupon ()
		{
			int coupon = GameSaveManager.CurrentCoupons;
			// Adds the gap between the saved coupons and the counter's target. For example, target
			// 120 and saved 100 adds -20.
			if(coupon != couponNumber.CurrentNum)
				couponNumber.Add(coupon - couponNumber.TargetNum);
		}

		public void SelectSideKick (int idx)
		{
			if (idx == selectedSideKickIndex)
				return;
			// A false result from Select(true) routes to the upgrade popup. On success the
			// previous cell is deselected, the index is saved and the menu's sidekick skin
			// changes.
			if (cellList [idx].Select (true)) {
				if (selectedSideKickIndex > -1)
				{
					cellList [selectedSideKickIndex].Select (false);
				}
				selectedSideKickIndex = idx;
				GameSaveManager.SelectedSideKickIDX = selectedSideKickIndex;
				GamePrepareManager.Instance.MenuUIController.ChangeSidekick (sidekickDataList [idx]._SKIN);
			} else {
				HandleLevelUpSideKick (idx);
			}
		}

		private void HandleLevelUpSideKick (int intValue)
		{
			// Opens the upgrade popup at once, passing the popup type, this row and a banner flag.
			Hashtable table = new Hashtable ();
			table.Add (POPUP_KEY.TYPE, PopupType.UpgradeSideKick);
			table.Add (POPUP_KEY.SIDEKICK_DATA, sidekickDataList [intValue]);
			table.Add (POPUP_KEY.SHOW_BANNER,true);
			GamePrepareManager.Instance.PopupController.PopImmediate (table, delegate(int targetId, PopupState state, int returnVal) {
				if (state == PopupState.EventTrigged)
				{
					// Re-reads the row so the cell is set up from fresh data, then marks it
					// selectable.
					sidekickDataList [intValue] = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRow (sidekickDataList [intValue]._SIDEKICKID);
					cellList [intValue].SetupCell (intValue, sidekickDataList [intValue]);
					cellList [intValue].Selectable = true;
					UpdateCoupon ();
					// For the already-selected index, SelectSideKick would return early, so
					// Select(true) is reapplied here to the freshly set-up cell.
					if (intValue == selectedSideKickIndex) cellList [intValue].Select (true);
					SelectSideKick (intValue);
				}
		});
		}

		private void HandleSelectSideKick (int intValue)
		{
			SelectSideKick (intValue);
		}
	}
}
