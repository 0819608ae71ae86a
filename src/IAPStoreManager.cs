/*
 * Wraps Unity IAP behind one shared instance. InitializePurchasing registers the given products,
 * and the store answers through the IStoreListener callbacks. OnInitialized stores the controller
 * and extension references and raises onReadyCallback. Purchases and restores go through those
 * references. Purchase outcomes, including the result of receipt validation in ProcessPurchase,
 * reach iapCallback as a TransactionEventArgs. Methods that read the controller need OnInitialized
 * to have run first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class IAPStoreManager : Singleton<IAPStoreManager>, IStoreListener {

  /// <summary>
  /// Both stay null until OnInitialized; IsInitialized requires the pair.
  /// </summary>
  private IStoreController m_StoreController;
  private IExtensionProvider m_StoreExtensionProvider;

  public Action onReadyCallback;
  public Action<TransactionEventArgs> iapCallback;

  public bool IsInitialized() {
    return m_StoreController != null && m_StoreExtensionProvider != null;
  }

  /// <summary>
  /// Ignored once initialized. Product ids are registered exactly as given, so callers pass full
  /// prefixed ids.
  /// </summary>
  public void InitializePurchasing(List<ProductConfig> productList) {
    if (IsInitialized()) {
      return;
    }

    var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
    foreach (var config in productList) {
      builder.AddProduct(config.id, config.type);
    }

    UnityPurchasing.Initialize(this, builder);
  }

  public Product GetProductData(string id) {
    // Throws NullReferenceException if called before OnInitialized, since the controller is still
    // null. Returns null for an id the store does not know.
    var product = m_StoreController.products.WithID(id);
    return product;
  }

  /// <summary>
  /// productId is a bare StoreId; the application-identifier prefix is added here to match the ids
  /// registered in InitializePurchasing. A missing or unavailable product is reported as
  /// "UnableToPurchase". Success is reported later by ProcessPurchase, not here.
  /// </summary>
  public void PurchaseIAP(string productId) {
    if (IsInitialized()) {
      Product product = GetProductData(Application.identifier + "." + productId);
      if (product != null && product.availableToPurchase) {
        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
        m_StoreController.InitiatePurchase(product);
      } else {
        Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
        if (iapCallback != null) {
          iapCallback(new TransactionEventArgs(false, "UnableToPurchase"));
        }
      }
    } else {
      Debug.Log("BuyProductID FAIL. Not initialized.");
      if (iapCallback != null) {
        iapCallback(new TransactionEventArgs(false, "NotInitialized"));
      }
    }
  }

  public void RestorePurchases(System.Action<bool> callback = null) {
    if (!IsInitialized()) {
      if (callback != null) {
        callback(false);
      }
      Debug.Log("RestorePurchases FAIL. Not initialized.");
      return;
    }

    // Explicit restore runs only on iOS and macOS players. Elsewhere, iapCallback gets
    // "RESTORE_FAIL" and callback gets false.
    if (Application.platform == RuntimePlatform.IPhonePlayer ||
      Application.platform == RuntimePlatform.OSXPlayer) {
      Debug.Log("RestorePurchases started ...");

      var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

      // The result only says whether the restore request went through; any restored items arrive
      // through ProcessPurchase.
      apple.RestoreTransactions((result) => {
        if (callback != null) {
          callback(result);
        }
        // The first phase of restoration. If no more responses are received on ProcessPurchase then 
        // no purchases are available to be restored.
        Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
      });
    } else {
      Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
      if (iapCallback != null) {
        iapCallback(new TransactionEventArgs(false, "RESTORE_FAIL"));
      }
      if (callback != null) {
        callback(false);
      }
    }
  }

  public void OnInitializeFailed(InitializationFailureReason error) {
    Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
  }

  /// <summary>
  /// Validates the receipt locally against the bundled Google Play and Apple data for this
  /// application identifier. An IAPSecurityException marks the purchase invalid, and the listener
  /// gets success false with "UnableToPurchase". Returning Complete finishes the transaction with
  /// the store whether or not the receipt validated.
  /// </summary>
  public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
    bool validPurchase = true;
    var validator = new CrossPlatformValidator(GooglePlayTangle.Data(),
        AppleTangle.Data(), Application.identifier);

    try {
      var result = validator.Validate(args.purchasedProduct.receipt);
      Debug.Log("Receipt is valid. Contents:");
      foreach (IPurchaseReceipt receipt in result) {
        Debug.Log(receipt.productID);
        Debug.Log(receipt.purchaseDate);
        Debug.Log(receipt.transactionID);
      }
    } catch (IAPSecurityException) {
      Debug.Log("Invalid receipt, not unlocking content");
      validPurchase = false;
    }
    if (iapCallback != null) {
      iapCallback(new TransactionEventArgs(validPurchase, validPurchase ? "Success" : "UnableToPurchase", args));
    }
    return PurchaseProcessingResult.Complete;
  }

  public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) {
    Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    if (iapCallback != null) {
      // The message is the failure reason's enum name, for example "UserCancelled".
      iapCallback(new TransactionEventArgs(false, failureReason.ToString()));
    }
  }

  public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
    // Purchasing has succeeded initializing. Collect our Purchasing references.
    m_StoreController = controller;
    m_StoreExtensionProvider = extensions;

    if (Application.platform == RuntimePlatform.Android) {
      var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

      apple.RestoreTransactions((result) => {
        if (result) {
          Debug.Log("Restoration process succeeded.");
        } else {
          Debug.Log("Restoration failed.");
        }
      });
    }

    // Fires after both references are set, so listeners can read product data straight away.
    if (onReadyCallback != null) {
      onReadyCallback();
    }
  }
}

/// <summary>
/// Carries a full product id and its consumable or non-consumable type into ConfigurationBuilder.
/// </summary>
public class ProductConfig {
  public string id;
  public ProductType type;
}

public class TransactionEventArgs {
  public bool success;
  public string msg;
  /// <summary>
  /// Set only by ProcessPurchase; failures built elsewhere leave it null, and IAPManager reads it
  /// only when success is true.
  /// </summary>
  public PurchaseEventArgs purchaseArgs;

  public TransactionEventArgs(bool success, string msg, PurchaseEventArgs args = null) {
    this.success = success;
    this.msg = msg;
    purchaseArgs = args;
  }
}
