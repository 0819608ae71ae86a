// The Logo scene: the company logos fade in and out, then Title loads. The ad manager and the two analytics
// managers live from here on, so that they hear the ad SDK start with the game.
using UnityEngine;

public static class LogoScene
{
	public static void Build()
	{
		GameObject root = Scenes.Root("LogoScene");
		LogoSceneController logo = Scenes.On<LogoSceneController>(root);
		foreach (UITexture t in Scenes.Parts<UITexture>(logo, "logos", 2)) t.alpha = 0;
		Scenes.Wake(root, Scenes.Root<AdManager>("AdManager").gameObject, Scenes.Root<FlurryManager>("FlurryManager").gameObject,
			Scenes.Root<AppsFlyerManager>("AppsFlyerManager").gameObject);
	}
}
