using UnityEngine;

namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// Handler component, handed to an EventerSubscriberController in the scene.
	/// </summary>
	public abstract class EventerHandler : MonoBehaviour, IEventerHandler {
		public abstract void HandleEventer(IEventer eventer);
	}
}
