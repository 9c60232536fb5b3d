/*
 * Carries one store product's listing as read-only values, which IAP fills from the plugin's reply
 * to a product request. Price is kept as a string, with the currency code stored separately.
 */
namespace QUADETRA.POAIAP {
	public class IAPProduct {
		public string ProductId { get; private set; }
		public string Title { get; private set; }
		public string Price { get; private set; }
		public string Description { get; private set; }
		public string CurrencyCode { get; private set; }
		
		public IAPProduct(string productId, string title, string price, string description, string currencyCode) {
			ProductId = productId;
			Title = title;
			Price = price;
			Description = description;
			CurrencyCode = currencyCode;
		}
		
		public override string ToString() {
			return string.Format("[IAPProduct: ProductId={0}, Title={1}, Price={2}, Description={3}, CurrencyCode={4}]",ProductId,Title,Price,Description,CurrencyCode);
		}
	}
}
