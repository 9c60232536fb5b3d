/*
 * An eventer whose Type always reports EventerType.Plain. It carries no data.
 */
using UnityEngine;

namespace QUADETRA.QUADETRAEventerBus {
	public class PlainEventer : IEventer {

		public EventerType Type {
			get {
				return EventerType.Plain;
			}
		}
	}
}
