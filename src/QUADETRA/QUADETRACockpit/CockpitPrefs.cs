using UnityEngine;

namespace QUADETRA.QUADETRACockpit {
	public static class CockpitPrefs {
		/// <summary>
		/// Puts the saved high score (0 when none is saved) in place of every "[Highscore]".
		/// </summary>
		public static string ReplaceMessageVars(string message) {
			return message.Replace("[Highscore]", PlayerPrefs.GetInt("Highscore").ToString());
		}
	}
}
