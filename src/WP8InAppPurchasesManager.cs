/*
 * Keeps a list of products; Instance returns the instance field inherited from WPN_Singletone as
 * it stands.
 */
using UnityEngine;
using System.Collections.Generic;

public class WP8InAppPurchasesManager : WPN_Singletone<WP8InAppPurchasesManager> {

	public List<WP8ProductTemplate> Products = new List<WP8ProductTemplate>();

	public static WP8InAppPurchasesManager Instance {
		get {
			return instance;
		}
	}
}
