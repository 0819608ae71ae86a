// The Title scene: the opening video (a tap skips it), the logo animation, then the save loads behind a
// progress bar once the ad SDK is up, and Menu follows. It also holds the objects that live on from
// here: the save (GameSave), the play-time clock (GameTimeManager) and Facebook (FBManager).
using UnityEngine;

public static class TitleScene
{
	public static void Build()
	{
		GameObject root = Scenes.Root("UI Root");
		Scenes.Add<UICamera>(root, "Camera");
		TitleUIController title = Scenes.Add<TitleUIController>(root, "TitleUIController");
		title.skeletonAnimation.skeletonDataAsset = Scenes.Skeleton(Scenes.Animation("animation", 2));
		title.skeletonAnimation.timeScale = 0;
		title.skeletonAnimation.AnimationName = "animation";
		title.startBtn.gameObject.SetActive(false);
		title.loadingBarGO.SetActive(false);
		title.loadingBar.transform.SetParent(title.loadingBarGO.transform, false);
		Scenes.Wake(root, Scenes.Root<GameSave>("GameSave").gameObject, Scenes.Root<GameTimeManager>("GameTimeManager").gameObject,
			Scenes.Root<FBManager>("FBManager").gameObject);
	}
}
