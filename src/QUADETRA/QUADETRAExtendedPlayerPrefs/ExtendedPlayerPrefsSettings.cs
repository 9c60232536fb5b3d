using UnityEngine;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.QUADETRAExtendedPlayerPrefs {
	/// <summary>
	/// Shared settings whose values ExtendedPlayerPrefsBehaviour copies over its own fields in
	/// Awake. The defaults match the component's.
	/// </summary>
	public class ExtendedPlayerPrefsSettings : SettingsObject<ExtendedPlayerPrefsSettings> {
		public bool SaveOnPause = true;
		public bool SaveOnQuit = true;
		public bool SaveOnInterval = true;
		public float Interval = 10f;
	}
}
