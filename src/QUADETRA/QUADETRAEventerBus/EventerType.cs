/*
 * Kinds of event for QUADETRAEventerBus; Plain is the only one.
 */
namespace QUADETRA.QUADETRAEventerBus {
	public enum EventerType {
		Plain
	}
}
