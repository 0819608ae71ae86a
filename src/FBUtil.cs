using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Reads the raw JSON of the Facebook results that FBManager receives (Graph answers and the app
/// request dialog's result) through JSONUtil, and builds the picture query.
/// </summary>
public static class FBUtil
{
	public class AppRequestResult
	{
		public bool cancelled;
		public string request;
		public string[] to;
	}

	/// <summary>
	/// The "data" list of a Graph answer; empty when the answer has none.
	/// </summary>
	public static List<object> DeserializeScores(string rawResult)
	{
		Dictionary<string, object> result = JSONUtil.Deserialize(rawResult);
		object data;
		if (result != null && result.TryGetValue("data", out data) && data is List<object>)
		{
			return (List<object>)data;
		}
		return new List<object>();
	}

	/// <summary>
	/// The score of the first entry of a "/me/scores" answer; 0 when the player has none yet.
	/// </summary>
	public static int DeserializePlayerScore(string rawResult)
	{
		Dictionary<string, object> entry = DeserializeScores(rawResult).FirstOrDefault() as Dictionary<string, object>;
		object score;
		if (entry != null && entry.TryGetValue("score", out score))
		{
			return System.Convert.ToInt32(score);
		}
		return 0;
	}

	/// <summary>
	/// The Graph query of a user's picture; redirect=false makes it answer JSON with the url.
	/// </summary>
	public static string GetPictureURL(string userId, int width, int height)
	{
		return string.Format("/{0}/picture?type=square&width={1}&height={2}&redirect=false", userId, width, height);
	}

	public static string DeserializePictureURLString(string rawResult)
	{
		Dictionary<string, object> result = JSONUtil.Deserialize(rawResult);
		Dictionary<string, object> data = result != null && result.ContainsKey("data") ? result["data"] as Dictionary<string, object> : null;
		return data != null && data.ContainsKey("url") ? data["url"] as string : string.Empty;
	}

	/// <summary>
	/// The dialog's result: {"request": id, "to": [ids]} when sent, {"cancelled": true} when not.
	/// </summary>
	public static AppRequestResult DeserializeAppRequestResult(string rawResult)
	{
		Dictionary<string, object> result = JSONUtil.Deserialize(rawResult) ?? new Dictionary<string, object>();
		AppRequestResult appResult = new AppRequestResult();
		appResult.cancelled = result.ContainsKey("cancelled") && true.Equals(result["cancelled"]);
		appResult.request = result.ContainsKey("request") ? System.Convert.ToString(result["request"]) : null;
		List<object> to = result.ContainsKey("to") ? result["to"] as List<object> : null;
		appResult.to = to != null ? to.Select(id => System.Convert.ToString(id)).ToArray() : new string[0];
		return appResult;
	}

	/// <summary>
	/// The ids in to that are not in existing (which is null before any invite was saved).
	/// </summary>
	public static string[] FindNewRequestFriends(string[] existing, string[] to)
	{
		return to.Except(existing ?? new string[0]).ToArray();
	}
}
