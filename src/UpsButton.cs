/*
 * Displays one upgrade button: its icon, level number and level progress sprite, along with
 * selected, unselected and locked looks.
 */
using UnityEngine;

public class UpsButton : MonoBehaviour {

    public UIEventTrigger eventTrigger;
    public UISprite icon;
    public UISprite iconBG;
    public UISprite levelBG;
    public UILabel level;
    public GameObject contentGroup;
    public UISprite sp_comingSoon;

    public string[] levelSpNames;
    [SerializeField] string selectUpgsSpName;
    [SerializeField] string unselectUpgsSpName;

    public void SetButton(string iconName, int lvNum) {
        icon.spriteName = iconName;
        icon.MakePixelPerfect();
        // Icons wider than 80 are scaled to width 80 with their aspect kept by integer math; for
        // example, 160x100 becomes 80x50.
        if (icon.width > 80) {
            icon.height = 80 * icon.height / icon.width;
            icon.width = 80;
        }
        level.text = lvNum.ToString();
        // Every five levels use the next background sprite and fill in fifths. Level 7 gives
        // sprite 1 and fill 2/5, level 5 gives sprite 0 and a full fill, and level 0 gives a fill
        // of 0. Levels past the sprite list keep the current sprite.
        int spIdx = (lvNum - 1) / 5;
        if (spIdx < levelSpNames.Length) {
            levelBG.spriteName = levelSpNames[spIdx];
        }
        levelBG.fillAmount = ((lvNum - 1) % 5 + 1) / 5f;
    }

    public void Unselect() {
        iconBG.spriteName = unselectUpgsSpName;
    }

    public void Select() {
        iconBG.spriteName = selectUpgsSpName;
    }

    public void Lock(bool lockBtn) {
        contentGroup.SetActive(!lockBtn);
        sp_comingSoon.enabled = lockBtn;
        // Disabling the collider stops clicks on a locked button, and this object must have a
        // Collider.
        GetComponent<Collider>().enabled = !lockBtn;
    }
}
