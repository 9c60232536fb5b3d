using UnityEngine;

namespace QUADETRA.QUADETRAExtendedPlayerPrefs {
	public static class ExtendedPlayerPrefs {
		/// <summary>
		/// Writes the saved values to disk.
		/// </summary>
		public static void Flush() {
			PlayerPrefs.Save();
		}
	}
}
