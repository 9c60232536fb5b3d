/*
 * Settings asset for purchases. IAP reads AndroidLicenseKey from its shared instance to initialise
 * the plugin.
 */
using System;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.POAIAP {
	public class IAPSettings : SettingsObject<IAPSettings> {
		public string[] AndroidInAppProductIds;
		public string[] IOSInAppProductIds;
		public string AndroidLicenseKey = String.Empty;

		/// <summary>
		/// Starts both ID arrays empty rather than null when an instance is created.
		/// </summary>
		protected override void InitOnInstantiation () {
			AndroidInAppProductIds = new string[0];
			IOSInAppProductIds = new string[0];
		}
	}
}
