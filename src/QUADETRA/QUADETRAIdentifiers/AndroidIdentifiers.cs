/*
 * Gets installation and device IDs on Android by calling static Java methods on a native
 * identifiers class, passing in Unity's current activity. Each call looks up the player class, the
 * activity and the Java class again, so nothing is cached between calls. Each method returns the
 * string from Java.
 */
using UnityEngine;

namespace QUADETRA.QUADETRAIdentifiers {
	public class AndroidIdentifiers : IIdentifiers {
		public string InstallationId() {
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass idfClass = new AndroidJavaClass("com.quadetra_media.identifiers.Identifiers");
			return idfClass.CallStatic<string>("installationId", new object[]{currentActivity});
		}
		
		public string DeviceId() {
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass idfClass = new AndroidJavaClass("com.quadetra_media.identifiers.Identifiers");
			return idfClass.CallStatic<string>("deviceId", new object[]{currentActivity});
		}
	}
}
