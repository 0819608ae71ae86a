/*
 * Lists the hamster characters in a scrolling grid, sorted by their price-table SortingOrder, and
 * lets the player select owned hamsters or open the upgrade popup for them. SetPopupData stores
 * the optional select and level-up delegates, sets the coupon counter, and builds one cell per
 * hamster. Building the cells ends by selecting the hamster stored in the save data. Selecting a
 * cell that refuses selection sends the player to HandleLevelUpHamster instead. When that upgrade
 * popup reports back, UpdateCell refreshes the cell, animates the coupon change and selects the
 * hamster. The scroll arrows are recalculated after each drag and when the popup finishes opening.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using static GameGlobal;

namespace GamePopup
{
    /// <summary>
    /// `hamsterIdList` and `cellList` share indexes with the sorted `hamsterDataList`, so one index
    /// identifies the same hamster in all three.
    /// </summary>
    public class HamsterPopup : BasicPopup
    {
        public UIPanel[] subPanels;
        public UIGrid uiGrid;
        public HamsterTableCell cellPefabs;

        public PulsateNumber couponNumber;
        public UIScrollView scrollView;
        public UISprite sp_leftArrow;
        public UISprite sp_rightArrow;
        [SerializeField]
        private Google2u.HamsterStatsRow[] hamsterDataList;
        [SerializeField]
        private List<string> hamsterIdList;
        private HamsterTableCell[] cellList;

        public UIEventListener btn_publisherInfo;

        private GameDelegate.IntDelegate onSelectHamster;
        private GameDelegate.IntDelegate onLevelUpHamster;

        /// <summary>
        /// -1 means no hamster is selected yet.
        /// </summary>
        private int selectedHamsterIndex = -1;

        public override PopupType GetPopupType()
        {
            return PopupType.Hamster;
        }

        /// <summary>
        /// The sub-panels get consecutive depths just above the popup's own depth, in array order.
        /// With NGUI, a higher depth draws on top.
        /// </summary>
        public override void SetPopupDepth(int depth)
        {
            base.SetPopupDepth(depth);
            for (var i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].depth = depth + i + 1;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            scrollView.onDragFinished = OnDragFinished;
            if (btn_publisherInfo != null)
            {
                btn_publisherInfo.onPress += HandleOnPressPublisherInfo;
            }
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            if (btn_publisherInfo != null)
            {
                btn_publisherInfo.onPress -= HandleOnPressPublisherInfo;
            }
        }

        private void HandleOnPressPublisherInfo(GameObject go, bool state)
        {
        }

        private void OnDragFinished()
        {
            // The right arrow stays visible while the scrolled distance is under the content width
            // minus 862 and a 20-unit margin. For example, with a width of 2000 and x = -1000,
            // 1000 < 1118, so it shows. The left arrow shows once the view has moved more than 20
            // units left.
            if (-scrollView.transform.localPosition.x < scrollView.bounds.size.x - 862 - 20)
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

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            if (pPopupData.ContainsKey(POPUP_KEY.DELEGATE_1))
            {
                // An `as` cast leaves the delegate null if the stored value has another type.
                // Callers check for null before invoking it.
                onSelectHamster = pPopupData[POPUP_KEY.DELEGATE_1] as GameDelegate.IntDelegate;
            }
            if (pPopupData.ContainsKey(POPUP_KEY.DELEGATE_2))
            {
                onLevelUpHamster = pPopupData[POPUP_KEY.DELEGATE_2] as GameDelegate.IntDelegate;
            }
            couponNumber.CurrentNum = GameSave.GetInstance().Coupons;
            UpdateCellData();
        }

        private void UpdateCoupon()
        {
            int newCouponNumber = GameSave.GetInstance().Coupons;
            if (newCouponNumber != couponNumber.CurrentNum)
            {
                // Adding the gap from TargetNum lets PulsateNumber animate toward the saved
                // amount. For example, a target of 10 and a saved value of 15 add 5.
                couponNumber.Add(newCouponNumber - couponNumber.TargetNum);
            }
        }

        private void UpdateCellData()
        {
            hamsterDataList = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRowList();
            // Sorting happens before any cell is built, so every per-index list follows this
            // order.
            hamsterDataList = hamsterDataList.OrderBy(a => GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(a.HamsterID).SortingOrder).ToArray();
            var parent = uiGrid.transform;
            cellList = new HamsterTableCell[hamsterDataList.Length];
            for (var i = 0; i < hamsterDataList.Length; i++)
            {
                hamsterIdList.Add(hamsterDataList[i].HamsterID);
                var cell = Instantiate(cellPefabs);
                // Cells of disabled characters are still created and indexed, but stay inactive.
                cell.gameObject.SetActive(GamePrepareManager.Instance.CharacterManager.GetCharState(hamsterDataList[i].HamsterID) != CharacterManager.CharState.DISABLE);

                cell.cachedTransform.parent = parent;
                cell.cachedTransform.localScale = Vector3.one;
                cell.SetupCell(i, hamsterDataList[i]);
                cell.OnClickLevelUp = HandleLevelUpHamster;
                cell.OnClickSelect = HandleSelectHamster;

                cellList[i] = cell;

                var level = GameSave.GetInstance().GetHamsterLevel(hamsterDataList[i].HamsterID);
                var data = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(hamsterDataList[i].HamsterID);

                var costType = data.CostType.ParseTo<GameCurrency>();
                // Level 0 means the player does not own the hamster. A gem-priced one shows Lock
                // with the gem price. Any other currency shows UnLock with its type and value.
                if (level == 0)
                {
                    cell.Selectable = false;
                    if (costType == GameCurrency.GEM)
                        cell.Lock(data.Gem);
                    else
                        cell.UnLock(costType, data.CostVal);
                }
                else
                {
                    cell.Selectable = true;
                }
            }
            // The grid is repositioned after all cells are parented, so it lays them out in one
            // pass.
            uiGrid.Reposition();
            SelectHamster(GameSave.GetInstance().SelectedHamster);
        }

        public void SelectHamster(string id)
        {
            // IndexOf returns -1 for an unknown id. That equals the initial selectedHamsterIndex,
            // so the first call returns early without selecting anything.
            var hamsterIndex = hamsterIdList.IndexOf(id);
            SelectHamster(hamsterIndex);
        }

        public void SelectHamster(int idx)
        {
            if (idx == selectedHamsterIndex)
            {
                return;
            }

            // Select(true) reports whether the cell accepted selection. Only then is the previous
            // cell cleared, and the choice saved and applied to the menu skin.
            var selected = cellList[idx].Select(true);

            if (selected)
            {
                if (selectedHamsterIndex > -1)
                {
                    cellList[selectedHamsterIndex].Select(false);
                }
                selectedHamsterIndex = idx;
                GameSave.GetInstance().SelectedHamster = hamsterDataList[idx].HamsterID;
                GameSave.GetInstance().SaveHamsterData();
                GamePrepareManager.Instance.MenuUIController.ChangeHamster(hamsterDataList[idx].Skin);
            }
            else
            {
                // A cell that refuses selection opens the upgrade popup for that hamster instead.
                HandleLevelUpHamster(idx);
            }
        }

        public override void EndPop()
        {
            base.EndPop();
            OnDragFinished();
            // This calls OnDragFinished to set the arrows, then moves the scroll view to a fixed
            // position through SetDragAmount.
            scrollView.SetDragAmount(-900, 0, false);
        }

        /// <summary>
        /// This runs after an upgrade. It rebuilds the cell from the fresh row, updates the
        /// coupons, then selects the hamster, which also saves it.
        /// </summary>
        public void UpdateCell(int intValue, Google2u.HamsterStatsRow data, bool selectable)
        {
            cellList[intValue].SetupCell(intValue, data);
            cellList[intValue].Selectable = selectable;
            UpdateCoupon();
            SelectHamster(intValue);
        }

        void HandleLevelUpHamster(int intValue)
        {
            Hashtable popupData = new Hashtable();
            popupData.Add(POPUP_KEY.TYPE, PopupType.UpgradeHamster);
            popupData.Add(POPUP_KEY.HAMSTER_DATA, hamsterDataList[intValue]);
            popupData.Add(POPUP_KEY.SHOW_BANNER, true);

            GamePrepareManager.Instance.PopupController.PopImmediate(popupData, delegate (int targetId, PopupState state, int returnVal)
            {
                if (state == PopupState.EventTrigged)
                {
                    // The row is fetched again so the cell shows the post-upgrade stats.
                    hamsterDataList[intValue] = GamePrepareManager.Instance.CharacterManager.GetHamsterStatsRow(hamsterDataList[intValue].HamsterID);
                    UpdateCell(intValue, hamsterDataList[intValue], true);
                }
            });
        }

        private void HandleSelectHamster(int intValue)
        {
            if (intValue == selectedHamsterIndex)
            {
                return;
            }
            // onSelectHamster is invoked after SelectHamster whatever its outcome, including when
            // the upgrade popup was opened instead.
            SelectHamster(intValue);
            if (onSelectHamster != null)
            {
                onSelectHamster(intValue);
            }
        }
    }
}

/// <summary>
/// Fills the shared character cell with a hamster row's name, level, lifetime, description, skin
/// sprite and grade sprite.
/// </summary>
public class HamsterTableCell : CharacterTableCell
{
    public void SetupCell(int idx, Google2u.HamsterStatsRow data)
    {
        base.SetupCell(idx);
        lb_name.text = data.Name.Localize();
        spn_level.SetNumber(data.Level);
        // Appending an empty string converts TimeLife to its text form.
        lb_time.text = data.TimeLife + "";
        lb_desc.text = data.Description.Localize();
        sp_pic.spriteName = data.Skin;
        sp_grade.spriteName = GetGradeSpriteName(data.Grade);
    }
}
