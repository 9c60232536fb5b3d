// Stand-in for the Facebook SDK: init calls back, login succeeds as a stand-in user, events and posts are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity {
	public delegate void FacebookDelegate<T>(T result);

	public interface ILoginResult {
	}

	public static class FB {
		public static bool IsLoggedIn { get; private set; }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity) {
			Debug.Log("[FB] Init");
			if (onInitComplete != null) {
				onInitComplete();
			}
		}

		public static void ActivateApp() {
			Debug.Log("[FB] ActivateApp");
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) {
			Debug.Log("[FB] LogInWithReadPermissions: " + string.Join(", ", permissions));
			IsLoggedIn = true;
			if (callback != null) {
				callback(new LoginResult());
			}
		}

		public static void LogAppEvent(string logEvent) {
			Debug.Log("[FB] LogAppEvent: " + logEvent);
		}

		public static void FeedShare(string toId, Uri link, string linkName, string linkCaption, string linkDescription, Uri picture, string mediaSource) {
			Debug.Log("[FB] FeedShare: link=" + link + " name=" + linkName + " caption=" + linkCaption + " description=" + linkDescription + " picture=" + picture);
		}

		/// <summary>
		/// Logs the stand-in user out, for tests.
		/// </summary>
		internal static void ResetForTests() {
			IsLoggedIn = false;
		}

		private class LoginResult : ILoginResult {
		}
	}
}
