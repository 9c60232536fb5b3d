namespace QUADETRA.QUADETRAUtils {
	/// <summary>
	/// Settings with the values written in code. Instance is made on first use, then
	/// InitOnInstantiation runs once on it.
	/// </summary>
	public class SettingsObject<T> where T : SettingsObject<T>, new() {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = new T();
					instance.InitOnInstantiation();
				}
				return instance;
			}
		}

		/// <summary>
		/// Does nothing here; subclasses fill in values that field initialisers cannot.
		/// </summary>
		protected virtual void InitOnInstantiation() {
		}
	}
}
