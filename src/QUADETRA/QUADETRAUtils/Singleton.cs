namespace QUADETRA.QUADETRAUtils {
	/// <summary>
	/// Plain object made on first use of Instance and kept afterwards.
	/// </summary>
	public class Singleton<T> where T : class, new() {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = new T();
				}
				return instance;
			}
		}
	}
}
