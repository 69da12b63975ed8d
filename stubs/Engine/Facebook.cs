// Stand-in of the Facebook SDK (a sign-in service): it logs what it is asked, logs in a local user,
// and calls back with a result that says what was asked.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult { string RawResult { get; } }
	public interface ILoginResult : IResult { }
	public interface IAppLinkResult : IResult { }
	public interface IAppRequestResult : IResult { }
	public interface IShareResult : IResult { }
	public interface IAppInviteResult : IResult { }

	class Result : ILoginResult, IAppLinkResult, IAppRequestResult, IShareResult, IAppInviteResult
	{
		public string RawResult { get; set; }
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken;
		public string UserId;
	}

	public static class AppEventName
	{
		public const string AchievedLevel = "fb_mobile_level_achieved";
		public const string CompletedTutorial = "fb_mobile_tutorial_completion";
	}

	public static class AppEventParameterName
	{
		public const string Level = "fb_level";
	}

	public static class FB
	{
		public static bool IsInitialized;
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static void Answer<T>(FacebookDelegate<T> callback, string asked) where T : IResult
		{
			Debug.Log("FB " + asked);
			// Every result here carries the request's description as RawResult, never an error or
			// a cancel, whereas the SDK's RawResult holds the response JSON.
			callback?.Invoke((T)(IResult)new Result { RawResult = asked });
		}

		/// <summary>
		/// Here Init sets IsInitialized and calls onInitComplete before it returns; the Facebook
		/// SDK finishes Init asynchronously and calls back later.
		/// </summary>
		public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
		{
			IsInitialized = true;
			Debug.Log("FB Init");
			onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("FB ActivateApp"); }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
		{
			// Logs in at once with no dialog, ignores permissions and builds the user id from the
			// machine name; the SDK shows a login dialog that can also end in a cancel or an
			// error.
			AccessToken.CurrentAccessToken = new AccessToken { UserId = "local-" + SystemInfo.deviceUniqueIdentifier };
			Answer(callback, "login " + AccessToken.CurrentAccessToken.UserId);
		}

		public static void LogOut()
		{
			AccessToken.CurrentAccessToken = null;
			Debug.Log("FB LogOut");
		}

		public static void AppRequest(string message, IEnumerable<string> to, IEnumerable<object> filters, IEnumerable<string> excludeIds,
			int? maxRecipients, string data, string title, FacebookDelegate<IAppRequestResult> callback)
		{
			Answer(callback, "AppRequest " + message);
		}

		public static void ShareLink(Uri contentURL, string contentTitle, string contentDescription, Uri photoURL, FacebookDelegate<IShareResult> callback)
		{
			Answer(callback, "ShareLink " + contentURL + " " + contentTitle + " " + contentDescription + " " + photoURL);
		}

		public static void LogPurchase(float logPurchase, string currency)
		{
			Debug.Log("FB LogPurchase " + logPurchase + " " + currency);
		}

		public static void LogAppEvent(string logEvent, float? valueToSum, Dictionary<string, object> parameters)
		{
			Debug.Log("FB LogAppEvent " + logEvent + " " + valueToSum);
		}

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl, FacebookDelegate<IAppInviteResult> callback)
			{
				Answer(callback, "AppInvite " + appLinkUrl + " " + previewImageUrl);
			}
		}
	}
}
