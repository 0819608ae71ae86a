/*
 * A daily bonus cell shows an icon, a day label and a quantity. The flag marking the day as
 * claimed is cleared on setup and turned on by TickBonus.
 */
using UnityEngine;

public class DailyBonusCell : UIPopupTableCell
{
	public UISprite sp_icon;
	public UISprite sp_flag;
	public UILabel lb_day;
	public UILabel lb_qty;

	/// <summary>
	/// Both handlers are left empty and skip the base calls, so enabling or disabling this cell
	/// runs none of the base logic.
	/// </summary>
	protected override void OnEnable ()
	{
	}
	protected override void OnDisable()
	{
	}

	public void SetupCell(int idx, Google2u.DailyBonusStatsRow data)
	{
		sp_icon.spriteName = data.Icon;
		sp_icon.MakePixelPerfect();
		// Wide icons are scaled to 100 pixels wide, keeping their aspect ratio in integer math:
		// 200x150 becomes 100x75. Hamster and SideKick icons keep their native size.
		if(sp_icon.width > 100 && data.Type != "Hamster" && data.Type != "SideKick"){
			sp_icon.height = 100 * sp_icon.height / sp_icon.width;
			sp_icon.width = 100;
		}
		if(lb_day != null){
			lb_day.bitmapFont = Localization.GetFont();
			// The day index is 1-based in the key, so idx 0 looks up "DAY1".
			lb_day.text = Localization.Get("DAY"+(idx+1));
		}
		if(lb_qty != null){
			lb_qty.text = data.QTY.ToString("N0");
		}
		sp_flag.enabled = false;
	}

	public void TickBonus()
	{
		sp_flag.enabled = true;
	}
}
