using UnityEngine;

namespace QUADETRA.QUADETRAUtils {
	/// <summary>
	/// Gives the component of type T that the scene holds, or null when there is none. The found
	/// component is kept, and looked up again once it has been destroyed.
	/// </summary>
	public class SyncObject<T> where T : Component {
		private static T instance;

		public static T Instance {
			get {
				// The engine's == null is also true for a destroyed component.
				if (instance == null) {
					instance = Object.FindObjectOfType<T>();
				}
				return instance;
			}
		}
	}
}
