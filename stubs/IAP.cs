// Stand-in for the app store's billing plug-in: it opens no store, and every purchase answers
// unpaid (false, with an error) unless a test's own call has set pays.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class IAP {
	internal static bool pays;

	public static void init(string key) { Debug.Log("store: open"); }

	public static void requestProductData(string[] productIds1, string[] productIds2, Action<List<string>> completion) {
		Debug.Log("store: products " + string.Join(" ", productIds1.Concat(productIds2)));
		completion(new List<string>());
	}

	public static void purchaseConsumableProduct(string productId, Action<bool, string> completion) { purchaseNonconsumableProduct(productId, completion); }

	public static void purchaseNonconsumableProduct(string productId, Action<bool, string> completion) {
		Debug.Log("store: " + productId + (pays ? " paid" : " unpaid"));
		completion(pays, pays ? null : "unpaid");
	}
}
