using System.Collections.Generic;
using Aether;
using UnityEngine;
using Xunit;

// The game's own wrappers of the outside services (AdManager, FlurryManager), run on the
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
}
