// Stand-in for the Prime31 in-app billing plugin: the store answers unpaid and nothing is owned, unless a test's own call says otherwise.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31 {
	public static class IAP {
		private static readonly List<GooglePurchase> ownedItems = new List<GooglePurchase>();
		private static bool nextPurchaseSucceeds;

		public static void init(string androidPublicKey) {
			Debug.Log("[Prime31 IAP] init");
		}

		/// <summary>
		/// Lists each requested Android id as a product with no title, price or description.
		/// </summary>
		public static void requestProductData(string[] iosProductIdentifiers, string[] androidSkus, Action<List<IAPProduct>> completionHandler) {
			Debug.Log("[Prime31 IAP] requestProductData: " + string.Join(", ", androidSkus));
			List<IAPProduct> products = new List<IAPProduct>();
			foreach (string sku in androidSkus) {
				products.Add(new IAPProduct { productId = sku, title = string.Empty, price = string.Empty, description = string.Empty, currencyCode = string.Empty });
			}
			completionHandler(products);
		}

		public static void purchaseConsumableProduct(string productId, Action<bool, string> completionHandler) {
			Debug.Log("[Prime31 IAP] purchaseConsumableProduct: " + productId);
			Purchase(productId, false, completionHandler);
		}

		public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completionHandler) {
			Debug.Log("[Prime31 IAP] purchaseNonconsumableProduct: " + productId);
			Purchase(productId, true, completionHandler);
		}

		/// <summary>
		/// The items the store says this player owns; a copy, so callers cannot change it.
		/// </summary>
		public static List<GooglePurchase> androidPurchasedItems {
			get {
				return new List<GooglePurchase>(ownedItems);
			}
		}

		/// <summary>
		/// Named only by the SDK's iOS restore, which nothing calls; it does nothing.
		/// </summary>
		public static void restoreCompletedTransactions(Action<string> completionHandler) {
		}

		private static void Purchase(string productId, bool owned, Action<bool, string> completionHandler) {
			if (!nextPurchaseSucceeds) {
				Debug.Log("[Prime31 IAP] purchase of " + productId + " not paid");
				completionHandler(false, "Purchase not paid (billing stand-in)");
				return;
			}
			nextPurchaseSucceeds = false;
			if (owned) {
				AddPurchasedItem(productId);
			}
			Debug.Log("[Prime31 IAP] purchase of " + productId + " paid");
			completionHandler(true, null);
		}

		// Test hooks: reachable only from the game assembly and the tests.

		internal static void SucceedNextPurchase() {
			nextPurchaseSucceeds = true;
		}

		internal static void AddPurchasedItem(string productId) {
			ownedItems.Add(new GooglePurchase {
				productId = productId,
				orderId = "stand-in-order-" + (ownedItems.Count + 1),
				type = "inapp",
				purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
				purchaseState = GooglePurchase.GooglePurchaseState.Purchased
			});
		}

		internal static void ResetForTests() {
			ownedItems.Clear();
			nextPurchaseSucceeds = false;
		}
	}

	public class IAPProduct {
		public string productId;
		public string title;
		public string price;
		public string description;
		public string currencyCode;
	}

	public class GooglePurchase {
		public enum GooglePurchaseState { Purchased, Canceled, Refunded }

		public string packageName;
		public string orderId;
		public string productId;
		public string developerPayload;
		public string type;
		public long purchaseTime;
		public GooglePurchaseState purchaseState;
		public string purchaseToken;
		public string signature;
		public string originalJson;
	}
}
