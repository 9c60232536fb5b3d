/*
 * Maps each product enum value to its iOS store product ID, which IAP sends in product requests.
 */
using UnityEngine;
using System.Collections.Generic;

namespace QUADETRA.POAIAP {
	public class IAPiOSProductIdDict {
		public static Dictionary<IAPProductEnum, string> ProductEnumToProductId = new Dictionary<IAPProductEnum, string> {
			{ IAPProductEnum.RemoveAds, "fb_removeads" }
		};
	}
}
