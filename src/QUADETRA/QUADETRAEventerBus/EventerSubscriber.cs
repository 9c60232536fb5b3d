/*
 * Pairs a handler with the event types it listens to, and gives each instance its own Id.
 */
using UnityEngine;

namespace QUADETRA.QUADETRAEventerBus {
	public class EventerSubscriber  {
		
		private static int IncrementalId = 1;
		public int Id { get; private set; }
		public EventerType[] EventerTypes;
		public IEventerHandler Handler;
		
		
		public EventerSubscriber() {
			// The counter starts at 1 and is pre-incremented, so the first Id is 2.
			Id = ++IncrementalId;
		}
		
	}
}
