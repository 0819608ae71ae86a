// Stand-in for the Facebook SDK (Facebook.Unity): sign-in and the Graph API, not rebuilt. Sign-in is one
// local player, whose id and name come from the environment variables FB_USER_ID and FB_USER_NAME
// (defaults "1000000000000001" and "Local Player"); each log-in succeeds and grants the permissions asked
// for. FB.API answers, in the Graph's JSON shapes: GET /me/permissions (the granted ones), POST /me/scores
// with formData score (kept in memory), GET /me/scores and /app/scores (the kept score with its user),
// GET /<id>/picture (no network here: a picture with an empty url), anything else an error. App requests
// and feed shares answer cancelled. Every callback runs on a following frame. Engine.Reset logs out and
// forgets the permissions and the scores.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		string RawResult { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IGraphResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { }

	public class AccessToken
	{
		public string UserId { get; private set; }

		internal AccessToken(string userId) { UserId = userId; }
	}

	class Result : ILoginResult, IGraphResult, IAppRequestResult, IShareResult
	{
		public string Error { get; set; }
		public string RawResult { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public static class FB
	{
		static readonly HashSet<string> granted = new HashSet<string>();
		static long? score;

		public static bool IsLoggedIn { get; private set; }

		static FB()
		{
			Engine.Resetting += () =>
			{
				IsLoggedIn = false;
				granted.Clear();
				score = null;
			};
		}

		static string UserId { get { return Environment.GetEnvironmentVariable("FB_USER_ID") ?? "1000000000000001"; } }
		static string UserName { get { return Environment.GetEnvironmentVariable("FB_USER_NAME") ?? "Local Player"; } }

		static void Answer<T>(FacebookDelegate<T> callback, Result result) where T : IResult
		{
			if (callback != null) ServiceObject.Later(() => callback((T)(IResult)result));
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			if (onInitComplete != null) ServiceObject.Later(() => onInitComplete());
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		public static void LogInWithPublishPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LogIn(permissions, callback);
		}

		static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = true;
			granted.UnionWith(permissions ?? Enumerable.Empty<string>());
			var token = new AccessToken(UserId);
			Answer(callback, new Result { AccessToken = token, RawResult = JsonSerializer.Serialize(new { user_id = token.UserId, granted_permissions = string.Join(",", granted) }) });
		}

		public static void LogOut()
		{
			IsLoggedIn = false;
			granted.Clear();
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			Answer(callback, Graph(query, method, formData));
		}

		// The Graph answer to a query: its path, without the leading '/' and the part from '?' on, picks it.
		static Result Graph(string query, HttpMethod method, IDictionary<string, string> formData)
		{
			string path = query.TrimStart('/').Split('?')[0];
			object player = new { id = UserId, name = UserName };
			if (path.EndsWith("/picture"))
				return Json(new { data = new { url = "", is_silhouette = true } });
			if (!IsLoggedIn)
				return new Result { Error = "An active access token must be used to query information about the current user." };
			if (path == "me/permissions" && method == HttpMethod.GET)
				return Json(new { data = granted.Select(p => new { permission = p, status = "granted" }) });
			if (path == "me/scores" && method == HttpMethod.POST && formData != null && formData.TryGetValue("score", out string text) && long.TryParse(text, out long posted))
			{
				score = posted;
				return Json(new { success = true });
			}
			if ((path == "me/scores" || path == "app/scores") && method == HttpMethod.GET)
				return Json(new { data = score == null ? new object[0] : new[] { new { score = score.Value, user = player } } });
			return new Result { Error = "Unsupported " + method + " request: " + query };
		}

		static Result Json(object value) { return new Result { RawResult = JsonSerializer.Serialize(value) }; }

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			Answer(callback, new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "",
			Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			Answer(callback, new Result { Cancelled = true, RawResult = "{\"cancelled\":true}" });
		}
	}
}
