// Stand-in for the Google Play in-app billing plugin (GoogleIAB, GoogleIABManager).
// A plain stand-in written from the game's calls (MyCoinShopScreenManager). The store answers
// UNPAID: purchaseProduct prints and raises purchaseFailedEvent; queryInventory prints and gets
// no answer. Only test code can switch the store to paid: the internal field `paid`, seen by the
// Tests assembly alone; then purchaseProduct raises purchaseSucceededEvent for that SKU.
// Events below that the stand-in never raises are kept because the game subscribes to them.
#pragma warning disable 0067

using System;
using System.Collections.Generic;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

public class GooglePurchase
{
	private readonly string id;

	public GooglePurchase(string productId)
	{
		id = productId;
	}

	public string productId
	{
		get { return id; }
	}
}

public class GoogleSkuInfo
{
	private readonly string text;

	public string price
	{
		get { return text; }
	}
}

public static class GoogleIAB
{
	// For test code only (InternalsVisibleTo "Tests"); false, the reset state, is unpaid.
	internal static bool paid;

	public static void init(string publicKey)
	{
		UnityEngine.Debug.Log("[GoogleIAB] init " + publicKey);
	}

	public static void queryInventory(string[] skus)
	{
		UnityEngine.Debug.Log("[GoogleIAB] queryInventory " + (skus == null ? "" : string.Join(",", skus)));
	}

	public static void purchaseProduct(string sku)
	{
		if (paid)
		{
			UnityEngine.Debug.Log("[GoogleIAB] purchaseProduct " + sku + " -> paid");
			GoogleIABManager.RaisePurchaseSucceeded(new GooglePurchase(sku));
		}
		else
		{
			UnityEngine.Debug.Log("[GoogleIAB] purchaseProduct " + sku + " -> unpaid");
			GoogleIABManager.RaisePurchaseFailed("unpaid: " + sku);
		}
	}

	public static void consumeProduct(string sku)
	{
		UnityEngine.Debug.Log("[GoogleIAB] consumeProduct " + sku);
	}
}

public static class GoogleIABManager
{
	public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static event Action<GooglePurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaisePurchaseSucceeded(GooglePurchase purchase)
	{
		if (purchaseSucceededEvent != null)
		{
			purchaseSucceededEvent(purchase);
		}
	}

	internal static void RaisePurchaseFailed(string error)
	{
		if (purchaseFailedEvent != null)
		{
			purchaseFailedEvent(error);
		}
	}
}
