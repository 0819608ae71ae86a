using System.Collections.Generic;
using Aether;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The game's own wrappers of the outside services (AdManager, FlurryManager, IAPStoreManager), run on the
// engine stand-in's frames against the service stand-ins.
public class ServiceTests
{
	// A rewarded placement asked for before the SDK is up is queued, preloaded once the SDK starts, then
	// started; the ad gives its reward and stops, and the placement is no longer ready.
	[Fact]
	public void RewardedPlacementAskedBeforeTheSdkStartsGivesItsReward()
	{
		Engine.Reset();
		AdManager ads = AdManager.Instance;
		var seen = new List<string>();
		ads.AddRewardCallback("chest_gem", rewarded => seen.Add("reward " + rewarded));
		ads.AddStopCallback("chest_gem", () => seen.Add("stop"));
		ads.StartEvent("chest_gem");
		Assert.False(ads.IsInitialized);

		Engine.Run(0.5f);

		Assert.True(ads.IsInitialized);
		Assert.Equal(new[] { "reward True", "stop" }, seen);
		Assert.False(ads.IsPlacementAdReady("chest_gem"));
	}

	// Events logged before the SDK starts are dropped; once it starts the version goes first, then each event.
	[Fact]
	public void AnalyticsEventsAreSentOnceTheSdkStarts()
	{
		Engine.Reset();
		FlurryManager.LogPlayerLevel(2);
		Engine.Run(0.2f);
		FlurryManager.LogPlayerLevel(3);

		Assert.Equal(new[] { "Analytics: Game Version {Version=" + GameGlobal.VersionCode + "}", "Analytics: Player levels {Level=3}" }, StandInAnalytics.Logged);
	}

	// Billing answers unpaid; a purchase that the store does pay still carries a receipt that no key
	// signs, and the game's receipt check refuses it.
	[Fact]
	public void GemPackPurchaseEndsUnpaidAndAnUnsignedReceiptIsRefused()
	{
		Engine.Reset();
		IAPStoreManager store = IAPStoreManager.Instance;
		var results = new List<TransactionEventArgs>();
		store.iapCallback += results.Add;
		store.InitializePurchasing(new List<ProductConfig> { new ProductConfig { id = Application.identifier + ".gemproduct1", type = ProductType.Consumable } });
		Engine.Run(0.1f);
		Assert.True(store.IsInitialized());

		store.PurchaseIAP("gemproduct1");
		Engine.Run(0.1f);
		StandInStore.PayNextPurchase();
		store.PurchaseIAP("gemproduct1");
		Engine.Run(0.1f);

		Assert.Equal(2, results.Count);
		Assert.False(results[0].success);
		Assert.Equal("PaymentDeclined", results[0].msg);
		Assert.False(results[1].success);
		Assert.Equal(Application.identifier + ".gemproduct1", results[1].purchaseArgs.purchasedProduct.definition.id);
	}
}
