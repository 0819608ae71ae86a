/*
 * Shows one sidekick's stats and prices and buys or upgrades it, in the same way as the hamster
 * popup, but with skill cooldown instead of lifetime and with free prices. The saved level picks
 * the state: not owned, upgradable, or at the last defined level. After a successful purchase the
 * view is rebuilt from the row for the new saved level, and the opener's callback gets
 * EventTrigged with 0. The sidekick list reacts to that by reloading and redrawing its cell.
 */
using System.Collections;
using Google2u;
using UnityEngine;

namespace GamePopup
{
    public class UpgradeSideKickPopup : PurchasePopup
    {
        public UISprite sp_grade;
        public UILabel lb_level;
        public UILabel lb_skill;
        public UILabel lb_name;
        public UIGrid grid;
        /// <summary>
        /// The row on screen; purchases and analytics read its SideKickID.
        /// </summary>
        SideKickStatsRow sidekickData;
        public override PopupType GetPopupType()
        {
            return PopupType.UpgradeSideKick;
        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);
            SideKickStatsRow data = (SideKickStatsRow)pPopupData[POPUP_KEY.SIDEKICK_DATA];
            int level = GameSave.GetInstance().GetSidekickLevel(data.SideKickID);
            UpdateSidekickData(data, level);
        }

        void UpdateSidekickData(SideKickStatsRow data, int level)
        {
            sidekickData = data;
            lb_name.text = Localization.Get(sidekickData.Name, true);
            lb_desc.text = Localization.Get(sidekickData.UpgradeDesc, true);
            sp_grade.spriteName = "UI_Icon_Badge" + sidekickData.Grade.ToString("00");

            if (level > 0)
            {
                // Upgrading is offered only when a row exists for level + 1. The labels then show
                // the Level and SkillCD of the current and next rows, as in "2 -> 3".
                bool canUpgrade = CharacterManager.IsSideKickDefined(sidekickData.SideKickID, level + 1);
                if (canUpgrade)
                {
                    string idStr = CharacterManager.GetSideKickLevelID(sidekickData.SideKickID, level + 1);
                    SideKickStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(idStr);
                    lb_level.text = string.Empty + sidekickData.Level + " -> " + nextLvData.Level;
                    lb_skill.text = string.Empty + sidekickData.SkillCD + " -> " + nextLvData.SkillCD;

                    // An UpgradeCost of 0 shows FREE on the coin price label and hides the gem
                    // button; the coin button is left as it was.
                    if (sidekickData.UpgradeCost == 0)
                    {
                        lb_price.text = "FREE";
                        btn_gem_purchase.gameObject.SetActive(false);
                    }
                    else
                    {
                        // For a nonzero cost, the coin button is shown only for a non-GEM cost
                        // type. The gem button is shown with GemUpgrade taken from the current
                        // row.
                        GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(sidekickData.CostType);
                        if (currency != GameCurrency.GEM)
                        {
                            btn_purchase.gameObject.SetActive(true);
                            lb_price.text = GamePrepareManager.GetPriceString(EnumExtensions.ParseTo<GameCurrency>(sidekickData.CostType), sidekickData.UpgradeCost);
                        }
                        else
                            btn_purchase.gameObject.SetActive(false);

                        btn_gem_purchase.gameObject.SetActive(true);
                        lb_gem_price.text = GamePrepareManager.GetPriceString(GameCurrency.GEM, sidekickData.GemUpgrade);
                    }

                    grid.repositionNow = true;
                }
                else
                {
                    // Last defined level: plain values, and both buttons hidden.
                    lb_level.text = string.Empty + sidekickData.Level;
                    lb_skill.text = string.Empty + sidekickData.SkillCD;
                    btn_purchase.gameObject.SetActive(false);
                    btn_gem_purchase.gameObject.SetActive(false);
                }
            }
            else
            {
                lb_level.text = string.Empty + sidekickData.Level;
                lb_skill.text = string.Empty + sidekickData.SkillCD;
                // Not owned, so prices come from the price-table row for this sidekick id. A
                // CostVal of 0 shows FREE on the coin button.
                PriceStatsRow priceData = GamePrepareManager.Instance.CharacterManager.priceStats.GetRow(data.SideKickID);
                GameCurrency currency = EnumExtensions.ParseTo<GameCurrency>(priceData.CostType);
                if (currency != GameCurrency.GEM)
                {
                    btn_purchase.gameObject.SetActive(true);
                    if (priceData.CostVal == 0)
                        lb_price.text = "FREE";
                    else
                        lb_price.text = GamePrepareManager.GetPriceString(currency, priceData.CostVal);
                }
                else
                    btn_purchase.gameObject.SetActive(false);

                lb_gem_price.text = GamePrepareManager.GetPriceString(GameCurrency.GEM, priceData.Gem);

                // A zero gem price hides the gem button; a nonzero one leaves the button in its
                // earlier state.
                if (priceData.Gem == 0)
                {
                    btn_gem_purchase.gameObject.SetActive(false);
                }
                grid.repositionNow = true;
            }
            sp_pic.spriteName = sidekickData.Skin;
        }
        void PurchaseSidekick(bool useGem)
        {
            AudioManager.PlayInGameSFX(AudioManager.SFXClips.SHOP_BUY);
            int loadingId = GamePrepareManager.Instance.PopupController.PopLoading();
            // The loading popup is closed as soon as the result arrives; nothing else changes on
            // failure.
            GamePrepareManager.Instance.CharacterManager.UpgradeSideKick(sidekickData.SideKickID, useGem, success =>
                {
                    controller.CloseByID(loadingId);
                    if (success)
                    {
                        // Re-reads the saved level after the upgrade, so the view shows the new
                        // level and prices the step after it.
                        int level = GameSave.GetInstance().GetSidekickLevel(sidekickData.SideKickID);
                        string idStr = CharacterManager.GetSideKickLevelID(sidekickData.SideKickID, level);
                        SideKickStatsRow nextLvData = GamePrepareManager.Instance.CharacterManager.sidekickStats.GetRow(idStr);
                        UpdateSidekickData(nextLvData, level);
                        if (callback != null) callback(id, PopupState.EventTrigged, 0);
                    }
                });
        }

        protected override void HandleOnClickPurchase()
        {
            int level = GameSave.GetInstance().GetSidekickLevel(sidekickData.SideKickID);
            if (level == 0)
                FlurryManager.LogSidekickPurchaseTapped(sidekickData.SideKickID, FlurryEnum.CoinType.COIN);
            else
                FlurryManager.LogSidekickUpgradeTapped(sidekickData.SideKickID, level, FlurryEnum.CoinType.COIN);
            PurchaseSidekick(false);
        }

        protected override void HandleOnClickGemPurchase()
        {
            // Same as the coin handler except for the GEM coin type in the log and the useGem
            // flag.
            int level = GameSave.GetInstance().GetSidekickLevel(sidekickData.SideKickID);
            if (level == 0)
                FlurryManager.LogSidekickPurchaseTapped(sidekickData.SideKickID, FlurryEnum.CoinType.GEM);
            else
                FlurryManager.LogSidekickUpgradeTapped(sidekickData.SideKickID, level, FlurryEnum.CoinType.GEM);
            PurchaseSidekick(true);
        }
    }
}
