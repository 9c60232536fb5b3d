using UnityEngine;

namespace QUADETRA.QUADETRAUtils {
	/// <summary>
	/// Asks a Java Permissions class in the build, passing the current activity. Works only in the
	/// Android runtime.
	/// </summary>
	public static class Permissions {
		public static bool IsPermissionGranted(string permission) {
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass permissionsClass = new AndroidJavaClass("com.quadetra_media.permissions.Permissions");
			return permissionsClass.CallStatic<bool>("isPermissionGranted", new object[]{currentActivity, permission});
		}
	}
}
