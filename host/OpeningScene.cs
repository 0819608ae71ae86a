// The Opening scene: the storyboard (the prefab Prefabs/Opening) plays, then Menu; a tap skips it.
// With GAME_OPENING=video the scene holds the opening video instead.
using UnityEngine;

public static class OpeningScene
{
	public static void Build()
	{
		Scenes.Wake(Scenes.Root<OpeningController>("OpeningController").gameObject);
	}

	// The scene's other form, the opening video (GAME_OPENING=video): the video plays, then Menu; a tap skips it.
	public static void BuildVideo()
	{
		Scenes.Wake(Scenes.Root<OpeningVideoController>("OpeningVideoController").gameObject);
	}

	// The storyboard: its skeleton plays the story (15 s) once its music starts.
	public static GameObject Storyboard()
	{
		StoryboardController story = Scenes.Root<StoryboardController>("Opening");
		var skeleton = Scenes.Get<Spine.Unity.SkeletonAnimation>(story, "animation");
		skeleton.skeletonDataAsset = Scenes.Skeleton(Scenes.Animation("animation", 15));
		skeleton.AnimationName = "animation";
		skeleton.enabled = false;
		return story.gameObject;
	}
}
