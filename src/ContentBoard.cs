/*
 * Detail panel that shows the name, icon, description and price of an upgrade or a consumable, and
 * raises OnClickBuy when the buy button is clicked while the panel is enabled. Both Show methods
 * overwrite the same labels, so the last call decides what is displayed.
 */
using UnityEngine;
using Google2u;

public class ContentBoard : UIBoard
{
    [SerializeField]
    private UILabel lb_name;

    [SerializeField]
    private UISprite sp_icon;

    [SerializeField]
    private UILabel lb_desc;

    [SerializeField]
    private UIButton btn_buy;
    [SerializeField]
    private UISprite sp_btnIcon;
    [SerializeField]
    private UILabel lb_price;

    public UIButton btn_close;

    public event GameDelegate.VoidDelegate OnClickBuy;

    public override void OnEnable()
    {
        EventDelegate.Add(btn_buy.onClick, HandleOnClickBuyBtn);
    }

    public override void OnDisable()
    {
        EventDelegate.Remove(btn_buy.onClick, HandleOnClickBuyBtn);
    }

    private void HandleOnClickBuyBtn()
    {
        if (OnClickBuy != null)
            OnClickBuy();
    }

    public void ShowUpgradesContent(Upgrades content)
    {
        lb_name.text = content.name;
        sp_icon.spriteName = content.icon;
        lb_desc.text = content.desc;
        // Upgrades are priced with upgradeCost, while consumables use their cost field.
        lb_price.text = GamePrepareManager.GetPriceString(content.currency, content.upgradeCost);
    }

    public void ShowConsumablesContent(Consumables content)
    {
        lb_name.text = content.name;
        sp_icon.spriteName = content.icon;
        lb_desc.text = content.desc;
        lb_price.text = GamePrepareManager.GetPriceString(content.currency, content.cost);
    }
}
