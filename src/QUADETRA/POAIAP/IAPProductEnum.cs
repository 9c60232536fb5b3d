namespace QUADETRA.POAIAP {
	/// <summary>
	/// The products on sale. Each needs an entry in the product id and type dictionaries.
	/// </summary>
	public enum IAPProductEnum {
		RemoveAds
	}
}
