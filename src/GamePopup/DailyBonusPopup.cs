/*
 * Shows the weekly daily-bonus board: SetPopupData reads the claimed count (BONUS_GOT), the
 * granted count (BONUS_GIVE) and the stat rows, then reduces both counts to a day within the week.
 * UpdateCellData marks the claimed days and places the highlight effect. When the close button is
 * pressed, HandleOnPressClose plays a sound. When it is released, the popup closes. EndPop then
 * reports the claim through the callback and ticks each newly granted day one after another on a
 * short timer. `got`, `give` and `lastBonus` are set in SetPopupData, and EndPop reads them later.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using static GameGlobal;

namespace GamePopup
{
    public class DailyBonusPopup : BasicPopup
    {
        [SerializeField]
        private Google2u.DailyBonusStatsRow[] statDataList;
        public DailyBonusCell[] cellList;

        public UISprite sp_effect;
        public UISprite sp_btnIcon;
        public bool gotReward;
        public bool lastBonus;
        public bool neetWeek;
        public TweenScale btnTweener;

        private int got;
        private int give;
        public int newBonus = -1;
        public override PopupType GetPopupType()
        {
            return PopupType.DailyBonus;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            statDataList = (Google2u.DailyBonusStatsRow[])pPopupData[POPUP_KEY.DAILYBONUSD_ATA];
            // Both counts are reduced modulo the week length, so `got` and `give` are day indexes
            // within the current week.
            got = (int)pPopupData[POPUP_KEY.BONUS_GOT] % DailyBonusManager.BonusWeekLength;
            give = (int)pPopupData[POPUP_KEY.BONUS_GIVE] % DailyBonusManager.BonusWeekLength;
            // This is compared before `got` can be reset below, so it reflects the day indexes
            // within the week even when the weeks differ.
            gotReward = (got == give);
            lastBonus = (give == 6);
            // The two +1 terms cancel, so this is the whole-week difference between GIVE and GOT.
            // For example, with a week length of 7, GOT 6 and GIVE 7 give 1 - 0 = 1.
            var diffWeek = (int)pPopupData[POPUP_KEY.BONUS_GIVE] / DailyBonusManager.BonusWeekLength + 1 - ((int)pPopupData[POPUP_KEY.BONUS_GOT] / DailyBonusManager.BonusWeekLength + 1);
            if (diffWeek != 0)
            {
                // In a newer week nothing counts as claimed yet, so -1 makes UpdateCellData tick
                // no cell and EndPop start ticking from cell 0.
                got = -1;
                neetWeek = true;
            }
            if (gotReward)
            {
                sp_btnIcon.spriteName = "UI_btn_confirm";
            }
            else
            {
                sp_btnIcon.spriteName = "UI_Icon_CollectionReady";
                btnTweener.enabled = true;
            }
            sp_btnIcon.MakePixelPerfect();
            UpdateCellData();
        }

        /// <summary>
        /// Only cells that have a matching stat row are set up. Any extra cells are left as they
        /// are.
        /// </summary>
        private void UpdateCellData()
        {
            for (var i = 0; i < cellList.Length; i++)
            {
                if (i < statDataList.Length)
                {
                    cellList[i].SetupCell(i, statDataList[i]);
                    // Claimed days get their tick now. Days after `got` up to `give` are only
                    // recorded in newBonus, so EndPop can tick them later. The effect ends on the
                    // last cell at or before `give`.
                    if (i <= got)
                    {
                        cellList[i].TickBonus();
                        sp_effect.cachedTransform.localPosition = cellList[i].cachedTransform.localPosition;
                    }
                    else if (i <= give)
                    {
                        newBonus = i;
                        sp_effect.cachedTransform.localPosition = cellList[i].cachedTransform.localPosition;
                    }
                }
            }
        }

        /// <summary>
        /// This does not call base.EndPop. It reports value 1 to the callback, then schedules the
        /// ticks.
        /// </summary>
        public override void EndPop()
        {
            if (callback != null)
            {
                callback(id, PopupState.EventTrigged, 1);
            }
            var time = 0.5f;
            // Cells got+1 through give tick at 0.5 s, 0.6 s, and so on. For example, got -1 and
            // give 2 tick cells 0, 1 and 2 at 0.5, 0.6 and 0.7 s.
            for (var i = got; i < give; i++)
            {
                StartCoroutine(WaitToTick(cellList[i + 1], time));
                time += 0.1f;
            }

            // On the last day, the final cell gets one more tick after the others.
            if (lastBonus)
            {
                StartCoroutine(WaitToTick(cellList[cellList.Length - 1], time));
            }
        }

        private IEnumerator WaitToTick(DailyBonusCell cell, float time)
        {
            yield return new WaitForSeconds(time);
            cell.TickBonus();
        }

        /// <summary>
        /// Press-down plays the receive or collect sound and stops the button pulse. Release closes
        /// this popup through the controller.
        /// </summary>
        protected override void HandleOnPressClose(GameObject go, bool state)
        {
            if (state)
            {
                if (gotReward)
                    AudioManager.PlayInGameSFX((int)AudioEnum.Audio.ReceiveReward);
                else
                {
                    AudioManager.PlayInGameSFX((int)AudioEnum.Audio.CollectReward);
                    btnTweener.enabled = false;
                }
            }
            else
                controller.CloseByID(id);
        }
    }
}
