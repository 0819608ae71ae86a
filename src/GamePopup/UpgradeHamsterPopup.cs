/*
 * Shows one hamster's stats and prices, and buys or upgrades it. SetPopupData reads the saved
 * level, and UpdateHamsterData lays out one of three states: not owned, with prices from the price
 * table; upgradable, with current and next-level values side by side; or at the last defined
 * level, with plain values and no buttons. A purchase click logs an analytics event, then
 * PurchaseHamster shows a loading popup and calls the character manager. On success the view is
 * redrawn for the new level and the caller's callback gets EventTrigged.
 */
using System.Collections;
using Google2u;
using UnityEngine;

namespace GamePopup
{
    public class UpgradeHamsterPopup : PurchasePopup
    {
        public UISprite sp_grade;
        public UILabel lb_level;
        public UILabel lb_time;
        public UILabel lb_name;
        public UIGrid grid;

        /// <summary>
        /// The row currently shown; the purchase handlers read its HamsterID to look up the saved
        /// level.
        /// </summary>
        HamsterStatsRow hamsterData;
        public override PopupType GetPopupType()
        {
            return PopupType.UpgradeHamster;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            HamsterStatsRow data = (HamsterStatsRow)pPopupData[POPUP_KEY.HAMSTER_DATA];
            int level = GameSave.GetInstance().GetHamsterLevel(data.HamsterID);
            UpdateHamsterData(data, level);
        }

        void UpdateHamsterData(HamsterStatsRow data, int level)
        {
            hamsterData = data;
            lb_name.text = Localization.Get(hamsterData.Name, true);
            lb_desc.text = Localization.Get(hamsterData.UpgradeDesc, true);
            // The grade is zero-padded to two digits, so grade 3 gives UI_Icon_Badge03.
            sp_grade.spriteName = "UI_Icon_Badge" + hamsterData.Grade.ToString("00");

            if (level > 0)
            {
                // A next level exists only if the character manager defines a row for level + 1.
                // At saved level 2 the row for level 3 is fetched, and the labels show both rows'
                // values, as in "2 -> 3".
                bool canUpgrade = CharacterManager.IsHamsterDefined(hamsterData.HamsterID, level + 1);
                if (canUpgrade)
                {
                    string idStr = CharacterManager.GetHamsterLevelID(hamsterData.HamsterID, level + 1);
                    HamsterStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(idStr);
                    // Upgrade costs come from the current level's row (UpgradeCost and
                    // GemUpgrade), not the next one. The coin button is shown only when CostType
                    // is not GEM; the gem price label is always filled in.
                    GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(hamsterData.CostType);
                    lb_level.text = string.Empty + hamsterData.Level + " -> " + nextLvData.Level;
                    lb_time.text = string.Empty + hamsterData.TimeLife + " -> " + nextLvData.TimeLife;
                    if (currency != GameCurrency.GEM)
                    {
                        btn_purchase.gameObject.SetActive(true);
                        lb_price.text = GamePrepareManager.GetPriceString(hamsterData.CostType, hamsterData.UpgradeCost);
                    }
                    else
                        btn_purchase.gameObject.SetActive(false);

                    lb_gem_price.text = GamePrepareManager.GetPriceString(GameCurrency.GEM, hamsterData.GemUpgrade);
                    grid.repositionNow = true;
                }
                else
                {
                    // No further level is defined, so plain values are shown and both purchase
                    // buttons are hidden.
                    lb_level.text = string.Empty + hamsterData.Level;
                    lb_time.text = string.Empty + hamsterData.TimeLife;
                    btn_purchase.gameObject.SetActive(false);
                    btn_gem_purchase.gameObject.SetActive(false);
                }
            }
            else
            {
                lb_level.text = string.Empty + hamsterData.Level;
                lb_time.text = string.Empty + hamsterData.TimeLife;

                // Level 0 means not owned, so the buy price comes from the price table, keyed by
                // the hamster id.
                PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(hamsterData.HamsterID);
                GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(priceData.CostType);
                if (currency != GameCurrency.GEM)
                {
                    btn_purchase.gameObject.SetActive(true);
                    lb_price.text = GamePrepareManager.GetPriceString(currency, priceData.CostVal);
                }
                else
                    btn_purchase.gameObject.SetActive(false);


                lb_gem_price.text = GamePrepareManager.GetPriceString(GameCurrency.GEM, priceData.Gem);
                grid.repositionNow = true;
            }
            sp_pic.spriteName = hamsterData.Skin;
        }

        void PurchaseHamster(bool useGem)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.SHOP_BUY);
            int loadingId = GamePrepareManager.Instance.PopupController.PopLoading();
            // The result arrives through this callback. The loading popup is closed first, whether
            // or not the purchase succeeded.
            GamePrepareManager.Instance.CharacterManager.UpgradeHamster(hamsterData.HamsterID, useGem, success =>
                {
                    controller.CloseByID(loadingId);
                    if (success)
                    {
                        // The level is read again from the save, and the row for that level
                        // becomes the new hamsterData, so the next tap prices the following level.
                        int level = GameSave.GetInstance().GetHamsterLevel(hamsterData.HamsterID);
                        string idStr = CharacterManager.GetHamsterLevelID(hamsterData.HamsterID, level);
                        HamsterStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.hamsterStats.GetRow(idStr);
                        UpdateHamsterData(nextLvData, level);
                        // Reports 0 with EventTrigged so the opener can refresh its own view.
                        if (callback != null) callback(id, PopupState.EventTrigged, 0);
                    }
                });
        }

        protected override void HandleOnClickPurchase()
        {
            // Level 0 logs a purchase tap and any other level logs an upgrade tap with that level;
            // then the coin purchase starts.
            int level = GameSave.GetInstance().GetHamsterLevel(hamsterData.HamsterID);
            if (level == 0)
                FlurryManager.LogCharacterPurchaseTapped(hamsterData.HamsterID, FlurryEnum.CoinType.COIN);
            else
                FlurryManager.LogCharacterUpgradeTapped(hamsterData.HamsterID, level, FlurryEnum.CoinType.COIN);
            PurchaseHamster(false);
        }

        protected override void HandleOnClickGemPurchase()
        {
            int level = GameSave.GetInstance().GetHamsterLevel(hamsterData.HamsterID);
            if (level == 0)
                FlurryManager.LogCharacterPurchaseTapped(hamsterData.HamsterID, FlurryEnum.CoinType.GEM);
            else
                FlurryManager.LogCharacterUpgradeTapped(hamsterData.HamsterID, level, FlurryEnum.CoinType.GEM);
            PurchaseHamster(true);
        }
    }
}
