/*
 * Lists the package rows of one package type as reusable cells in a scrolling grid, and sends a
 * tapped cell to the matching purchase path. SetPopupData reads the type and calls UpdateCellData,
 * which builds or reuses cells and sets each one up as either a priced package or an ad chest with
 * a timer. HandleSelectPackage logs the tap and starts an in-app, gem or ad purchase, recording
 * the row in selectedPackageData for the purchases it starts. HandleIapAction, hooked to the IAP
 * manager's callback from OnEnable to OnDisable, then closes the loading popup and shows the
 * outcome. Successful purchases and ad rewards refresh the cells so the rows reflect the new
 * state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GamePopup
{
    public class ShopPopup : BasicPopup
    {

        

        public UIPanel[] subPanels;

        public UIGrid uiGrid;

        public PackageTableCell cellPefabs;

        public UIScrollView scrollView;

        public UISprite sp_leftArrow;
        public UISprite sp_rightArrow;

        public GameObject go_sdmsg;

        public UIEventListener btn_publisherInfo;

        /// <summary>
        /// These are the rows currently displayed. Cell index i maps to packageDataList[i], and
        /// HandleSelectPackage indexes this array with the cell's index. It is replaced on every
        /// UpdateCellData.
        /// </summary>
        [SerializeField]
        Google2u.PackageStatsRow[] packageDataList;

        /// <summary>
        /// Holds the row of the last purchase started here. HandleIapAction reads it to choose the
        /// result icons and analytics event, so it must be set before Purchase is called.
        /// </summary>
        Google2u.PackageStatsRow selectedPackageData;

        public UIAtlas iconAtlas;

        /// <summary>
        /// Cells persist across refreshes and are matched to rows by position.
        /// </summary>
        List<PackageTableCell> cellList;

        IAPManager.PackageType packageType;

        #region implemented abstract members of BasicPopup

        protected override void OnEnable()
        {
            Debug.Log("ShopPopup:OnEnable");
            base.OnEnable();
            // Arrow visibility is recomputed only when a drag ends, plus once in EndPop.
            scrollView.onDragFinished = OnDragFinished;
            GamePrepareManager.Instance.IAPManager.iapCallback += HandleIapAction;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (btn_publisherInfo != null)
            {
                btn_publisherInfo.onPress -= this.HandleOnPressPublisherInfo;
            }

            GamePrepareManager.Instance.IAPManager.iapCallback -= HandleIapAction;
        }

        void HandleOnPressPublisherInfo (GameObject go, bool state)
        {
        }

        /// <summary>
        /// Shows the right arrow while content extends past the right edge, and the left arrow once
        /// the view has scrolled more than 20 units. Example: a bounds width of 2000 gives max 2000
        /// - 862 - 20 = 1118. At offset x = -500 (pos_x 500) both arrows show; at x = -1200 only
        /// the left one does.
        /// </summary>
        void OnDragFinished()
        {
            float pos_x = -scrollView.transform.localPosition.x;
            float max = (scrollView.bounds.size.x - 862.0f - 20.0f);
            if (pos_x < max)
            {
                sp_rightArrow.enabled = true;
            }
            else
            {
                sp_rightArrow.enabled = false;
            }

            if (scrollView.transform.localPosition.x < -20f)
            {

                sp_leftArrow.enabled = true;
            }
            else
            {
                sp_leftArrow.enabled = false;
            }
        }

        public override PopupType GetPopupType()
        {
            return PopupType.Shop;
        }

        /// <summary>
        /// Sub-panels stack directly above the popup in array order. Depth 10 with three sub-panels
        /// gives them 11, 12 and 13.
        /// </summary>
        public override void SetPopupDepth(int depth)
        {
            base.SetPopupDepth(depth);
            for (int i = 0; i < subPanels.Length; i++)
            {
                subPanels[i].depth = depth + i + 1;
            }

        }

        public override void SetPopupData(int pId, Hashtable pPopupData, PopupController pController, PopupCallback pCallback)
        {
            base.SetPopupData(pId, pPopupData, pController, pCallback);

            // PACKAGE_TYPE is unboxed straight to the enum, so the data must carry it as that enum
            // type.
            packageType = (IAPManager.PackageType)pPopupData[POPUP_KEY.PACKAGE_TYPE];
            UpdateCellData();
        }


        public override void EndPop()
        {
            base.EndPop();
            // Refreshes the arrows, then sets the scroll view's drag amount without updating the
            // scrollbars.
            OnDragFinished();
            scrollView.SetDragAmount(-900f, 0f, false);
        }

        #endregion

        void UpdateCellData()
        {
            OnSceneDebug.Log("ShopPopup.UpdateCellData()");

            // The list is created on the first refresh and kept for the popup's lifetime.
            if (cellList == null)
            {
                cellList = new List<PackageTableCell>();
            }

            packageDataList = GamePrepareManager.Instance.IAPManager.GetPackageStatsRowList(string.Empty, packageType);
            bool showSpecialDeal = false;
            // The special-deal message shows only for the SPECIAL type, and only if at least one row
            // is highlighted.
            if (packageType == IAPManager.PackageType.SPECIAL)
            {
                for (int i = 0; i < packageDataList.Length; i++)
                {
                    var data = packageDataList[i];

                    if (data.Highlight)
                    {
                        showSpecialDeal = true;
                    }
                }
            }
            go_sdmsg.SetActive(showSpecialDeal);

            Transform cellParent = uiGrid.transform;
            OnSceneDebug.Log("packageDataList.Length=" + packageDataList.Length);
            
            // Existing cells are reused by index, and a new cell is instantiated only when the row
            // count exceeds the cells made so far. New cells are parented to the grid at unit
            // scale and wired to HandleSelectPackage.
            for (int i = 0; i < packageDataList.Length; i++)
            {
                PackageTableCell cell;
                if (cellList.Count <= i)
                {
                    cell = Instantiate(cellPefabs);
                    cell.cachedTransform.parent = cellParent;
                    cell.cachedTransform.localScale = Vector3.one;
                    cell.OnClickSelect = HandleSelectPackage;
                    cellList.Add(cell);
                }
                else
                {
                    cell = cellList[i];
                }

                // AD rows with no Popup value are plain ad rewards and are set up like a package.
                // AD rows with a Popup value are chests, and the chest's own row supplies the ad
                // placement. Both kinds preload an ad event before the cell is set up.
                if (packageDataList[i].CostType == "AD")
                {
                    if (packageDataList[i].Popup.IsNullOrEmpty())
                    {
                        AdManager.Instance.PreloadEvent(packageDataList[i].StoreId);
                        SetupIapPackage(cell, i, packageDataList[i], GamePrepareManager.Instance.IAPManager.GetPackageItems(packageDataList[i].Items));
                    }
                    else
                    {
                        Google2u.FreeChestStatsRow chest = GamePrepareManager.Instance.ChestManager.GetFreeChestStatsRow(packageDataList[i].StoreId);
                        AdManager.Instance.PreloadEvent(chest.placementid);
                        SetupChest(cell, i, packageDataList[i], chest);
                    }
                }
                else
                {
                    SetupIapPackage(cell, i, packageDataList[i], GamePrepareManager.Instance.IAPManager.GetPackageItems(packageDataList[i].Items));
                }
            }

            // Trims surplus cells from the end, so five cells and three rows destroys cell 4 and
            // then cell 3. The null check skips Destroy for cells that already compare equal to
            // null.
            while (cellList.Count > packageDataList.Length)
            {
                if (cellList[cellList.Count - 1] != null)
                    Destroy(cellList[cellList.Count - 1].gameObject);
                cellList.RemoveAt(cellList.Count - 1);
            }
            // The grid lays out the cells again on its next update.
            uiGrid.repositionNow = true;
        }

        /// <summary>
        /// How the title is chosen: with exactly one item, that item's localized title is used as a
        /// format string with its quantity, so "{0} Coins" with QTY 500 gives "500 Coins". Any
        /// other count, or no items, uses the package's own title.
        /// </summary>
        void SetupIapPackage(PackageTableCell cell, int idx, Google2u.PackageStatsRow data, Google2u.PackageItemStatsRow[] items)
        {
            cell.SetupCell(idx);

            if (items == null || items.Length != 1)
            {
                cell.SetTitle(Localization.Get(data.Title));
            }
            else if (items.Length == 1)
            {
                cell.SetTitle(string.Format(Localization.Get(items[0].Title), items[0].QTY));
            }

            cell.SetPrice(data.PriceString);

            cell.SetCellIcon(data.Icon);

            cell.SetSpecialDeal(data.Highlight);
        }

        /// <summary>
        /// Chest cells show the first icon part that GetSplited returns. They get a UITimerLabel,
        /// added on first use and reused afterwards, which is set up with the chest's ChestTime,
        /// the cell's price label and "&lt;AD&gt;".
        /// </summary>
        public void SetupChest(PackageTableCell cell, int idx, Google2u.PackageStatsRow data, Google2u.FreeChestStatsRow item)
        {
            cell.SetupCell(idx);

            cell.SetTitle(Localization.Get(data.Title));

            cell.SetPrice(data.PriceString);

            cell.SetCellIcon(data.Icon.GetSplited(0));
            cell.SetSpecialDeal(data.Highlight);
            UITimerLabel timerLb = cell.gameObject.GetComponent<UITimerLabel>();
            if (timerLb == null)
            {
                timerLb = cell.gameObject.AddComponent<UITimerLabel>();
            }

            timerLb.prefix = "<AD>";

            timerLb.SetupTimer(GamePrepareManager.Instance.ChestManager.ChestTime(data.StoreId), cell.PriceLable, "<AD>");
        }

        /// <summary>
        /// Receives the tapped cell's index. Analytics tap events are logged first, by ProductType
        /// and CostType. CostType then picks the purchase path: IAP and GEM go through
        /// IAPManager.Purchase (with true only for IAP), and AD goes through an ad reward or a
        /// chest popup. Any other CostType only logs.
        /// </summary>
        void HandleSelectPackage(int intValue)
        {
            AudioManager.PlayInGameSFX(BaseData.INGAME_SFX.UI_SHOP);
            Debug.Log("HandleSelectPackage:" + intValue);
            // A refill package is refused while stamina is already at the maximum, before any
            // analytics or purchase happens.
            if (packageDataList[intValue].Items.Contains("refillStamina") && GameSave.GetInstance().Stamina >= GameTimeManager.MaxHeart)
            {
                GamePrepareManager.Instance.PopupController.PopMsg("SYS_MSG_ENERGY_FULL");
                return;
            }
            if (intValue < packageDataList.Length)
            {
                if (packageDataList[intValue].ProductType == "COIN")
                {
                    if (packageDataList[intValue].CostType == "AD")
                    {
                        FlurryManager.LogFreeCoinTapped();
                    }
                    else
                    {
                        FlurryManager.LogCoinPackTapped(packageDataList[intValue].StoreId);
                    }

                }
                else if (packageDataList[intValue].ProductType == "GEM")
                {
                    if (packageDataList[intValue].CostType == "AD")
                    {
                        FlurryManager.LogFreeGemTapped();
                    }
                    else
                    {
                        FlurryManager.LogGemPackTapped(packageDataList[intValue].StoreId);
                    }
                }
                else if (packageDataList[intValue].ProductType == "STAMINA")
                {
                    if (packageDataList[intValue].StoreId == "refillstamina01")
                    {
                        FlurryManager.LogStaminaRefilledGemTapped();
                    }
                    else if (packageDataList[intValue].StoreId == "refill")
                    {
                        FlurryManager.LogStaminaRefilledAdTapped();
                    }
                    else if (packageDataList[intValue].StoreId == "unlock_hearts")
                    {
                        FlurryManager.LogStaminaUnlockTapped();
                    }
                    else if (packageDataList[intValue].StoreId == "unlimitedstamina")
                    {
                        FlurryManager.LogStaminaUnlimitedTapped();
                    }
                }
                // The loading popup stays up until HandleIapAction closes it.
                if (packageDataList[intValue].CostType == "IAP")
                {
                    selectedPackageData = packageDataList[intValue];
                    GamePrepareManager.Instance.PopupController.PopLoading();
                    GamePrepareManager.Instance.IAPManager.Purchase(packageDataList[intValue].StoreId, true);
                }
                else if (packageDataList[intValue].CostType == "GEM")
                {
                    // The CostType string itself names the currency, so "GEM" is converted with
                    // ParseTo to the GameCurrency value of that name.
                    GameCurrency currency = packageDataList[intValue].CostType.ParseTo<GameCurrency>();
                    int playerHave = GameSave.GetInstance().GetCurrency(currency);
                    // Cost is cast to int, which drops any fraction, so 49.9 needs 49.
                    int needCurrncy = (int)packageDataList[intValue].Cost;

                    // A player short of currency gets the not-enough popup with the required
                    // amount, and no purchase starts.
                    if (playerHave < needCurrncy)
                    {
                        GamePrepareManager.Instance.PopupController.PopNotEnoughCurrency(currency, needCurrncy);
                    }
                    else
                    {
                        selectedPackageData = packageDataList[intValue];
                        GamePrepareManager.Instance.PopupController.PopLoading();
                        GamePrepareManager.Instance.IAPManager.Purchase(packageDataList[intValue].StoreId, false);
                    }
                }
                else if (packageDataList[intValue].CostType == "AD")
                {
                    if (packageDataList[intValue].Popup.IsNullOrEmpty())
                    {
                        // Without a network connection the ad is not attempted at all.
                        if (Application.internetReachability == NetworkReachability.NotReachable)
                        {
                            GamePrepareManager.Instance.PopupController.PopMsg("NO_INTERNET");
                            return;
                        }
                        GamePrepareManager.Instance.PopupController.PopAdLoading();
                        // The row is captured so the callbacks still refer to the tapped package
                        // even after UpdateCellData replaces packageDataList.
                        Google2u.PackageStatsRow pkg = packageDataList[intValue];
                        // The reward callback runs as follows. On a reward, it records the row and
                        // calls Purchase with false, whose result arrives in HandleIapAction, then
                        // refreshes the cells. In every case it closes loading and unregisters
                        // itself.
                        AdManager.Instance.AddRewardCallback(packageDataList[intValue].StoreId, (rewarded) =>
                        {
                            if (rewarded)
                            {
                                selectedPackageData = pkg;
                                GamePrepareManager.Instance.IAPManager.Purchase(pkg.StoreId, false);
                                UpdateCellData();
                            }

                            GamePrepareManager.Instance.PopupController.CloseLoading();

                            AdManager.Instance.RemoveRewardCallback(pkg.StoreId);
                        });


                        // The stop callback closes the loading popup and unregisters itself.
                        AdManager.Instance.AddStopCallback(packageDataList[intValue].StoreId, () =>
                        {
                            GamePrepareManager.Instance.PopupController.CloseLoading();
                            AdManager.Instance.RemoveStopCallback(pkg.StoreId);
                        });

                        // Both callbacks are keyed by StoreId and registered before the event
                        // starts, so they are in place when the ad reports back.
                        AdManager.Instance.StartEvent(packageDataList[intValue].StoreId);
                    }
                    else
                    {
                        // Chest rows open their own popup, whose type comes from the row's Popup
                        // column. It carries the title, a message key built as Title plus "_MSG",
                        // the button label, icons, icon labels and the chest id.
                        Google2u.FreeChestStatsRow chest = GamePrepareManager.Instance.ChestManager.GetFreeChestStatsRow(packageDataList[intValue].StoreId);
                        Hashtable ht = new Hashtable();
                        ht.Add(POPUP_KEY.TYPE,packageDataList[intValue].Popup.ParseTo<PopupType>());
                        ht.Add(POPUP_KEY.TITLE,packageDataList[intValue].Title);
						ht.Add(POPUP_KEY.MSG,packageDataList[intValue].Title + "_MSG");
						ht.Add(POPUP_KEY.BTN_LABLE,packageDataList[intValue].PriceString);
                        ht.Add(POPUP_KEY.ICON_LIST,packageDataList[intValue].Icon.CutLeft(','));
                        ht.Add(POPUP_KEY.LABLE_LIST,packageDataList[intValue].IconLable);
                        ht.Add(POPUP_KEY.CHEST_ID,packageDataList[intValue].StoreId);

                        GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, state, returnVal) =>
                        {
                            // Return value 0 loads the chest ad and refreshes the cells when
                            // LoadChestAd calls back. Every EventTrigged, whatever its value,
                            // closes the chest popup.
                            if (state == PopupState.EventTrigged)
                            {
                                if (returnVal == 0)
                                {
                                    selectedPackageData = packageDataList[intValue];
                                    GamePrepareManager.Instance.ChestManager.LoadChestAd(packageDataList[intValue].StoreId, () =>
                                    {
                                        UpdateCellData();
                                    });
                                }
                                
                                GamePrepareManager.Instance.PopupController.CloseByID(popId);
                            }
                        }
                        );
                    }
                }
            }
        }

        /// <summary>
        /// The IAP manager calls this for every purchase result it reports while the popup is
        /// enabled.
        /// </summary>
        void HandleIapAction(bool success, string msg)
        {
            // Loading closes before the on-top check, so it is dismissed even when another popup
            // covers the shop.
            GamePrepareManager.Instance.PopupController.CloseLoading();
            //If not shown on screen, return;
            if (!this.isOnTop)
            {
                return;
            }

            
            if (success)
            {
                // Refreshes the cells first so the rows match the purchase, then shows a
                // confirm-only Advance popup with the result message.
                UpdateCellData();
                Hashtable ht = new Hashtable();
                ht.Add(POPUP_KEY.TYPE, PopupType.Advance);
                ht.Add(POPUP_KEY.MSG, msg);
                ht.Add(POPUP_KEY.HIDE_CLOSE, true);
                ht.Add(POPUP_KEY.BTN_LABLE_LIST, "CONFIRM");

                

                // Icons and analytics need the purchased row; without one the popup shows only the
                // message.
                if (selectedPackageData != null)
                {
                    ht.Add(POPUP_KEY.ICON_ATLAS, iconAtlas);
                    ht.Add(POPUP_KEY.ICON_LIST, selectedPackageData.Icon);

                    // These analytics mirror the tap events in HandleSelectPackage. Ad-paid coin
                    // and gem rows log a claim, other coin and gem rows log a purchase, and
                    // stamina rows log by store id.
                    if (selectedPackageData.ProductType == "COIN")
                    {
                        if (selectedPackageData.CostType == "AD")
                        {
                            FlurryManager.LogFreeCoinCliamed();
                        }
                        else
                        {
                            FlurryManager.LogCoinPackPurchased(selectedPackageData.StoreId);
                        }

                    }
                    else if (selectedPackageData.ProductType == "GEM")
                    {
                        if (selectedPackageData.CostType == "AD")
                        {
                            FlurryManager.LogFreeGemCliamed();
                        }
                        else
                        {
                            FlurryManager.LogGemPackPurchased(selectedPackageData.StoreId);
                        }
                    }
                    else if (selectedPackageData.ProductType == "STAMINA")
                    {
                        if (selectedPackageData.StoreId == "refillstamina01")
                        {
                            FlurryManager.LogStaminaRefilledWithGem();
                        }
                        else if (selectedPackageData.StoreId == "refill")
                        {
                            FlurryManager.LogStaminaRefilledWithAd();
                        }
                        else if (selectedPackageData.StoreId == "unlock_hearts")
                        {
                            FlurryManager.LogStaminaUnlocked();
                        }
                        else if (selectedPackageData.StoreId == "unlimitedstamina")
                        {
                            FlurryManager.LogStaminaUnlimited();
                        }
                    }

                }

                GamePrepareManager.Instance.PopupController.PopImmediate(ht, (popId, state, returnVal) =>
                {
                    if(state == PopupState.EventTrigged)
                    {
                        GamePrepareManager.Instance.PopupController.CloseByID(popId);
                    }
                }
                );

            }
            else
            {
                // A user cancel shows no message; any other failure text is shown as a popup.
                if (msg != "UserCancelled")
                {
                    GamePrepareManager.Instance.PopupController.PopMsg(msg);
                }
            }

        }
    }
}
