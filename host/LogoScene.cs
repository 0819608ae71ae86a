// The Logo scene: the company logos fade in and out, then Title loads. The ad manager lives from here on,
// so that it hears the ad SDK start with the game.
using UnityEngine;

public static class LogoScene
{
	public static void Build()
	{
		GameObject root = Scenes.Root("LogoScene");
		LogoSceneController logo = Scenes.On<LogoSceneController>(root);
		foreach (UITexture t in Scenes.Parts<UITexture>(logo, "logos", 2)) t.alpha = 0;
		Scenes.Wake(root, Scenes.Root<AdManager>("AdManager").gameObject);
	}
}
