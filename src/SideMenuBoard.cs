/*
 * Collapsible side menu. One menu button toggles between a closed look (background sprite) and an
 * open one (frame sprite plus button group), refitting the frame each time. Each sub-button's
 * press reports its array index to OnClickButton, cast to SideMenuButtonName.
 */
using UnityEngine;

public class SideMenuBoard : UIBoard
{
    /// <summary>
    /// Values are used as indexes into buttons, so their order must match the order of the
    /// inspector array.
    /// </summary>
    public enum SideMenuButtonName
    {
        MoreGames = 0,
        DailyBonuns,
        Collection,
        FBPage,
        Setting
    }

    [SerializeField]
    UIButton btnMenu;
    [SerializeField]
    UISprite spMenuBg;
    [SerializeField]
    UISprite spMenuFrame;
    [SerializeField]
    EnvelopContent ecMenuFrame;
    [SerializeField]
    GameObject goBtnGroup;
    [SerializeField]
    UIButtonStruct[] buttons;
    [SerializeField]
    UIGrid gridBtns;

    public System.Action<SideMenuButtonName> OnClickButton;

    bool isOpen;

    public bool IsOpen
    {
        get
        {
            return isOpen;
        }
    }

    public override void OnEnable()
    {
        EventDelegate.Add(btnMenu.onClick, OnClickMenu);

        for (int i = 0; i < buttons.Length; i++)
        {
            // Indexes are assigned here, so each press event carries the slot number that maps to
            // the enum value.
            buttons[i].index = i;
            buttons[i].onPress += Handle_OnPressButton;
        }

        base.OnEnable();
    }

    public override void OnDisable()
    {
        EventDelegate.Remove(btnMenu.onClick, OnClickMenu);

        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].index = i;
            buttons[i].onPress -= Handle_OnPressButton;
        }
        
        base.OnDisable();
    }

    void Handle_OnPressButton(int intValue, bool boolValue)
    {
        // The action fires on press down; the click sound plays on release.
        if (boolValue)
            OnClickButton((SideMenuButtonName)intValue);
        else
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
    }

    public void OnClickClose()
    {
        isOpen = false;
        spMenuBg.enabled = true;
        spMenuFrame.enabled = false;
        goBtnGroup.SetActive(false);
        ecMenuFrame.Execute();
    }

    private void OnClickMenu()
    {
        if (isOpen)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLOSE);
            OnClickClose();
        }
        else
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.BUTTON_CLICK);
            OnClickOpen();
        }
    }

    public void OnClickOpen()
    {
        isOpen = true;
        spMenuBg.enabled = false;
        spMenuFrame.enabled = true;
        goBtnGroup.SetActive(true);
        ecMenuFrame.Execute();
    }

    internal void ActiveButton(SideMenuButtonName buttonName, bool isActive)
    {
        buttons[(int)buttonName].gameObject.SetActive(isActive);
    }

    internal void ResetFrame()
    {
        // The grid is laid out first, then the frame, so the frame fits the buttons' new
        // positions.
        gridBtns.Reposition();
        ecMenuFrame.Execute();
    }
}
