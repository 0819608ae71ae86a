/*
 * Builds and runs a scrollable list of sidekick cells. When the popup data is set, rows from the
 * character manager are sorted by their price-table SortingOrder and one cell is created per row.
 * Unless a tutorial flag was passed, the saved sidekick is then selected. sidekickDataList,
 * sidekickIdList and cellList share one index, which every handler uses. If a cell's Select(true)
 * succeeds, the choice is saved and the menu skin changes; otherwise the upgrade popup opens, and
 * its event callback reloads that row and redraws the cell.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;

namespace GamePopup
{
    public class SideKickPopup : BasicPopup
    {
        public UIPanel[] subPanels;
        public UIGrid uiGrid;
        public SideKickTableCell cellPefabs;
        public PulsateNumber couponNumber;
        public UIScrollView scrollView;
        public UISprite sp_leftArrow;
        public UISprite sp_rightArrow;

        [SerializeField]
        SideKickStatsRow[] sidekickDataList;
        [SerializeField]
        List<string> sidekickIdList;
        /// <summary>
        /// Index into cellList of the highlighted cell; -1 means none yet, so the first selection
        /// has nothing to deselect.
        /// </summary>
        int selectedSideKickIndex = -1;
        SideKickTableCell[] cellList;

        public UIEventListener btn_publisherInfo;

        bool inTutorial;
        /// <summary>
        /// Id returned by PopImmediate for the upgrade popup, kept so Close can dismiss it together
        /// with this one.
        /// </summary>
        int upgradPopupId;

        GameDelegate.IntDelegate onSelectSideKick;
        GameDelegate.IntDelegate onLevelUpSideKick;

        public override PopupType GetPopupType()
        {
            return PopupType.SideKick;
        }
        public override void SetPopupDepth(int depth)
        {
            base.SetPopupDepth(depth);
            // Each sub panel is stacked just above the popup: with depth 10 and three panels they
            // get 11, 12 and 13.
            for (int a = 0; a < subPanels.Length; a++)
            {
                subPanels[a].depth = depth + a + 1;
            }
        }
        protected override void OnEnable()
        {
            base.OnEnable();
            scrollView.onDragFinished = OnDragFinished;
            if (btn_publisherInfo != null)
                btn_publisherInfo.onPress += HandleOnPressPublisherInfo;
        }
        protected override void OnDisable()
        {
            base.OnDisable();
            if (btn_publisherInfo != null)
                btn_publisherInfo.onPress -= HandleOnPressPublisherInfo;
        }
        void HandleOnPressPublisherInfo(GameObject go, bool state)
        {
            if (!state) return;
        }
        void OnDragFinished()
        {
            // The right arrow shows while the negated x offset is less than the bounds width minus
            // 882, and the left arrow once x is below -20. For example, a width of 1200 and an x
            // of -300 give 300 < 318, so both arrows show.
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

        public void UpdateCoupon(int coupon)
        {
            // Animates only the difference: with a target of 100 and a coupon count of 130 the
            // counter gets Add(30).
            if (coupon != couponNumber.TargetNum)
                couponNumber.Add(coupon - couponNumber.TargetNum);
        }
        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);

            // Setting CurrentNum snaps both the shown and target values, so the opening count does
            // not animate. The tutorial flag must be read before UpdateCellData, which skips the
            // automatic selection while in a tutorial.
            couponNumber.CurrentNum = GameSave.GetInstance().Coupons;
            if (pPopupData.ContainsKey(POPUP_KEY.TUTORIAL))
                inTutorial = (bool)pPopupData[POPUP_KEY.TUTORIAL];

            UpdateCellData();
        }
        void UpdateCellData()
        {
            sidekickDataList = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRowList();
            // Rows are ordered by the SortingOrder of the price-table row with the same id, so
            // cell indexes follow that order rather than the manager's.
            sidekickDataList = sidekickDataList.OrderBy(a => GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(a.SideKickID).SortingOrder).ToArray();
            Transform parent = uiGrid.transform;
            cellList = new SideKickTableCell[sidekickDataList.Length];
            sidekickIdList = new List<string>();
            for (int a = 0; a < sidekickDataList.Length; a++)
            {
                sidekickIdList.Add(sidekickDataList[a].SideKickID);
                SideKickTableCell cell = GameObject.Instantiate(cellPefabs);
                cell.cachedTransform.parent = parent;
                cell.cachedTransform.localScale = Vector3.one;
                // The cell's index is a, the same slot used in all three arrays, and that index
                // comes back through OnClickLevelUp and OnClickSelect.
                cell.SetupCell(a, sidekickDataList[a]);
                cell.OnClickLevelUp = HandleLevelUpSideKick;
                cell.OnClickSelect = HandleSelectSideKick;
                cellList[a] = cell;

                int level = GameSave.GetInstance().GetSidekickLevel(sidekickDataList[a].SideKickID);
                PriceStatsRow priceRow = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(sidekickDataList[a].SideKickID);
                GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(priceRow.CostType);
                // Level 0 means not owned: the cell cannot be selected, and it shows the gem price
                // when the cost type parses to GEM, otherwise the other currency with its cost
                // value.
                if (level == 0)
                {
                    cell.Selectable = false;
                    if (currency == GameCurrency.GEM)
                        cell.Lock(priceRow.Gem);
                    else
                        cell.UnLock(currency, priceRow.CostVal);
                }
                else
                {
                    cell.Selectable = true;
                }
            }
            uiGrid.repositionNow = true;

            if (!inTutorial)
                SelectSideKick(GameSave.GetInstance().SelectedSidekick);
        }

        public void SelectSideKick(string skId)
        {
            int idx = sidekickIdList.IndexOf(skId);
            SelectSideKick(idx);
        }

        public void SelectSideKick(int idx)
        {
            // Re-selecting the current cell does nothing, so the save and skin change run only on
            // a real change.
            if (idx == selectedSideKickIndex) return;
            // The result of the cell's Select(true) decides the path. True moves the highlight,
            // stores the id in the save and changes the menu skin. False sends the player to the
            // upgrade popup for that index.
            if (cellList[idx].Select(true))
            {
                if (selectedSideKickIndex > -1)
                    cellList[selectedSideKickIndex].Select(false);
                selectedSideKickIndex = idx;
                GameSave.GetInstance().SelectedSidekick = sidekickIdList[idx];
                GameSave.GetInstance().SaveSidekickData();
                GamePrepareManager.Instance.MenuUIController.ChangeSidekick(sidekickDataList[idx].Skin, true);
            }
            else
            {
                HandleLevelUpSideKick(idx);
            }
        }

        public override void EndPop()
        {
            base.EndPop();
            // The arrows are refreshed from the position before SetDragAmount moves the view; they
            // follow the new position only after the next drag ends.
            OnDragFinished();
            scrollView.SetDragAmount(-900, 0, false);
        }

        public void UpdateCell(int idx, SideKickStatsRow data, bool selectable)
        {
            cellList[idx].SetupCell(idx, data);
            cellList[idx].Selectable = selectable;
        }

        public override void Close()
        {
            // The upgrade popup is closed first so it does not outlive this list.
            GamePrepareManager.Instance.PopupController.CloseByID(upgradPopupId);
            base.Close();
        }

        /// <summary>
        /// Opens the upgrade popup for one row. The upgrade popup reports EventTrigged after a
        /// successful purchase; on that event the row is reloaded by id from the character manager,
        /// and the cell is rebuilt and made selectable.
        /// </summary>
        void HandleLevelUpSideKick(int intValue)
        {
            Hashtable data = new Hashtable();
            data.Add(POPUP_KEY.TYPE, PopupType.UpgradeSideKick);
            data.Add(POPUP_KEY.SIDEKICK_DATA, sidekickDataList[intValue]);
            data.Add(POPUP_KEY.SHOW_BANNER, true);
            upgradPopupId = GamePrepareManager.Instance.PopupController.PopImmediate(data, (targetId, state, returnVal) =>
                {
                    if (state == PopupState.EventTrigged)
                    {
                        sidekickDataList[intValue] = GamePrepareManager.Instance.CharacterManager.GetSideKickStatsRow(sidekickDataList[intValue].SideKickID);
                        UpdateCell(intValue, sidekickDataList[intValue], true);
                    }
                });

            if (onLevelUpSideKick != null) onLevelUpSideKick(intValue);
        }

        void HandleSelectSideKick(int intValue)
        {
            // Ignores taps on the already selected cell, so onSelectSideKick is not fired twice.
            if (intValue == selectedSideKickIndex) return;
            SelectSideKick(intValue);

            if (onSelectSideKick != null) onSelectSideKick(intValue);
        }
    }
}
