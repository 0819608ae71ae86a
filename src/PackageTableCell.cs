/*
 * Table cell for a shop package that shows an icon, a title, a price and a special-deal marker,
 * each set by a separate call.
 */
using Google2u;
using UnityEngine;
using static GameGlobal;
public class PackageTableCell : UIPopupTableCell
{
    [SerializeField]
    private UILabel lb_name;

    [SerializeField]
    private UILabel lb_qty;

    [SerializeField]
    private UILabel lb_desc;

    [SerializeField]
    private UILabel lb_price;

    [SerializeField]
    private UISprite sp_pic;

    [SerializeField]
    private GameObject specialDeal;

    /// <summary>
    /// Exposes the price label so callers can read or replace it directly.
    /// </summary>
    public UILabel PriceLable
    {
        get { return lb_price; }
        set { lb_price = value; }
    }

    public void SetCellIcon(string spName)
    {
        sp_pic.spriteName = spName;
        // MakePixelPerfect resizes the sprite to the new image's native size.
        sp_pic.MakePixelPerfect();
    }

    public void SetPrice(string priceStr)
    {
        lb_price.SetTextAndLocalizeFont(priceStr);
    }

    /// <summary>
    /// The title text goes into the quantity label.
    /// </summary>
    public void SetTitle(string titleStr)
    {
        lb_qty.SetTextAndLocalizeFont(titleStr);
    }

    /// <summary>
    /// Turns the special-deal marker object on or off.
    /// </summary>
    public void SetSpecialDeal(bool spDeal)
    {
        specialDeal.SetActive(spDeal);
    }
}
