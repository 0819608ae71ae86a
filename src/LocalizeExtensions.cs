/// <summary>
/// Looks a localization key up in NGUI's Localization.
/// </summary>
public static class LocalizeExtensions
{
	public static string Localize(this string key)
	{
		return Localization.Get(key);
	}
}
