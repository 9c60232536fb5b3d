using QUADETRA.QUADETRALogger;

namespace QUADETRA.QUADETRACockpit {
	/// <summary>
	/// Notifications from the game. Nothing reads them back; each is written to the log.
	/// </summary>
	public static class Cockpit {
		public static void AdsFreeAcquired() {
			Logger.e(Logger.Type.Cockpit, "Ads free acquired");
		}

		/// <summary>
		/// Called just before the player is sent out of the app (invite, share).
		/// </summary>
		public static void WillLeaveForActions() {
			Logger.e(Logger.Type.Cockpit, "Will leave for actions");
		}
	}
}
