using UnityEngine;

namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// Registers Handler for EventerTypes on the bus at the chosen lifecycle point and removes it
	/// at the chosen one.
	/// </summary>
	public class EventerSubscriberController : MonoBehaviour {
		public SubscribeMethod SubscribeMethod = SubscribeMethod.OnEnable;
		public UnsubscribeMethod UnsubscribeMethod;
		public EventerType[] EventerTypes;
		public EventerHandler Handler;
		private EventerSubscriber subscriber;
		/// <summary>
		/// Set by Subscribe, so the same bus instance is used for removal.
		/// </summary>
		private EventerBus eventerBus;
		



		
		void Awake() {
			if (SubscribeMethod == SubscribeMethod.Awake) {
				Subscribe();
			}
		}	 
		
		void OnEnable() {
			if (SubscribeMethod == SubscribeMethod.OnEnable) {
				Subscribe();
			}
		}	 
		
		void Start() {
			if (SubscribeMethod == SubscribeMethod.Start) {
				Subscribe();
			}	
		}



		void OnDisable() {
			if (UnsubscribeMethod == UnsubscribeMethod.OnDisable) {
				Unsubscribe();
			}
		}	 
		
		void OnDestroy() {
			if (UnsubscribeMethod == UnsubscribeMethod.OnDestroy) {
				Unsubscribe();
			}
		}
		
		void Subscribe() {
			// Already subscribed, as on a later enable when removal waits for destroy: no second
			// subscriber is added.
			if (subscriber != null) {
				return;
			}
			// Each subscription builds a new subscriber with a fresh Id. The arrays and handler
			// are shared by reference.
			subscriber = new EventerSubscriber();
			subscriber.EventerTypes = EventerTypes;
			subscriber.Handler = Handler;
			
			eventerBus = EventerBus.Instance;
			eventerBus.AddSubscriber(subscriber);
		}
		
		void Unsubscribe() {
			// Nothing to remove when Subscribe has not run yet, as before Start.
			if (subscriber == null) {
				return;
			}
			eventerBus.RemoveSubscriber(subscriber);
			subscriber = null;
		}
	}
}
