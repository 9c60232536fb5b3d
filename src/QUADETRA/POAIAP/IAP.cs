/*
 * Wraps the Prime31 purchase plugin behind static calls keyed by IAPProductEnum. The static
 * constructor reads IAPSettings and initialises the plugin with the Android license key before any
 * member runs. Purchase resolves the product ID from the Android ID table and the type from the
 * type table, then takes the consumable or non-consumable path. Every outcome, including failed
 * lookups, goes first to OnIAPFinished and then to the caller's callback. RestoreIAP first
 * requests product data and only then reports the Android purchased items, one product ID at a
 * time.
 */
using Prime31;
using System;
using System.Collections.Generic;
using System.Linq;
using QUADETRA.QUADETRALogger;
using QUADETRA.QUADETRAUtils;

namespace QUADETRA.POAIAP {
	public class IAP {
		/// <summary>
		/// Raised with the result of each Purchase call before that call's own callback runs.
		/// </summary>
		public static event Action<bool> OnIAPFinished;
		
		private static IAPSettings iapSettings; 
		
		/// <summary>
		/// Runs once, on first use of IAP, so the plugin is initialised before any request or
		/// purchase.
		/// </summary>
		static IAP() {
			iapSettings = SettingsObject<IAPSettings>.Instance;
			Prime31.IAP.init(iapSettings.AndroidLicenseKey);
		}

		public static void RequestProductData(Action<List<IAPProduct>> callback) {
			// When offline, the plugin is not called and the callback gets an empty list at once.
			if (Utils.IsOnline) {
				// Both platform ID arrays are passed. Each product in the reply is copied field by
				// field into this namespace's IAPProduct, in the order received.
				Prime31.IAP.requestProductData(IOSProductIds(), AndroidProductIds(), (List<Prime31.IAPProduct> iapProducts) => {
					List<QUADETRA.POAIAP.IAPProduct> productsList = new List<POAIAP.IAPProduct>();
					foreach (var p in iapProducts) {
						productsList.Add(new POAIAP.IAPProduct(p.productId, p.title, p.price, p.description, p.currencyCode));
					}
					if (callback != null) {
						callback(productsList);
					}
				});
			} else {
				if (callback != null) {
					callback(new List<IAPProduct>());
				}
			}
		}
		
		public static void Purchase(IAPProductEnum product, Action<bool> callback) {
			string productId;
			// A product missing from the ID table ends the purchase with false to both listeners,
			// and the plugin is never called.
			try {
				productId = IAPAndroidProductIdDict.ProductEnumToProductId[product];
			} catch (KeyNotFoundException) {
				Logger.e("Can't find product ID for " + product.ToString());
				if (OnIAPFinished != null) {
					OnIAPFinished(false);
				}
				if (callback != null) {
					callback(false);
				}
				return;
			}

			IAPProductType type;
			// A missing type fails the same way, after the ID lookup has already succeeded.
			try {
				type = IAPProductTypeDict.ProductEnumToProductType[product];
			} catch (KeyNotFoundException) {
				Logger.e ("Can't find product type for " + product.ToString ());
				if (OnIAPFinished != null) {
					OnIAPFinished(false);
				}
				if (callback != null) {
					callback(false);
				}
				return;
			}

			// Any type other than Consumable takes the non-consumable path. RemoveAds, which the
			// type table marks NonConsumable, goes there.
			if (type == IAPProductType.Consumable) {
				PurchaseConsumableProduct(productId, (didSucceed, error) => {
					// An error text is only logged. Success is still taken from didSucceed alone.
					if (!String.IsNullOrEmpty(error)) {
						Logger.e("Error purchasing " + productId + " - " + error);
					}
					if (OnIAPFinished != null) {
						OnIAPFinished(didSucceed);
					}
					if (callback != null) {
						callback(didSucceed);
					}
				});
			} else {
				PurchaseNonConsumableProduct(productId, (didSucceed, error) => {
					if (!String.IsNullOrEmpty(error)) {
						Logger.e("Error purchasing " + productId + " - " + error);
					}
					if (OnIAPFinished != null) {
						OnIAPFinished(didSucceed);
					}
					if (callback != null) {
						callback(didSucceed);
					}
				});
			}
		}

		
		private static void PurchaseConsumableProduct(string productId, Action<bool, string> callback) {
			// With no callback, the plugin is not called at all, so no purchase starts.
			if (callback == null) {
				Logger.e(Logger.Type.Cockpit, "PurchaseConsumableProduct callback is null");
				return;
			}
			Prime31.IAP.purchaseConsumableProduct(productId, callback);
		}
		
