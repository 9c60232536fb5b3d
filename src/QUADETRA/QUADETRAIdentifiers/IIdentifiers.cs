namespace QUADETRA.QUADETRAIdentifiers {
	/// <summary>
	/// Source of the ids that Identifiers hands out.
	/// </summary>
	public interface IIdentifiers {
		string InstallationId();
		string DeviceId();
	}
}
