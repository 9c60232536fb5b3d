/*
 * Calls ExtendedPlayerPrefs.Flush when the app pauses, when it quits, and on a repeating timer.
 * Awake overwrites the inspector values with the shared ExtendedPlayerPrefsSettings, so the
 * settings asset decides the behaviour, not the component. Start then schedules the timer.
 */
using UnityEngine;

namespace QUADETRA.QUADETRAExtendedPlayerPrefs {
	public class ExtendedPlayerPrefsBehaviour : MonoBehaviour {
		public bool SaveOnPause = true;
		public bool SaveOnQuit = true;
		public bool SaveOnInterval = true;
		public float Interval = 10f;

		void Awake() {
			var settings = QUADETRAUtils.SettingsObject<ExtendedPlayerPrefsSettings>.Instance;
			SaveOnPause = settings.SaveOnPause;
			SaveOnQuit = settings.SaveOnQuit;
			SaveOnInterval = settings.SaveOnInterval;
			Interval = settings.Interval;
		}

		void Start() {
			// An Interval of 0 disables the timer. With 10, the first flush comes 10 seconds after
			// Start and then every 10 seconds.
			if (SaveOnInterval && Interval != 0) {
				InvokeRepeating("FlushPlayerPrefs", Interval, Interval);
			}
		}

		void OnApplicationPause(bool pause) {
			// Only the pausing call flushes. Resuming, with pause set to false, does nothing.
			if (pause && SaveOnPause) {
				FlushPlayerPrefs();
			}
		}

		void OnApplicationQuit() {
			if (SaveOnQuit) {
				FlushPlayerPrefs();
			}
		}

		void FlushPlayerPrefs() {
			ExtendedPlayerPrefs.Flush();
		}
	}
}
