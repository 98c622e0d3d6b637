using UnityEngine;
using GoogleFu;

public class PackageTableCell : UIPopupTableCell {

	public UILabel		lb_name;
	public UILabel		lb_qty;
	public UILabel		lb_desc;
	public UILabel		lb_price;
	public UISprite		sp_pic;
	public GameObject 	specialDeal;


	public void SetupCell(int idx,IAPPackageStatsRow data)
	{
		base.SetupCell(idx);

		// When a package has both coins and gems, the gem amount follows the coin text.
		if (data._COINQTY > 0) {
			// 1000 coins and 5 gems give "1,000 5", and gems alone give "5". With neither, lb_qty
			// keeps its earlier text.
			lb_qty.text = data._COINQTY.ToString ("N0") + " ";
		}
		if (data._GEMQTY > 0) {
			lb_qty.text = (data._COINQTY > 0 ? lb_qty.text : "") + data._GEMQTY.ToString ("N0");
		}
		// The N format gives two decimals, so 4.99 shows as $4.99 in an en-US culture.
		lb_price.text = "$" + data._PRICE.ToString("N");
		sp_pic.spriteName = data._ICON;
		sp_pic.MakePixelPerfect ();
		SetSpecialDeal (data._HIGHLIGHT);
	}
	public void SetSpecialDeal (bool spDeal)
	{
		specialDeal.SetActive (spDeal);
	}
}
