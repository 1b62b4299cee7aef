// Billing stand-in for the Amazon and Android in-app purchase plugins: no store is reachable, so it answers unpaid
// (Android billing unsupported, every purchase failed). Only a test's own call may set TestPurchasesSucceed. Not the plugins' code.
using System;
using System.Collections.Generic;

public class AmazonItem
{
	public string sku { get; internal set; }
	public string title { get; internal set; }
	public string description { get; internal set; }
	public string price { get; internal set; }
	public string smallIconUrl { get; internal set; }
}

public class AmazonReceipt
{
	public string sku { get; internal set; }
}

public static class AmazonIAPManager
{
	public static event Action<List<string>, List<AmazonItem>> itemDataRequestFinishedEvent;
	// Never raised: the item data request always answers.
	public static event Action itemDataRequestFailedEvent;
	public static event Action<string> purchaseFailedEvent;
	// Never raised: no test buys through the Amazon store.
	public static event Action<AmazonReceipt> purchaseSuccessfulEvent;

	internal static void ItemDataRequestFinished(List<string> unavailableSkus, List<AmazonItem> items)
	{
		if (itemDataRequestFinishedEvent != null)
			itemDataRequestFinishedEvent(unavailableSkus, items);
	}

	internal static void PurchaseFailed(string sku)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(sku);
	}
}

public static class AmazonIAP
{
	// Answers at once with one blank item (sku only) for each sku asked.
	public static void initiateItemDataRequest(string[] skus)
	{
		List<AmazonItem> items = new List<AmazonItem>();
		foreach (string sku in skus)
			items.Add(new AmazonItem { sku = sku, title = "", description = "", price = "", smallIconUrl = "" });
		AmazonIAPManager.ItemDataRequestFinished(new List<string>(), items);
	}

	// Fails at once.
	public static void initiatePurchaseRequest(string sku)
	{
		AmazonIAPManager.PurchaseFailed(sku);
	}
}

public static class IABAndroidManager
{
	public static event Action<bool> billingSupportedEvent;
	// Never raised: no user cancels at a store dialog here.
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseSucceededEvent;

	internal static void BillingSupported(bool supported)
	{
		if (billingSupportedEvent != null)
			billingSupportedEvent(supported);
	}

	internal static void PurchaseFailed(string sku)
	{
		if (purchaseFailedEvent != null)
			purchaseFailedEvent(sku);
	}

	internal static void PurchaseSucceeded(string sku)
	{
		if (purchaseSucceededEvent != null)
			purchaseSucceededEvent(sku);
	}
}

public static class IABAndroid
{
	// Test-only: when a test sets it, billing is supported and purchases succeed. The game never sets it.
	public static bool TestPurchasesSucceed;

	// Answers at once whether billing is supported: not without a store.
	public static void init(string publicKey)
	{
		IABAndroidManager.BillingSupported(TestPurchasesSucceed);
	}

	// Fails at once, unless a test set TestPurchasesSucceed.
	public static void purchaseProduct(string sku)
	{
		if (TestPurchasesSucceed)
			IABAndroidManager.PurchaseSucceeded(sku);
		else
			IABAndroidManager.PurchaseFailed(sku);
	}
}
