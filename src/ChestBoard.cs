/*
 * Keeps a grid of chest buttons in step with an array of package rows, plus a menu button that
 * opens and closes that grid. SetupChest reuses buttons by index, creates missing ones from
 * buttonPrefab and destroys extras, so after the call buttonList holds one button per package.
 * Pressing a button only plays a sound; releasing it reports its index through callback. isOpen
 * tracks whether the grid is showing, and spMenuBg switches between two sprites to match.
 */
using System;
using System.Collections.Generic;
using Google2u;
using UnityEngine;

public class ChestBoard : UIBoard
{
    public GameDelegate.IntDelegate callback;
    public UIIconButtonStruct buttonPrefab;
    public List<UIIconButtonStruct> buttonList;

    public UIGrid btnGrid;
    public UIAtlas IconAtlas;

    [UnityEngine.SerializeField]
    private UIButton btnMenu;

    [UnityEngine.SerializeField]
    private UISpriteSwitcher spMenuBg;

    bool isOpen = false;
    public bool IsOpen { get { return isOpen; } }

    public override void OnEnable()
    {
        EventDelegate.Add(btnMenu.onClick, OnClickMenu);
        base.OnEnable();
    }

    public override void OnDisable()
    {
        EventDelegate.Remove(btnMenu.onClick, OnClickMenu);
        base.OnDisable();
    }

    public override void ShowBoard(GameDelegate.VoidDelegate callback)
    {
        // When the board is already shown the base show is skipped, so the new callback is not
        // passed on.
        if (!shown)
        {
            base.ShowBoard(callback);
        }
    }

    public override void HideBoard(GameDelegate.VoidDelegate callback)
    {
        base.HideBoard(callback);
    }

    public UIIconButtonStruct GetChest(int index)
    {
        // An index at or past the list end gives null instead of throwing.
        if (index < buttonList.Count)
            return buttonList[index];

        return null;
    }

    internal void SetupChest(PackageStatsRow[] specialIapPackage, bool reload)
    {
        UnityEngine.Debug.Log("SetupChest:" + Screen.width);
        for (int i = 0; i < specialIapPackage.Length; i++)
        {
            PackageStatsRow package = specialIapPackage[i];
            UIIconButtonStruct button;
            // A new button subscribes BtnOnPress once, here; a reused button keeps its earlier
            // subscription.
            if (buttonList.Count <= i)
            {
                button = GameObject.Instantiate<UIIconButtonStruct>(buttonPrefab);
                button.transform.SetParent(btnGrid.transform);
                button.transform.localScale = Vector3.one;

                button.onPress += BtnOnPress;
                buttonList.Add(button);
            }
            else
            {
                button = buttonList[i];
            }
            button.gameObject.SetActive(true);
            button.btn_main.enabled = true;
            // The index is rewritten on every setup, so a press reports the package's current
            // position.
            button.index = i;
            if (package.CostType == "AD")
            {
                // Ad chests get the FREE localization key, and the broadcast makes the label
                // refresh with it; other chests get an empty name.
                button.lb_name.GetComponent<UILocalize>().key = "FREE";
                button.lb_name.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                button.lb_name.text = string.Empty;
            }
            button.btn_main.normalSprite = package.Icon.GetSplited(0, ',');

            if (specialIapPackage[i].CostType == "AD")
            {
                FreeChestStatsRow row = GamePrepareManager.Instance.ChestManager.GetFreeChestStatsRow(package.StoreId);
                Singleton<AdManager>.Instance.PreloadEvent(row.placementid);
                UITimerLabel timer = button.gameObject.GetComponent<UITimerLabel>();
                // The timer component is added only when absent, so repeated setups reuse one per
                // button.
                if (timer == null)
                    timer = button.gameObject.AddComponent<UITimerLabel>();
                timer.SetupTimer(GamePrepareManager.Instance.ChestManager.ChestTime(package.StoreId), button.lb_sub, string.Empty);
            }
        }

        // Surplus buttons are removed from the end: with 4 buttons and 2 packages, buttons 3 and
        // then 2 are unsubscribed and destroyed.
        while (buttonList.Count > specialIapPackage.Length)
        {
            var lastBtn = buttonList[buttonList.Count - 1];
            lastBtn.onPress -= BtnOnPress;
            Destroy(lastBtn.gameObject);
            buttonList.RemoveAt(buttonList.Count - 1);
        }

        // The grid lays itself out again after buttons were added, removed or reactivated.
        btnGrid.repositionNow = true;
    }

    public void DisableBtn(int index, bool hide = true)
    {
        if (index < buttonList.Count)
        {
            // hide deactivates the button; otherwise it stays visible but btn_main is disabled. An
            // out-of-range index does nothing.
            if (hide)
                buttonList[index].gameObject.SetActive(false);
            else
                buttonList[index].btn_main.enabled = false;
        }
    }

    private void BtnOnPress(int index, bool pressed)
    {
        if (pressed)
        {
            AudioManager.PlayInGameSFX((int)SFXSoundId.ui_button);
        }
        else
        {
            if (callback != null)
            {
                callback(index);
            }
        }
    }

    public void OnClickClose()
    {
        isOpen = false;
        spMenuBg.Switch(0);
        btnGrid.gameObject.SetActive(false);
    }

    private void OnClickMenu()
    {
        if (isOpen)
        {
            AudioManager.PlayInGameSFX((int)SFXSoundId.ui_back);
            OnClickClose();
        }
        else
        {
            AudioManager.PlayInGameSFX((int)SFXSoundId.ui_button);
            OnClickOpen();
        }
    }

    public void OnClickOpen()
    {
        spMenuBg.Switch(1);
        btnGrid.gameObject.SetActive(true);
        isOpen = true;
    }
}
