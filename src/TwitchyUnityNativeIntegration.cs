using UnityEngine;

/// <summary>
/// The native side of the game. The Facebook fan page opens through the Facebook app's own URL on
/// iPhone, and as a web page elsewhere.
/// </summary>
public static class TwitchyUnityNativeIntegration
{
	public static void RedirectToFacebookFanPage(string url, string iosCustomUrl)
	{
		Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer ? iosCustomUrl : url);
	}
}
