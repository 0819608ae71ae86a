using System.IO;

/// <summary>
/// Whole-file text reads and writes for the save files.
/// </summary>
public static class FileIO
{
	/// <summary>
	/// Returns null when the file does not exist.
	/// </summary>
	public static string ReadFileToStrings(string path)
	{
		if (!File.Exists(path))
		{
			return null;
		}
		return File.ReadAllText(path);
	}

	public static void WriteStringToFile(string path, string data, bool append)
	{
		if (append)
		{
			File.AppendAllText(path, data);
		}
		else
		{
			File.WriteAllText(path, data);
		}
	}

	public static void DeleteFile(string path)
	{
		File.Delete(path);
	}
}
