using Google2u;

/// <summary>
/// Settings of the Facebook fan page. The reward is the likeFB row of GameCostStats, the figure
/// MenuUIController grants after the redirect.
/// </summary>
public static class General
{
	public static string FacebookFanPageURL = "https://touch.facebook.com/" + FBManager.app_name;
	public static string FacebookFanPageIOSCustomURL = "fb://facewebmodal/f?href=" + FacebookFanPageURL;

	public static int LikeFacebookFanPageGemReward
	{
		get
		{
			return GameCostStats.Instance.GetRow(GameCostStats.rowIds.likeFB).CostVal;
		}
	}
}
