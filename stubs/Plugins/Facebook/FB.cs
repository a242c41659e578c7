// Stand-in for the Facebook SDK for Unity (not the SDK): the Facebook service is not rebuilt, so every call answers "no session".
using UnityEngine;

namespace Facebook.Unity {
	public interface IResult {
		string RawResult { get; }
		string Error { get; }
	}

	public interface IAppLinkResult : IResult {
	}

	public interface IAccessTokenRefreshResult : IResult {
	}

	public delegate void FacebookDelegate<in T> (T result) where T : IResult;

	public static class FB {
		public static void GetAppLink (FacebookDelegate<IAppLinkResult> callback) {
			callback?.Invoke (new NoSessionResult ());
		}

		public static class Mobile {
			public static void RefreshCurrentAccessToken (FacebookDelegate<IAccessTokenRefreshResult> callback = null) {
				callback?.Invoke (new NoSessionResult ());
			}

			public static void FetchDeferredAppLinkData (FacebookDelegate<IAppLinkResult> callback = null) {
				callback?.Invoke (new NoSessionResult ());
			}
		}
	}

	public static class Constants {
		public static bool IsMobile => Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	/// <summary>The answer to every call: there is no Facebook session in this build.</summary>
	internal sealed class NoSessionResult : IAppLinkResult, IAccessTokenRefreshResult {
		private const string Message = "No Facebook session here: the Facebook service is not part of this build";

		public string RawResult {
			get { return "{\"error\":\"" + Message + "\"}"; }
		}

		public string Error {
			get { return Message; }
		}
	}
}
