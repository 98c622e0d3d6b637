using System.Collections;
using UnityEngine;
using GoogleFu;

namespace GamePopup
{
	public class ShopPopup : BasicPopup
	{
		public UIPanel[] subPanels;
		public UIGrid uiGrid;
		public PackageTableCell cellPefabs;
		public UIScrollView scrollView;
		public UISprite sp_leftArrow;
		public UISprite sp_rightArrow;
		public GameObject go_sdmsg;

		[SerializeField]
		private IAPPackageStatsRow[] packageDataList;
		private PackageTableCell[] cellList;

		public ShopPopup ()
		{

		}

		public override PopupType GetPopupType ()
		{
			return PopupType.Shop;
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
			// The right arrow shows while the leftward scroll offset is under the content width
			// minus 882. For example, content 1500 wide at offset 500 gives 500 < 618, so it
			// shows. The left arrow shows once the view has moved more than 20 to the left.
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

		public override void SetPopupDepth(int depth)
		{
			base.SetPopupDepth (depth);
			// Sub-panels take consecutive depths above the popup's own in array order. Depth 10
			// gives 11, 12 and so on, so they draw over the base panel.
			for (int i = 0; i < subPanels.Length; ++i) {
				subPanels [i].depth = depth + i+1;
			}
		}

		public override void SetPopupData(int pId, Hashtable pPopupData,PopupController pController,PopupCallback pCallback)
		{
			base.SetPopupData(pId,pPopupData,pController,pCallback);
			UpdateCellData ();
		}

		public override void EndPop ()
		{
			base.EndPop ();
			OnDragFinished ();
			// The arrows are computed before SetDragAmount moves the view.
			scrollView.SetDragAmount (-900, 0f, false);
		}

		private void UpdateCellData ()
		{
			// Old cells are destroyed before new ones are built, so a rebuild does not duplicate
			// rows; Unity carries out Destroy at the end of the frame.
			if (cellList != null) {
				foreach (PackageTableCell cell in cellList) {
					Destroy (cell.gameObject);
				}
			}
			packageDataList = GamePrepareManager.Instance.IAPManager.GetIAPPackageStatsRowList(IAPManager.PackageType.DISCOUNT,IAPManager.PackageType.GEM,IAPManager.PackageType.COIN);
			bool sdDeal = false;
			// go_sdmsg shows if at least one package has _HIGHLIGHT set.
			foreach (IAPPackageStatsRow package in packageDataList) {
				if (package._HIGHLIGHT)
					sdDeal = true;
			}
			go_sdmsg.SetActive (sdDeal);
			Transform gridTransform = uiGrid.transform;
			cellList = new PackageTableCell[packageDataList.Length];
			for (int i = 0; i < packageDataList.Length; ++i) {
				PackageTableCell instance = Instantiate (cellPefabs) as PackageTableCell;
				instance.cachedTransform.parent = gridTransform;
				instance.cachedTransform.localScale = Vector3.one;
				instance.SetupCell (i, packageDataList [i]);
				// Each cell reports its own index, and HandleSelectPackage uses it to pick the
				// package from packageDataList.
				instance.OnClickSelect = HandleSelectPackage;
				cellList [i] = instance;
			}
			uiGrid.repositionNow = true;
		}

		private void HandleSelectPackage (int intValue)
		{
			AudioManager.PlayInGameSFX((int)AudioManager.MenuSFXIdx.PURCHASE);
			// Only a successful purchase rebuilds the list; a failed one leaves it unchanged.
			GamePrepareManager.Instance.IAPManager.Purchase (packageDataList [intValue]._SOOMLAID,delegate(bool boolValue) {
				if(boolValue)
				{
					UpdateCellData();
				}
			});
		}
	}
}
