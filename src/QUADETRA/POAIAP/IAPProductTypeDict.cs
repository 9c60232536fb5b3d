using UnityEngine;
using System.Collections.Generic;

namespace QUADETRA.POAIAP {
	/// <summary>
	/// Maps each product enum value to consumable or non-consumable, and IAP.Purchase picks its
	/// purchase path from this.
	/// </summary>
	public class IAPProductTypeDict {
		public static Dictionary<IAPProductEnum, IAPProductType> ProductEnumToProductType = new Dictionary<IAPProductEnum, IAPProductType> {
			{ IAPProductEnum.RemoveAds, IAPProductType.NonConsumable }
		};
	}
}
