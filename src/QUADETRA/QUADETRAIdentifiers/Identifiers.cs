/*
 * Static front for identifier lookups. It delegates to an IIdentifiers instance that is set to the
 * Android one when the type loads and can be replaced by code in the same assembly.
 */
namespace QUADETRA.QUADETRAIdentifiers {
	public class Identifiers {
  
    internal static IIdentifiers identifiers { private get; set; }

		static Identifiers() {
			identifiers = new AndroidIdentifiers();
		}
    public static string InstallationId {
      get {
        return identifiers.InstallationId();
      }
    }

    public static string DeviceId {
      get {
        return identifiers.DeviceId();
      }
    }
  }
}
