// Stands in for the store plug-in, the Google Play billing service (InAppPurchase: its purchase types,
// the price query and the purchase): it answers unpaid. It knows no product's price and cancels every
// purchase; only a test's own call (SetPaidAnswerForTest) sets prices and a paid answer.
using System;
using System.Collections.Generic;

/// <summary>
/// ストアの購入情報
/// </summary>
public class InAppPurchase
{
	/// <summary>The billing service's answer to a purchase the user cancelled.</summary>
	public const int RESULT_USER_CANCELED = 1;

	/// <summary>
	/// 1件の取引
	/// </summary>
	public struct TransactionInfo
	{
		public string productID;
		public string transactionID;
		public string receipt;	// the signed purchase data the server checks
	}

	private static Dictionary<string, string> s_test_prices = null;

	/// <summary>Only a test calls this: the store then has these prices, and a purchase of a priced product is paid.</summary>
	public static void SetPaidAnswerForTest(Dictionary<string, string> prices)
	{
		s_test_prices = prices;
	}

	/// <summary>The store's prices of the products, by product id (none known: empty).</summary>
	public static void QueryPrices(string[] product_ids, Action<Dictionary<string, string>> finished)
	{
		var prices = new Dictionary<string, string>();
		string price;
		foreach (string id in product_ids)
		{
			if (s_test_prices != null && s_test_prices.TryGetValue(id, out price)) prices[id] = price;
		}
		finished(prices);
	}

	/// <summary>Buys a product; payload goes into the receipt. Cancelled (no transaction) unless a test priced it.</summary>
	public static void Purchase(string product_id, string payload, Action<TransactionInfo?, int> finished)
	{
		if (s_test_prices == null || !s_test_prices.ContainsKey(product_id))
		{
			finished(null, RESULT_USER_CANCELED);
			return;
		}
		var tinfo = new TransactionInfo();
		tinfo.productID = product_id;
		tinfo.transactionID = "GPA." + Guid.NewGuid().ToString("N");
		tinfo.receipt = "{\"orderId\":\"" + tinfo.transactionID + "\",\"productId\":\"" + product_id + "\",\"developerPayload\":\"" + payload + "\"}";
		finished(tinfo, 0);
	}
}
