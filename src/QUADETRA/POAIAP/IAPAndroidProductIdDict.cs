/*
 * Maps each product enum value to its Android store product ID, for IAP's product requests and
 * purchases.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADETRA.POAIAP {
	public class IAPAndroidProductIdDict {
		public static Dictionary<IAPProductEnum, string> ProductEnumToProductId = new Dictionary<IAPProductEnum, string> {
			{ IAPProductEnum.RemoveAds, "fb_removeads" }
		};
	}
}
