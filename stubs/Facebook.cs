// Stand-in for the Facebook SDK for Unity (sign-in and sharing, not rebuilt here): initialising,
// logging in and sharing succeed at once. Graph API calls answer from the stand-in's own state:
// once logged in, /me is the player (an id made at login) and /me/friends an empty list; before a
// login, or for any other path, the answer is an error.
using System;
using System.Collections.Generic;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod
	{
		GET
	}

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
	}

	public interface IShareResult : IResult
	{
	}

	public interface IGraphResult : IResult
	{
	}

	class Result : ILoginResult, IShareResult, IGraphResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public string RawResult { get; set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get; private set; }
		static string userId;

		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity)
		{
			IsInitialized = true;
			onInitComplete();
		}

		public static void ActivateApp()
		{
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			IsLoggedIn = true;
			userId = Guid.NewGuid().ToString("N");
			callback(new Result { RawResult = "{\"granted_permissions\":\"" + string.Join(",", permissions) + "\"}" });
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			callback(new Result { RawResult = "{\"postId\":\"" + contentURL + "\"}" });
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
		{
			if (IsLoggedIn && query == "/me")
				callback(new Result { RawResult = "{\"id\":\"" + userId + "\"}" });
			else if (IsLoggedIn && query == "/me/friends")
				callback(new Result { RawResult = "{\"data\":[]}" });
			else
				callback(new Result { Error = "No Graph answer for " + method + " " + query + (IsLoggedIn ? "" : " before a login") });
		}
	}
}
