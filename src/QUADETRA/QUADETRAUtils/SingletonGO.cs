using UnityEngine;

namespace QUADETRA.QUADETRAUtils {
	/// <summary>
	/// Base of the scene managers. Instance is the scene's T; when the scene has none, a new object
	/// named after T is made to carry one.
	/// </summary>
	public class SingletonGO<T> : MonoBehaviour where T : MonoBehaviour {

		public static T Instance {
			get {
				// The lookup is shared with SyncObject, so a destroyed T is found again or replaced.
				T instance = SyncObject<T>.Instance;
				if (instance == null) {
					instance = new GameObject(typeof(T).Name).AddComponent<T>();
				}
				return instance;
			}
		}
	}
}
