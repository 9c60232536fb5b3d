using System;
using System.Collections.Generic;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.QUADETRAEventerBus {
	/// <summary>
	/// Keeps the subscribers and hands each event to those listening to its type, in the order
	/// they subscribed.
	/// </summary>
	public class EventerBus {
		private List<EventerSubscriber> subscribers = new List<EventerSubscriber>();

		public static EventerBus Instance {
			get {
				return Singleton<EventerBus>.Instance;
			}
		}

		public void AddSubscriber(EventerSubscriber subscriber) {
			subscribers.Add(subscriber);
		}

		public void RemoveSubscriber(EventerSubscriber subscriber) {
			subscribers.Remove(subscriber);
		}

		public void Dispatch(IEventer eventer) {
			// A copy is walked, so a handler may subscribe or unsubscribe while it runs.
			foreach (EventerSubscriber subscriber in subscribers.ToArray()) {
				// A subscriber with no types listens to none.
				if (subscriber.EventerTypes != null && Array.IndexOf(subscriber.EventerTypes, eventer.Type) >= 0) {
					subscriber.Handler.HandleEventer(eventer);
				}
			}
		}
	}
}
