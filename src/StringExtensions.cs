/// <summary>
/// Helpers on strings that hold comma lists such as "main,i1,i2" and keys such as "ZH-TW".
/// </summary>
public static class StringExtensions
{
	public static bool IsNullOrEmpty(this string text)
	{
		return string.IsNullOrEmpty(text);
	}

	/// <summary>
	/// Drops the first element: "main,i1,i2" gives "i1,i2", and text without the separator gives "".
	/// </summary>
	public static string CutLeft(this string text, char separator)
	{
		int index = text.IndexOf(separator);
		return index < 0 ? string.Empty : text.Substring(index + 1);
	}

	/// <summary>
	/// Keeps the part before the first separator: "ZH-TW" gives "ZH", and text without it stays whole.
	/// </summary>
	public static string CutRight(this string text, char separator)
	{
		int index = text.IndexOf(separator);
		return index < 0 ? text : text.Substring(0, index);
	}

	public static string GetSplited(this string text, int index, char separator = ',')
	{
		return text.Split(separator)[index];
	}
}
