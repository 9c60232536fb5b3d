using UnityEngine;

namespace QUADETRA.QUADETRAUtils {
	public static class Utils {
		/// <summary>
		/// True when the engine reports any network, carrier or local.
		/// </summary>
		public static bool IsOnline {
			get {
				return Application.internetReachability != NetworkReachability.NotReachable;
			}
		}

		/// <summary>
		/// The app's private storage folder.
		/// </summary>
		public static string InternalPath {
			get {
				return Application.persistentDataPath;
			}
		}

		/// <summary>
		/// The app's cache folder, where files meant for other apps are written.
		/// </summary>
		public static string ExternalPath {
			get {
				return Application.temporaryCachePath;
			}
		}
	}
}
