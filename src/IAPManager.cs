/*
 * Connects the game's package tables to the shared store singleton and to the save data. On Start
 * it either asks the store to register one product per IAP row of gem, stamina or special type,
 * or, if the store is already up, writes display prices into the rows at once. OnEnable and
 * OnDisable hook and unhook the singleton's ready and transaction events. A purchase goes either
 * to the store for real money or through in-game currency. Both paths end in ReceivePackage, which
 * records limited packages, grants each item row and reports to iapCallback. iapPackageStats and
 * packageItemStats must be set before Start runs, for example through GetGameDataStats.
 */
using Facebook.Unity;
using Facebook.Unity.Example;
using FluffyUnderware.DevTools.Extensions;
using Google2u;
using Stores;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour {
  /// <summary>
  /// Raised after the store reports ready and the localized prices have been written into the rows.
  /// </summary>
  public Action onReadyCallback;
  /// <summary>
  /// Receives (success, message). On failure the message is a key such as "UnableToPurchase" or
  /// "SYS_MSG_NO_GEMS"; on success it is the row's SuccessMsg.
  /// </summary>
  public Action<bool, string> iapCallback;

  //Our store stats
  public Google2u.PackageStats iapPackageStats;
  public Google2u.PackageItemStats packageItemStats;
  public Google2u.GemConvertStats gemConvertStats;

  /// <summary>
  /// When the singleton was initialized earlier, InitializePurchasing would return early and send
  /// no ready event, so prices are copied here instead of waiting for OnReadyCallback.
  /// </summary>
  private void Start() {
    if (!IAPStoreManager.Instance.IsInitialized()) {
      InitializePurchasing();
    } else {
      AddLocalizedPrice();
    }
  }

  private void OnEnable() {
    // Subscribing here and removing in OnDisable keeps the singleton from calling into this
    // component while it is disabled.
    IAPStoreManager.Instance.onReadyCallback += OnReadyCallback;
    IAPStoreManager.Instance.iapCallback += OnIAPCallback;
  }

  private void OnDisable() {
    IAPStoreManager.Instance.onReadyCallback -= OnReadyCallback;
    IAPStoreManager.Instance.iapCallback -= OnIAPCallback;
  }

  private void OnReadyCallback() {
    AddLocalizedPrice();
    if (onReadyCallback != null) {
      onReadyCallback();
    }
  }

  /// <summary>
  /// Every successful store transaction sets RemoveAD in the save before the package is granted.
  /// ReceivePackage gets the full store id and strips the application-identifier prefix itself. On
  /// failure, listeners receive only (false, msg).
  /// </summary>
  private void OnIAPCallback(TransactionEventArgs args) {
    if (args.success) {
      GameSave.GetInstance().RemoveAD = true;
      ReceivePackage(args.purchaseArgs.purchasedProduct.definition.id);
    } else {
      if (iapCallback != null) {
        iapCallback(false, args.msg);
      }
    }
  }

  void InitializePurchasing() {
    List<ProductConfig> productList = new List<ProductConfig>();
    // Only rows with CostType "IAP" are registered. GetPackageStatsRowList also drops IAP packages
    // whose characters are locked or owned, and limited packages already bought, so those products
    // are not registered with the store here.
    foreach (var item in GetPackageStatsRowList("IAP", PackageType.GEM, PackageType.STAMINA, PackageType.SPECIAL)) {
      // Store ids take the form Application.identifier + "." + StoreId; for example, StoreId
      // "gem_01" becomes "<app id>.gem_01". PurchaseIAP, AddLocalizedPrice and ReceivePackage all
      // rely on this same form.
      productList.Add(new ProductConfig() { id = Application.identifier + "." + item.StoreId, type = item.Consumable ? ProductType.Consumable : ProductType.NonConsumable });
    }
    IAPStoreManager.Instance.InitializePurchasing(productList);
  }

  public bool IsInitialized() {
    return IAPStoreManager.Instance.IsInitialized();
  }

  /// <summary>
  /// Fills only stat references that are still null, taking them from components on the same
  /// GameObject, so references assigned in the Inspector are kept.
  /// </summary>
  public void GetGameDataStats()
  {
        if (iapPackageStats == null)
        {
         iapPackageStats = GetComponent<Google2u.PackageStats>();
        }

       if(packageItemStats == null)
        {
       packageItemStats = GetComponent<Google2u.PackageItemStats>();
        }

        if (gemConvertStats == null)
        {
          gemConvertStats = GetComponent<Google2u.GemConvertStats>();
        }
  }

    public enum PackageType
    {
        GEM,
        COIN,
        STAMINA,
        SPECIAL,
        CONSUMABLE,
    }

    public PackageStatsRow GetPackageStatRow(PackageStats.rowIds id)
    {

        // Returns whatever PackageStats.GetRow gives for the id; nothing here checks for null.
        return iapPackageStats.GetRow(id);
    }

    /// <summary>
    /// typesFilter is matched as a substring: a row passes when its CostType occurs inside
    /// typesFilter. So "IAP" keeps only IAP rows, a filter such as "GEM,COIN" keeps both, and a
    /// null or empty filter keeps every row. The row's ProductType must then be one of args.
    /// Limited rows already bought are dropped. Unbought limited rows marked Highlight are inserted
    /// at the front, so the last highlighted row found ends up first; all other rows keep table
    /// order.
    /// </summary>
    public PackageStatsRow[] GetPackageStatsRowList(string typesFilter, params PackageType[] args)
    {
        List<PackageStatsRow> resultList = new List<PackageStatsRow>();
        // Duplicate types in args collapse into one entry in the set.
        HashSet<PackageType> filter = new HashSet<PackageType>(args);
        Debug.Log("GetPackageStatsRowList typesFilter:" + typesFilter);
        bool check = typesFilter.IsNullOrEmpty();
        for (int i = 0; i < iapPackageStats.Rows.Count; ++i)
        {
           
            var row = iapPackageStats.Rows[i];
            if (check || typesFilter.Contains(row.CostType))
            {
                Debug.Log("GetPackageStatsRowList:" + row.ProductType);
                PackageType type = row.ProductType.ParseTo<PackageType>();
                if (filter.Contains(type))
                {
                    // 假如為鑽石, 檢查有無購買過任何物品
                    if (row.CostType == "IAP")
                    {
                        // For IAP rows, a single item whose character is locked or already owned
                        // hides the whole package.
                        if (!CheckPackageItemsAvailability(row.Items))
                        {
                            continue;
                        }
                    }

                    if (row.Limited)
                    {
                        // Check PackageData
                        if (!GameSave.GetInstance().IsShopProductPurchased(row.StoreId))
                        {
                            if (row.Highlight)
                            {
                                resultList.Insert(0, row);
                            }
                            else
                            {
                                resultList.Add(row);
                            }
                        }
                    }
                    else
                    {
                        resultList.Add(row);
                    }
                }
            }
        }

        return resultList.ToArray();
    }

    /// <summary>
    /// Returns false at the first Hamster or SideKick item whose character is in the DISABLE state
    /// or already has a level above zero. Items of other types never block, and an empty list
    /// returns true.
    /// </summary>
    private bool CheckPackageItemsAvailability(List<string> items)
    {
        for (int i = 0; i < items.Count; ++i)
        {
            var packageItem = packageItemStats.GetRow(items[i]);
            if (packageItem.Type == "Hamster")
            {
                // No boss data || Didn't unlock
                if (GamePrepareManager.Instance.CharacterManager.GetCharState(packageItem.SubType) == CharacterManager.CharState.DISABLE)
                {
                    return false;
                }
                // 已擁有饅頭人
                int level = GameSave.GetInstance().GetHamsterLevel(packageItem.SubType);
                if (level > 0)
                {
                    return false;
                }
            }
            else if (packageItem.Type == "SideKick")
            {
                // No boss data || Didn't unlock
                if (GamePrepareManager.Instance.CharacterManager.GetCharState(packageItem.SubType) == CharacterManager.CharState.DISABLE)
                {
                    return false;
                }
                // 已擁有小夥伴
                int level = GameSave.GetInstance().GetSidekickLevel(packageItem.SubType);
                if (level > 0)
                {
                    return false;
                }
            }
        }

        return true;
    }

    internal PackageItemStatsRow[] GetPackageItems(List<string> items)
    {
        // Returns null rather than an empty array for a null or empty list. Otherwise it returns
        // one row per id, in order, including whatever GetRow yields for unknown ids.
        if (items == null || items.Count == 0)
        {
            return null;
        }
        List<PackageItemStatsRow> resultList = new List<PackageItemStatsRow>();
        for (int i = 0; i < items.Count; ++i)
        {
            resultList.Add(packageItemStats.GetRow(items[i]));
        }
        return resultList.ToArray();
    }

    /// <summary>
    /// With iap true, id is a bare StoreId and the store manager adds the prefix. With iap false,
    /// in-game currency is spent, or an "AD" row is treated as free.
    /// </summary>
    public void Purchase(string id, bool iap = true) {
    if (iap) {
      PurchaseIAP(id);
    } else {
      PurchaseIGC(id);
    }
  }

  private void PurchaseIGC(string id) {
    PackageStatsRow packageData = iapPackageStats.GetRow(id);
    // A missing row is reported as "UnableToPurchase". When TryPurchaseIGC fails it has already
    // reported the reason, so nothing more is sent here.
    if (packageData == null) {
      if (iapCallback != null) {
        iapCallback(false, "UnableToPurchase");
      }
      return;
    }
    if (TryPurchaseIGC(packageData)) {
      ReceivePackage(id);
    }
  }

  /// <summary>
  /// AD rows cost nothing on this path. For other rows, CostType is parsed into GameCurrency and
  /// Cost is truncated to int before GameSave.UseCurrency; for example, 99.9 becomes 99. When
  /// spending fails, GEM and COIN get their own message and any other currency gets the coupon
  /// message.
  /// </summary>
  private bool TryPurchaseIGC(PackageStatsRow row) {
    if (row.CostType == "AD") {
      return true;
    }

    GameCurrency cost_type = row.CostType.ParseTo<GameCurrency>();
    int cost_int = (int)row.Cost;

    if (GameSave.UseCurrency(cost_type, cost_int)) {
      return true;
    } else {
      if (iapCallback != null) {
        if (cost_type == GameCurrency.GEM) {
          iapCallback(false, "SYS_MSG_NO_GEMS");
        } else if (cost_type == GameCurrency.COIN) {
          iapCallback(false, "SYS_MSG_NO_COINS");
        } else {
          iapCallback(false, "SYS_MSG_NO_COUPON");
        }
      }
    }
    return false;
  }


  public void PurchaseIAP(string productId) {
    IAPStoreManager.Instance.PurchaseIAP(productId);
  }

  public void ReceivePackage(string id) {
    Debug.Log("ReceivePacakage " + id);
    OnSceneDebug.Log("ReceivePacakage " + id);

    // The text after the last '.' is the StoreId, so "<app id>.gem_01" and "gem_01" both look up
    // "gem_01". An id with no dot is used whole, because LastIndexOf returns -1.
    var storeId = id.Substring(id.LastIndexOf('.') + 1);
    PackageStatsRow packageData = iapPackageStats.GetRow(storeId);
    // Analytics is logged on every call, including in-game currency and AD purchases, always with
    // the currency "USD".
    AppsFlyerManager.LogIAPCompleted(packageData.StoreId, packageData.ProductType, packageData.Cost, "USD");

    // 防止非消耗性商品重複購買
    if (packageData.Consumable || !GameSave.GetInstance().IsShopProductPurchased(storeId)) {
      // A non-consumable already marked purchased is not granted again, yet iapCallback below
      // still reports success. Limited packages have their purchase count raised in the save
      // before their items are granted.
      if (packageData.Limited) {
        OnSceneDebug.Log("DisableDiscountProduct " + storeId);
        GameSave.GetInstance().AddProductPurchasedCount(storeId);
      }

      ReceivePackageItems(packageData);
    }
    if (iapCallback != null) {
      iapCallback(true, packageData.SuccessMsg);
    }
  }

  private void ReceivePackageItems(PackageStatsRow packageData) {
    // Grants each item id in list order through ReceiveItem.
    for (int i = 0; i < packageData.Items.Count; ++i) {
      PackageItemStatsRow itemRow = packageItemStats.GetRow(packageData.Items[i]);
      ReceiveItem(itemRow.Type, itemRow.SubType, itemRow.QTY);
    }
  }

  /// <summary>
  /// Dispatches on the type string; unknown types and unknown Stamina subtypes do nothing. Among
  /// the Stamina cases, qty is used only by "ADD" and "Stamina". "Refill" adds MaxHeart, and
  /// "Unlock" and "Unlimit" change the save before the board is rebuilt.
  /// </summary>
  public static void ReceiveItem(string type, string subType, int qty) {
    if (type == "Currency") {
      GameSave.AddCurrency(subType.ParseTo<GameCurrency>(), qty);
    } else if (type == "Stamina") {
      switch (subType) {
        case "Refill": {
          // use IAP to Restore Stamina
          GameSave.AddStamina(GameTimeManager.MaxHeart, (int intVal, bool success) => {
          });
          GameTimeManager.HandleOnStaminaRefilled();
          // no return
          break;
        }
        case "Unlock": {
          // use iap to unlock extra stamina slot
          GameSave.GetInstance().UnlockExStaminaSlot();
          // Rebuilds the stamina board so the newly unlocked slot is shown.
          GamePrepareManager.Instance.MenuUIController.board_ac.Setup();

          // refill now too
          if (GameSave.GetInstance().Stamina < GameTimeManager.MaxHeart) {
            // Tops stamina up to the cap; for example, with MaxHeart 5 and Stamina 2 it adds 3.
            // Nothing is added when stamina is already at or above MaxHeart.
            GameSave.AddStamina(GameTimeManager.MaxHeart - GameSave.GetInstance().Stamina);
            GameTimeManager.HandleOnStaminaRefilled();
          }
          // no return
          break;
        }
        case "Unlimit": {
          GameSave.GetInstance().UnlimitStamina();
          GamePrepareManager.Instance.MenuUIController.board_ac.Setup();
          GameTimeManager.HandleOnStaminaRefilled();
          // no return;
          break;
        }
        case "ADD":
        case "Stamina": {
          // The refilled handler runs only once the save confirms the addition.
          GameSave.AddStamina(qty, (int intVal, bool success) => {
            if (success) {
              GameTimeManager.HandleOnStaminaRefilled();
            }
          });
          break;
        }
      }
    } else if (type == "Hamster") {
      // A character not yet owned (level below 1) is upgraded once to unlock it. An owned one
      // converts into qty coins instead, so repeated grants on this path never raise its level.
      if (GameSave.GetInstance().GetHamsterLevel(subType) < 1) {
        GameSave.GetInstance().UpgradeHamster(subType, (bool success) => {
        });
      } else {
        GameSave.AddCurrency(GameCurrency.COIN, qty, (int intVal, bool success) => {
        });
      }
    } else if (type == "SideKick") {
      // Same rule as Hamster: unlock once, then pay qty coins for each later grant.
      if (GameSave.GetInstance().GetSidekickLevel(subType) < 1) {
        GameSave.GetInstance().UpgradeSidekick(subType, (bool success) => {
        });
      } else {
        GameSave.AddCurrency(GameCurrency.COIN, qty, (int intVal, bool success) => {
        });
      }
    } else if (type == "Consumable") {
      // Enum.Parse is case-sensitive and throws ArgumentException when subType is not a
      // ConsumablesType name. The menu refreshes only after the save reports success.
      ConsumablesType ctype = (ConsumablesType)Enum.Parse(typeof(ConsumablesType), subType);
      GameSave.GetInstance().AddConsumableQty(ctype, qty, (bool success) => {
        if (success) {
          GamePrepareManager.Instance.MenuUIController.UpdateConsumables(ctype);
        }
      });
    }
  }

  /// <summary>
  /// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google.
  /// Apple currently requires explicit purchase restoration for IAP.
  /// </summary>
  public void RestorePurchases(System.Action<bool> callback = null) {
    // Forwards to the store manager, which calls callback with false when the store is not
    // initialized or the platform is unsupported.
    IAPStoreManager.Instance.RestorePurchases(callback);
  }

  /// <summary>
  /// Writes a display string into each row. IAP rows get the store's localized price, or "US$" plus
  /// the table Cost when the store has no such product. AD rows keep their existing string. Other
  /// cost types use GamePrepareManager.GetPriceString. GetProductData reads the store controller,
  /// so this runs only after initialization.
  /// </summary>
  private void AddLocalizedPrice() {
    for (int i = 0; i < iapPackageStats.Rows.Count; ++i) {
      PackageStatsRow row = iapPackageStats.Rows[i];
      if (row.CostType == "IAP") {
        Debug.Log("AddLocalizedPrice IAP_ID:" + row.StoreId);
        Product product = IAPStoreManager.Instance.GetProductData(Application.identifier + "." + row.StoreId);
        if (product != null) {
          Debug.Log("localizedPriceString:" + product.metadata.localizedPriceString);
          row.PriceString = product.metadata.localizedPriceString;
        } else {
          row.PriceString = "US$" + row.Cost;
        }
      } else if (row.CostType == "AD") {
        continue;
      } else {
        row.PriceString = GamePrepareManager.GetPriceString(row.CostType, (int)row.Cost);
      }
    }
  }
}
