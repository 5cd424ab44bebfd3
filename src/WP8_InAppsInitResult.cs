using UnityEngine;
#if (UNITY_WP8 || UNITY_WP8_1) && !UNITY_EDITOR
using AOT;
#endif



public class WP8_InAppsInitResult : WP8_Result {

	public WP8_InAppsInitResult(int statusCode) : base(statusCode == 0) {


	}


	[System.Obsolete("This property is deprecated. Use 'Products' property instead")]
	public System.Collections.Generic.List<WP8ProductTemplate> products {
		get {
			return Products;
		}
	}

	public System.Collections.Generic.List<WP8ProductTemplate> Products {
		get {
			return WP8InAppPurchasesManager.Instance.Products;
		}
	}


	
}
