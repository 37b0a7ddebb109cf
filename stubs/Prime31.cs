// Stand-in for the Prime31 Google Play billing plugin, not the real library: a billing service that answers UNPAID.
// Every answer comes on a later frame from a hidden GoogleIABManager component. The inventory holds no purchases and
// every purchase fails as cancelled ("User cancelled", -1005), unless a test calls GoogleIAB.PayFor / Own / SetPrice.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId, orderId, developerPayload;

		public GooglePurchase(Dictionary<string, object> dict)
		{
			object v;
			productId = dict.TryGetValue("productId", out v) ? v as string : null;
			orderId = dict.TryGetValue("orderId", out v) ? v as string : null;
			developerPayload = dict.TryGetValue("developerPayload", out v) ? v as string : null;
		}

		public override string ToString()
		{
			return "<GooglePurchase> productId: " + productId + ", orderId: " + orderId + ", developerPayload: " + developerPayload;
		}
	}

	public class GoogleSkuInfo
	{
		public string productId, price, priceCurrencyCode;
		public long priceAmountMicros;

		public override string ToString() { return "<GoogleSkuInfo> productId: " + productId + ", price: " + price + " " + priceCurrencyCode + " (" + priceAmountMicros + ")"; }
	}

	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IEnumerable list && !(obj is string))
			{
				var parts = new List<string>();
				foreach (var o in list) parts.Add(o == null ? "null" : o.ToString());
				Debug.Log("[" + string.Join(", ", parts) + "]");
			}
			else Debug.Log(obj == null ? "null" : obj.ToString());
		}
	}

	public static class GoogleIAB
	{
		static HashSet<string> paid = new HashSet<string>();
		static Dictionary<string, GooglePurchase> owned = new Dictionary<string, GooglePurchase>();
		static Dictionary<string, GoogleSkuInfo> prices = new Dictionary<string, GoogleSkuInfo>();
		static int orders;

		public static void init(string publicKey)
		{
			// The public key is ignored and billing is always reported as supported, whereas the
			// real plugin raises billingNotSupportedEvent when the device has no billing.
			GoogleIABManager.Later(GoogleIABManager.BillingSupported);
		}

		/// <summary>Answers with every owned purchase and the skus among these that have a price.</summary>
		public static void queryInventory(string[] skus)
		{
			// Never fails, because queryInventoryFailedEvent is not raised in this code, unlike
			// the real plugin.
			GoogleIABManager.Later(() =>
			{
				var found = new List<GoogleSkuInfo>();
				foreach (var id in skus ?? new string[0])
					if (id != null && prices.ContainsKey(id)) found.Add(prices[id]);
				GoogleIABManager.InventorySucceeded(new List<GooglePurchase>(owned.Values), found);
			});
		}

		public static void purchaseProduct(string sku) { purchaseProduct(sku, ""); }

		public static void purchaseProduct(string sku, int developerPayload) { purchaseProduct(sku, developerPayload.ToString()); }

		public static void purchaseProduct(string sku, string developerPayload)
		{
			GoogleIABManager.Later(() =>
			{
				if (sku == null || !paid.Remove(sku)) { GoogleIABManager.PurchaseFailed("User cancelled", -1005); return; }
				var p = NewPurchase(sku, developerPayload);
				owned[sku] = p;
				// The signature is a fixed text, whereas the real plugin passes Google Play's
				// signature of the purchase data.
				GoogleIABManager.AwaitingVerification("{\"productId\":\"" + sku + "\",\"orderId\":\"" + p.orderId + "\"}", "stand-in");
				GoogleIABManager.PurchaseSucceeded(p);
			});
		}

		public static void consumeProduct(string sku)
		{
			GoogleIABManager.Later(() =>
			{
				GooglePurchase p;
				// Consuming needs only the owned entry, which is removed at once; the real call
				// goes through Google Play and can fail for other reasons.
				if (sku != null && owned.TryGetValue(sku, out p)) { owned.Remove(sku); GoogleIABManager.ConsumeSucceeded(p); }
				else GoogleIABManager.ConsumeFailed("Item not owned: " + sku);
			});
		}

		// ---- test-facing ----

		/// <summary>The next purchase of this product succeeds; it is then owned until consumed.</summary>
		public static void PayFor(string productId) { paid.Add(productId); }

		/// <summary>Puts an owned purchase of this product in the inventory.</summary>
		public static void Own(string productId) { owned[productId] = NewPurchase(productId, ""); }

		/// <summary>Gives the product a price, listed by the inventory when the product is queried.</summary>
		public static void SetPrice(string productId, string price, string currency, long micros)
		{
			prices[productId] = new GoogleSkuInfo { productId = productId, price = price, priceCurrencyCode = currency, priceAmountMicros = micros };
		}

		public static bool IsOwned(string productId) { return productId != null && owned.ContainsKey(productId); }

		static GooglePurchase NewPurchase(string sku, string payload)
		{
			orders++;
			return new GooglePurchase(new Dictionary<string, object> {
				{ "productId", sku }, { "orderId", "GPA.0000-" + orders }, { "developerPayload", payload } });
		}
	}

	/// <summary>The billing events; also the hidden component that delivers the answers on a later frame.</summary>
	public class GoogleIABManager : MonoBehaviour
	{
#pragma warning disable 67
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static event Action<GooglePurchase> purchaseSucceededEvent;
		public static event Action<string, int> purchaseFailedEvent;
		public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;
#pragma warning restore 67

		static GoogleIABManager host;
		static List<KeyValuePair<int, Action>> answers = new List<KeyValuePair<int, Action>>();

		internal static void Later(Action answer)
		{
			if (host == null)
			{
				var go = new GameObject("GoogleIABManager");
				DontDestroyOnLoad(go);
				host = go.AddComponent<GoogleIABManager>();
			}
			answers.Add(new KeyValuePair<int, Action>(Time.frameCount, answer));
		}

		void Update()
		{
			int now = Time.frameCount;
			var due = answers.FindAll(a => a.Key < now);
			answers.RemoveAll(a => a.Key < now);
			foreach (var a in due) a.Value();
		}

		internal static void BillingSupported() { billingSupportedEvent?.Invoke(); }
		internal static void InventorySucceeded(List<GooglePurchase> p, List<GoogleSkuInfo> s) { queryInventorySucceededEvent?.Invoke(p, s); }
		internal static void AwaitingVerification(string data, string signature) { purchaseCompleteAwaitingVerificationEvent?.Invoke(data, signature); }
		internal static void PurchaseSucceeded(GooglePurchase p) { purchaseSucceededEvent?.Invoke(p); }
		internal static void PurchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }
		internal static void ConsumeSucceeded(GooglePurchase p) { consumePurchaseSucceededEvent?.Invoke(p); }
		internal static void ConsumeFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
	}
}
