/*
 * Drives a panel of upgrade buttons, consumable buttons and a consumable chest button. It fills
 * them from data arrays and save data, and raises events when they are clicked. OnEnable builds
 * one click delegate per button and subscribes to the chest press and to GameSave's quantity
 * change event. OnDisable removes those same delegates, so OnEnable must run first. One selection
 * is tracked across both button groups, and consumablesTypeDict routes quantity changes to the
 * right button.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeBoard : UIBoard {

    [SerializeField] UpsButton[] btn_upgrades;
    [SerializeField] UIButtonStruct consumableChest;
    [SerializeField] ConsButton[] btn_consumables;

    [SerializeField] UISprite selector;

    public event GameDelegate.IntDelegate OnClickUpgrades;
    public event GameDelegate.IntDelegate OnClickConsumables;
    public event GameDelegate.VoidDelegate OnClickConsumablesChest;

    /// <summary>
    /// SetConsumablesButtons fills this map of consumable type to button index.
    /// HandleOnConsumableQtyChange looks types up here, so a type never set up makes that lookup
    /// throw.
    /// </summary>
    Dictionary<ConsumablesType, int> consumablesTypeDict = new Dictionary<ConsumablesType, int>();

    EventDelegate[] upgradesDelegateList;
    EventDelegate[] consumablesDelegateList;

    public void SetUpgradesButtons(Upgrades[] upgradesList) {
        for (int i = 0; i < btn_upgrades.Length; i++) {
            // Buttons beyond the data length are locked, so an empty list locks every button.
            if (i < upgradesList.Length) {
                btn_upgrades[i].gameObject.SetActive(true);
                UpdateUpgradesButtons(upgradesList[i], i);
            }
            else {
                btn_upgrades[i].Lock(true);
            }
        }
    }

    public void UpdateUpgradesButtons(Upgrades upgrades, int btnIdx) {
        btn_upgrades[btnIdx].SetButton(upgrades.icon, upgrades.level);
    }

    public void SetConsumablesButtons(Consumables[] consumablesList) {
        // Clearing first lets the setup run again. Add would throw on a type already present,
        // including a type repeated within one list.
        consumablesTypeDict.Clear();
        int allState = GameSave.GetInstance().GetConsumablesStates();
        for (int i = 0; i < btn_consumables.Length; i++) {
            if (i < consumablesList.Length) {
                btn_consumables[i].gameObject.SetActive(true);
                UpdateConsumablesButton(consumablesList[i], i, GameSave.GetInstance().GetConsumablesState(consumablesList[i].type));
                consumablesTypeDict.Add(consumablesList[i].type, i);
            }
            else {
                btn_consumables[i].Lock(true);
            }
        }
    }

    public void SetupConsumableChest(System.DateTime expireTime){

        // An existing timer component is reused, so repeated setup does not stack timers. The
        // countdown shows through the chest's name label with a fixed text argument.
        UITimerLabel countDown = consumableChest.gameObject.GetComponent<UITimerLabel>();
        if(countDown == null){
            countDown = consumableChest.gameObject.AddComponent<UITimerLabel>();
        }
        countDown.SetupTimer(expireTime, consumableChest.lb_name, "<AD>");
    }

    public void UpdateConsumablesButton(Consumables consumables, int btnIdx) {
        UpdateConsumablesButton(consumables, btnIdx, GameSave.GetInstance().GetConsumablesState(consumables.type));
    }

    public void UpdateConsumablesButton(Consumables consumables, int btnIdx, bool state) {
        // A button counts as having quantity only when the saved quantity is above zero.
        bool hasQty = GameSave.GetInstance().GetConsumableQty(consumables.type) > 0;
        btn_consumables[btnIdx].SetButton(consumables, state, hasQty);
    }

    public void UpdateConsumablesButtonState(int btnIdx, bool state) {
        btn_consumables[btnIdx].UseCons(state);
    }

    public void UpdateAllConsumablesButton() {
        for (int i = 0; i < btn_consumables.Length; i++) {
            btn_consumables[i].UseCons(GameSave.GetInstance().GetConsumablesState(btn_consumables[i].GetConsumablesType()));
        }
    }

    #region UnityMethod
    public override void OnEnable() {

        upgradesDelegateList = new EventDelegate[btn_upgrades.Length];
        for (int i = 0; i < btn_upgrades.Length; i++) {
            // Copying i into idx gives each closure its own index; capturing i directly would
            // leave every handler with the final loop value.
            int idx = i;
            // The delegates are kept in arrays so OnDisable can remove these exact instances.
            upgradesDelegateList[i] = new EventDelegate(() => {
                SelectItem(true, idx);
                // Clicking an upgrade shows the selector sprite on that button, while clicking a
                // consumable hides it.
                selector.enabled = true;
                selector.cachedTransform.position = btn_upgrades[idx].transform.position;
                if (OnClickUpgrades != null) {
                    OnClickUpgrades(idx);
                }
            });
            EventDelegate.Add(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);
        }

        consumablesDelegateList = new EventDelegate[btn_consumables.Length];
        for (int i = 0; i < btn_consumables.Length; i++) {
            int idx = i;
            consumablesDelegateList[i] = new EventDelegate(() => {
                SelectItem(false, idx);
                selector.enabled = false;
                if (OnClickConsumables != null) {
                    OnClickConsumables(idx);
                }
            });
            EventDelegate.Add(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);
        }
        consumableChest.onPress += HandleOnPressConsumableChest;
        GameSave.GetInstance().OnConsumableQtyChange += HandleOnConsumableQtyChange;
    }

    public override void OnDisable() {
        for (int i = 0; i < btn_upgrades.Length; i++) {
            EventDelegate.Remove(btn_upgrades[i].eventTrigger.onClick, upgradesDelegateList[i]);

        }
        for (int i = 0; i < btn_consumables.Length; i++) {
            EventDelegate.Remove(btn_consumables[i].eventTrigger.onClick, consumablesDelegateList[i]);
        }
        consumableChest.onPress -= HandleOnPressConsumableChest;
        GameSave.GetInstance().OnConsumableQtyChange -= HandleOnConsumableQtyChange;
    }
    #endregion

    #region Other
    /// <summary>
    /// These indices record the current selection, and -1 means none. SelectItem clears the
    /// previous selection in either group before it selects, so at most one button across both
    /// groups is selected.
    /// </summary>
    int lastSelectUpgs = -1;
    int lastSelectCons = -1;
    public void SelectItem(bool isUpgs, int idx) {
        if (lastSelectUpgs > -1) {
            btn_upgrades[lastSelectUpgs].Unselect();
            lastSelectUpgs = -1;
        }
        if (lastSelectCons > -1) {
            btn_consumables[lastSelectCons].Unselect();
            lastSelectCons = -1;
        }

        if (isUpgs) {
            lastSelectUpgs = idx;
            btn_upgrades[idx].Select();
        }
        else {
            lastSelectCons = idx;
            btn_consumables[idx].Select();
        }
    }

    void HandleOnConsumableQtyChange(int typeVal, int qtyVal){
        // The raw type value is cast to ConsumablesType and mapped to its button index, and a
        // quantity above zero frees that button.
        btn_consumables[consumablesTypeDict[(ConsumablesType)typeVal]].FreeCons(qtyVal > 0);
    }


    void HandleOnPressConsumableChest(int index, bool pressed){
        // Only the press-down edge raises the chest event; the release, with pressed false, is
        // ignored.
        if(pressed && OnClickConsumablesChest != null){
            OnClickConsumablesChest();
        }
    }
    #endregion
}
