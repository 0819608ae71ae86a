/*
 * Displays one consumable as a selectable button. SetButton stores the data and fills in icon,
 * price and toggle; Select, Unselect and UseCons then change only its look, and Lock also controls
 * whether it takes input.
 */
using UnityEngine;
using Google2u;

public class ConsButton : MonoBehaviour
{
    Consumables consData;
    public UIEventTrigger eventTrigger;
    public UISprite toggleSp;
    public UISprite icon;
    public UISprite iconBG;
    public UILabel lb_qty;
    public GameObject contentGroup;
    public UISprite sp_comingSoon;
    [SerializeField]
    private string selectConsSpName;
    [SerializeField]
    private string unselectConsSpName;

    public ConsumablesType GetConsumablesType()
    {
        // Falls back to ADDLIFE while SetButton has not yet stored any data.
        if (consData != null)
            return consData.type;
        else
            return ConsumablesType.ADDLIFE;
    }

    public void SetButton(Consumables data, bool useState, bool free)
    {
        consData = data;
        icon.spriteName = data.icon;
        icon.MakePixelPerfect();
        iconBG.spriteName = unselectConsSpName;

        // Wide icons shrink to 90 wide, keeping their aspect: 120x60 becomes 90x45. Height is set
        // first because it needs the old width.
        if (icon.width > 90)
        {
            icon.height = 90 * icon.height / icon.width;
            icon.width = 90;
        }

        FreeCons(free);
        UseCons(useState);
    }

    public void FreeCons(bool isFree)
    {
        if (isFree)
        {
            lb_qty.text = "FREE";
        }
        else
        {
            // Needs consData from SetButton. With a cost of 1500 this gives the currency name in
            // angle brackets, then 1,500 in a culture that groups with commas.
            lb_qty.text = "<" + consData.currency.GetName() + ">" + consData.cost.ToString("N0");
        }
    }

    public void UseCons(bool useState)
    {
        toggleSp.enabled = useState;
    }

    public void Unselect()
    {
        iconBG.spriteName = unselectConsSpName;
    }

    public void Select()
    {
        iconBG.spriteName = selectConsSpName;
    }

    public void Lock(bool lockBtn)
    {
        contentGroup.SetActive(!lockBtn);
        sp_comingSoon.enabled = lockBtn;
        GetComponent<Collider>().enabled = !lockBtn;
    }
}
