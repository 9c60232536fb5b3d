/*
 * Holds one store purchase record as plain data. The constructor copies ten values into properties
 * that only the class itself can set, so callers get a read-only snapshot once it is built. IAP
 * builds these from the plugin's purchased-item list and translates that plugin's state enum into
 * the nested one here. ToString prints every field in one line for logging.
 */
using System;

namespace QUADETRA.POAIAP {
	public class GooglePurchase {
		public enum GooglePurchaseState {
			/// <summary>
			/// Unknown is the default. IAP leaves a purchase at Unknown when the plugin's state
			/// matches none of the three named cases.
			/// </summary>
			Unknown = 0, Purchased = 1, Canceled = 2, Refunded = 3
		}
		
		public string PackageName { get; private set; }
		public string OrderId { get; private set; }
		public string ProductId { get; private set; }
		public string DeveloperPayload { get; private set; }
		public string Type { get; private set; }
		public long PurchaseTime { get; private set; }
		public GooglePurchaseState PurchaseState { get; private set; }
		public string PurchaseToken { get; private set; }
		public string Signature { get; private set; }
		public string OriginalJson { get; private set; }
		
		public GooglePurchase(string packageName, string orderId, string productId, string developerPayload, string type, long purchaseTime, GooglePurchaseState purchaseState, string purchaseToken, string signature, string originalJson) {
			//store all to public vars
			PackageName = packageName;
			OrderId = orderId;
			ProductId = productId;
			DeveloperPayload = developerPayload;
			Type = type;
			PurchaseTime = purchaseTime;
			PurchaseState = purchaseState;
			PurchaseToken = purchaseToken;
			Signature = signature;
			OriginalJson = originalJson;
		}
		
		public override string ToString() {
			return string.Format("[GooglePurchase: PackageName={0}, OrderId={1}, ProductId={2}, DeveloperPayload={3}, Type={4}, PurchaseTime={5}, PurchaseState={6}, PurchaseToken={7}, Signature={8}, OriginalJson={9}]",PackageName,OrderId,ProductId,DeveloperPayload,Type,PurchaseTime,PurchaseState,PurchaseToken,Signature,OriginalJson);
		}
		
	}
}
