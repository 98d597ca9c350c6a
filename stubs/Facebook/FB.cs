// Plain stand-in of the Facebook SDK for Unity (Facebook.Unity): no Facebook service is reached.
// A host or a test sets the signed-in user with FB.StandInUser = new FBStandInUser { Id, Name, Email, Permissions, Friends }.
// FB.Init makes the SDK initialised; a log-in signs that user in with the asked permissions that the user grants
// (all of them when Permissions is null) and is cancelled when no user is set; FB.API("/me...") answers the
// user's id, name and e-mail, "/me/friends" the user's Friends (an empty data list when none); ShareLink, FeedShare,
// AppRequest and Mobile.AppInvite succeed and hand the given data back in the result. Every callback fires on the
// next frame (the engine stand-in's frame hook), as the SDK's dialogs answer later. Engine.Reset signs out, forgets
// the user and drops callbacks not yet fired.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST, DELETE }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult { }
	public interface IGraphResult : IResult { }
	public interface IAppInviteResult : IResult { }

	public interface IShareResult : IResult
	{
		string PostId { get; }
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	class StandInResult : ILoginResult, IGraphResult, IAppInviteResult, IShareResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
		public string PostId { get; set; }
		public IEnumerable<string> To { get; set; }
	}

	/// <summary>The Facebook user that the stand-in signs in (set by a host or a test).</summary>
	public class FBStandInUser
	{
		public string Id;
		public string Name;
		public string Email;
		public List<string> Permissions;
		public JArray Friends;
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }

		public string TokenString { get; internal set; }
		public string UserId { get; internal set; }
		public IEnumerable<string> Permissions { get; internal set; }
	}

	public static class FB
	{
		public static FBStandInUser StandInUser;

		static readonly List<Action> pending = new List<Action>();
		static int lastId;

		static FB()
		{
			UnityEngine.StandIn.Engine.FrameTick += () =>
			{
				for (int count = pending.Count; count > 0 && pending.Count > 0; count--)
				{
					Action a = pending[0];
					pending.RemoveAt(0);
					a();
				}
			};
			UnityEngine.StandIn.Engine.Resetting += () =>
			{
				pending.Clear();
				StandInUser = null;
				IsInitialized = false;
				AccessToken.CurrentAccessToken = null;
			};
		}

		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn
		{
			get { return AccessToken.CurrentAccessToken != null; }
		}

		static void Later<T>(FacebookDelegate<T> callback, StandInResult result, Action before = null) where T : class, IResult
		{
			pending.Add(() =>
			{
				if (before != null)
					before();
				if (callback != null)
					callback(result as T);
			});
		}

		static StandInResult Succeeded(JObject raw)
		{
			return new StandInResult { RawResult = raw.ToString(Newtonsoft.Json.Formatting.None) };
		}

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			pending.Add(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null)
					onInitComplete();
			});
		}

		public static void ActivateApp()
		{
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
			FBStandInUser user = StandInUser;
			if (user == null)
			{
				Later(callback, new StandInResult { Cancelled = true, RawResult = "{\"cancelled\":true}" });
				return;
			}
			IEnumerable<string> asked = permissions ?? Enumerable.Empty<string>();
			List<string> granted = asked.Where(p => user.Permissions == null || user.Permissions.Contains(p)).ToList();
			AccessToken old = AccessToken.CurrentAccessToken;
			if (old != null && old.UserId == user.Id)
				granted = old.Permissions.Union(granted).ToList();
			AccessToken token = new AccessToken { TokenString = "standin-token-" + user.Id, UserId = user.Id, Permissions = granted };
			StandInResult result = Succeeded(new JObject { ["access_token"] = token.TokenString, ["user_id"] = user.Id, ["granted_permissions"] = new JArray(granted) });
			Later(callback, result, () => AccessToken.CurrentAccessToken = token);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			string path = query.Split('?')[0].TrimEnd('/');
			FBStandInUser user = StandInUser;
			StandInResult result;
			if (!IsLoggedIn || user == null || user.Id != AccessToken.CurrentAccessToken.UserId)
				result = new StandInResult { Error = "An active access token must be used to query information about the current user." };
			else if (path == "/me")
			{
				JObject me = new JObject { ["id"] = user.Id };
				if (user.Name != null)
					me["name"] = user.Name;
				if (user.Email != null)
					me["email"] = user.Email;
				result = Succeeded(me);
			}
			else if (path == "/me/friends")
				result = Succeeded(new JObject { ["data"] = user.Friends ?? new JArray() });
			else
				result = new StandInResult { Error = "Unknown path components: " + path };
			if (result.Error != null)
				result.RawResult = new JObject { ["error"] = new JObject { ["message"] = result.Error } }.ToString(Newtonsoft.Json.Formatting.None);
			Later(callback, result);
		}

		public static void ShareLink(Uri contentURL = null, string title = "", string description = "", Uri photoURL = null, FacebookDelegate<IShareResult> callback = null)
		{
			string postId = "standin-post-" + ++lastId;
			StandInResult result = Succeeded(new JObject { ["postId"] = postId, ["contentURL"] = contentURL?.ToString(), ["title"] = title, ["description"] = description, ["photoURL"] = photoURL?.ToString() });
			result.PostId = postId;
			Later(callback, result);
		}

		public static void FeedShare(string toId = "", Uri link = null, string linkName = "", string linkCaption = "", string linkDescription = "", Uri picture = null, string mediaSource = "", FacebookDelegate<IShareResult> callback = null)
		{
			string postId = "standin-post-" + ++lastId;
			StandInResult result = Succeeded(new JObject { ["postId"] = postId, ["toId"] = toId, ["link"] = link?.ToString(), ["linkName"] = linkName, ["linkCaption"] = linkCaption, ["linkDescription"] = linkDescription, ["picture"] = picture?.ToString(), ["mediaSource"] = mediaSource });
			result.PostId = postId;
			Later(callback, result);
		}

		/// <summary>Sent to the given recipients (none when none are given).</summary>
		public static void AppRequest(string message, IEnumerable<string> recipients = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			string requestId = "standin-request-" + ++lastId;
			List<string> to = recipients == null ? new List<string>() : recipients.ToList();
			StandInResult result = Succeeded(new JObject { ["request"] = requestId, ["to"] = new JArray(to), ["message"] = message, ["data"] = data, ["title"] = title });
			result.To = to;
			Later(callback, result);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				Later(callback, Succeeded(new JObject { ["didComplete"] = true, ["appLinkUrl"] = appLinkUrl?.ToString(), ["previewImageUrl"] = previewImageUrl?.ToString() }));
			}
		}
	}
}
