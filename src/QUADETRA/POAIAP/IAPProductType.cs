/*
 * Kinds of in-app product: consumable or non-consumable.
 */
namespace QUADETRA.POAIAP {
	public enum IAPProductType {
		Consumable, NonConsumable
	}
}