		private static void PurchaseNonConsumableProduct(string productId, Action<bool, string> callback) {
			if (callback == null) {
				Logger.e(Logger.Type.Cockpit, "purchaseNonconsumableProduct callback is null");
				return;
			}
			Prime31.IAP.purchaseNonconsumableProduct(productId, callback);
		}

		/// <summary>
		/// Maps each plugin purchase record to a GooglePurchase. Any state other than Canceled,
		/// Purchased or Refunded stays Unknown.
		/// </summary>
		private static List<GooglePurchase> AndroidPurchasedItems() {
			List<GooglePurchase> purchasedItemsList = new List<GooglePurchase>();
			foreach (var p in Prime31.IAP.androidPurchasedItems) {
				GooglePurchase.GooglePurchaseState purchaseState = GooglePurchase.GooglePurchaseState.Unknown;
				switch (p.purchaseState) {
				case Prime31.GooglePurchase.GooglePurchaseState.Canceled:
					purchaseState = GooglePurchase.GooglePurchaseState.Canceled;
					break;
				case Prime31.GooglePurchase.GooglePurchaseState.Purchased:
					purchaseState = GooglePurchase.GooglePurchaseState.Purchased;
					break;
				case Prime31.GooglePurchase.GooglePurchaseState.Refunded:
					purchaseState = GooglePurchase.GooglePurchaseState.Refunded;
					break;
				}
				purchasedItemsList.Add(new GooglePurchase(p.packageName, p.orderId, p.productId, p.developerPayload, p.type, p.purchaseTime, purchaseState, p.purchaseToken, p.signature, p.originalJson));
			}
			return purchasedItemsList;
		}
		
		/// <summary>
		/// Forwards the callback straight to the plugin's restore call, with no null check.
		/// </summary>
		private static void IOSRestoreCompletedTransactions(Action<string> callback) {
			Prime31.IAP.restoreCompletedTransactions(callback);
		}
		
		public static void RestoreIAP(Action<string> callback) {
			// With a null callback it logs and returns, and no product request is made.
			if (callback == null) {
				Logger.e(Logger.Type.Cockpit, "RestoreIAP callback is null");
				return;
			}
			// Purchases are read only inside the product reply. The callback runs once per
			// purchased item with its product ID, so it may run zero or many times. Offline, the
			// reply comes at once with an empty list, but the purchases are still read.
			RequestProductData((productsList) => {
				List<GooglePurchase> purchasedList = AndroidPurchasedItems();
				foreach (var item in purchasedList) {
					callback(item.ProductId);
				}
			});
		}

		/// <summary>
		/// Collects one Android ID per enum value, in enum order. Values missing from the table are
		/// logged and skipped, so the array can be shorter than the enum.
		/// </summary>
		private static string[] AndroidProductIds() {
			List<string> productIds = new List<string>();
			
			foreach (IAPProductEnum enumVal in Enum.GetValues(typeof(IAPProductEnum))) {
				try {
					string productId = IAPAndroidProductIdDict.ProductEnumToProductId[enumVal];
					productIds.Add(productId);
				} catch (KeyNotFoundException) {
					Logger.e ("Can't find product ID for " + enumVal.ToString ());
				}
			}

			return productIds.ToArray();
		}
		
		/// <summary>
		/// Does the same walk as AndroidProductIds, but over the iOS table.
		/// </summary>
		private static string[] IOSProductIds() {
			List<string> productIds = new List<string>();
			
			foreach (IAPProductEnum enumVal in Enum.GetValues(typeof(IAPProductEnum))) {
				try {
					string productId = IAPiOSProductIdDict.ProductEnumToProductId[enumVal];
					productIds.Add(productId);
				} catch (KeyNotFoundException) {
					Logger.e ("Can't find product ID for " + enumVal.ToString ());
				}
			}
			
			return productIds.ToArray();
		}
		

	}
}
