// The Loading scene: a random tip (TIPS_1 .. TIPS_5), then StartLevel.
public static class LoadingScene
{
	public static void Build()
	{
		LoadingController loading = Scenes.Root<LoadingController>("LoadingController");
		loading.numOfTips = 5;
		Scenes.Wake(loading.gameObject);
	}
}
