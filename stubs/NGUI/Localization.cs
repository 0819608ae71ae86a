// Stand-in for NGUI: Localization, with the project's additions Get(key, languageIndex) and GetFont.
// The text comes from Resources/Localization.csv: the first column the key, then one column per language,
// the header naming the languages by upper-case code (KEY,EN,ZH-CN,...); a cell may be quoted ("a, ""b""").
// A missing key reads as the key itself. Setting language sends OnLocalize to every active object, so
// UILocalize labels take the new language. As NGUI keeps the chosen language in PlayerPrefs, it is kept in the
// file Language under Application.persistentDataPath and read again on the next start; Engine.Reset forgets
// the loaded text.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Localization
{
	static string[] mLanguages;
	static Dictionary<string, string[]> mDictionary;
	static int mIndex;
	static readonly Dictionary<string, UIFont> fonts = new Dictionary<string, UIFont>();

	static Localization()
	{
		Engine.Resetting += () =>
		{
			mLanguages = null;
			mDictionary = null;
			mIndex = 0;
			fonts.Clear();
		};
	}

	public static string[] knownLanguages { get { Load(); return mLanguages; } }

	public static string language
	{
		get { Load(); return mLanguages.Length == 0 ? null : mLanguages[mIndex]; }
		set
		{
			Load();
			int index = System.Array.IndexOf(mLanguages, value);
			if (index < 0 || index == mIndex) return;
			mIndex = index;
			File.WriteAllText(Remembered, value);
			foreach (GameObject root in Engine.objects.Where(g => g.transform.parent == null && g.activeInHierarchy).ToList())
				root.BroadcastMessage("OnLocalize", SendMessageOptions.DontRequireReceiver);
		}
	}

	public static string Get(string key, bool warnIfMissing = true)
	{
		Load();
		return Get(key, mIndex, warnIfMissing);
	}

	// The project's addition: the key's text in the language knownLanguages[languageIndex].
	public static string Get(string key, int languageIndex) { return Get(key, languageIndex, true); }

	static string Get(string key, int languageIndex, bool warnIfMissing)
	{
		Load();
		if (key != null && mDictionary.TryGetValue(key, out string[] values) && languageIndex < values.Length) return values[languageIndex];
		if (warnIfMissing) Debug.LogWarning("Localization key not found: '" + key + "'");
		return key;
	}

	// The project's addition: the font of the current language (fonts are art, so a blank one per language).
	public static UIFont GetFont()
	{
		string name = language ?? "";
		if (!fonts.TryGetValue(name, out UIFont font)) fonts[name] = font = new UIFont { name = name };
		return font;
	}

	static string Remembered { get { return Path.Combine(Application.persistentDataPath, "Language"); } }

	static void Load()
	{
		if (mDictionary != null) return;
		mDictionary = new Dictionary<string, string[]>();
		var asset = (TextAsset)Resources.Load("Localization", typeof(TextAsset));
		List<string[]> rows = asset == null ? new List<string[]>() : ParseCsv(asset.text);
		mLanguages = rows.Count == 0 ? new string[0] : rows[0].Skip(1).ToArray();
		foreach (string[] row in rows.Skip(1))
			if (row[0].Length > 0) mDictionary[row[0]] = row.Skip(1).ToArray();
		mIndex = System.Math.Max(0, System.Array.IndexOf(mLanguages, File.Exists(Remembered) ? File.ReadAllText(Remembered) : null));
	}

	// Rows of cells; a quoted cell may hold commas, line breaks and doubled quotes.
	static List<string[]> ParseCsv(string text)
	{
		var rows = new List<string[]>();
		var row = new List<string>();
		var cell = new StringBuilder();
		bool quoted = false;
		for (int i = 0; i <= text.Length; i++)
		{
			char c = i < text.Length ? text[i] : '\n';
			if (quoted)
			{
				if (c != '"') cell.Append(c);
				else if (i + 1 < text.Length && text[i + 1] == '"') cell.Append(text[++i]);
				else quoted = false;
			}
			else if (c == '"') quoted = true;
			else if (c == ',' || c == '\n')
			{
				row.Add(cell.ToString());
				cell.Clear();
				if (c != '\n') continue;
				if (row.Count > 1 || row[0].Length > 0) rows.Add(row.ToArray());
				row.Clear();
			}
			else if (c != '\r') cell.Append(c);
		}
		return rows;
	}
}

// Sets the text of the label on its object from its key, when it starts and on each OnLocalize.
public class UILocalize : MonoBehaviour
{
	public string key;
	bool mStarted;

	void Start()
	{
		mStarted = true;
		OnLocalize();
	}

	void OnEnable() { if (mStarted) OnLocalize(); }

	void OnLocalize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.Get(key);
	}
}
