using System.Collections.Generic;
using System.Text.Json;

/// <summary>
/// Reads and writes the save data as JSON. Objects come back as Dictionary&lt;string, object&gt;,
/// arrays as List&lt;object&gt;, whole numbers as long and other numbers as double, so Convert.ToInt32
/// and the like read them.
/// </summary>
public static class JSONUtil
{
	/// <summary>
	/// Returns null when the text is not a JSON object.
	/// </summary>
	public static Dictionary<string, object> Deserialize(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}
		try
		{
			using (JsonDocument doc = JsonDocument.Parse(json))
			{
				return ToObject(doc.RootElement) as Dictionary<string, object>;
			}
		}
		catch (JsonException)
		{
			return null;
		}
	}

	public static string Serialize(object obj)
	{
		return JsonSerializer.Serialize(obj);
	}

	static object ToObject(JsonElement element)
	{
		switch (element.ValueKind)
		{
			case JsonValueKind.Object:
				Dictionary<string, object> dict = new Dictionary<string, object>();
				foreach (JsonProperty property in element.EnumerateObject())
				{
					dict[property.Name] = ToObject(property.Value);
				}
				return dict;
			case JsonValueKind.Array:
				List<object> list = new List<object>();
				foreach (JsonElement item in element.EnumerateArray())
				{
					list.Add(ToObject(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				long longValue;
				if (element.TryGetInt64(out longValue))
				{
					return longValue;
				}
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
			default:
				return null;
		}
	}
}
