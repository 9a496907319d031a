// Stand-in for the OpenIAB billing plug-in (OnePF): a store that lists the mapped SKUs with a price and answers every purchase unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_ONLY_KNOWN
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public int checkInventoryTimeoutMs;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public string[] availableStoreNames;
		public string[] prefferedStoreNames;
		public Dictionary<string, string> storeKeys;
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class SkuDetails
	{
		public string Sku { get; internal set; }
		public string Title { get; internal set; }
		public string PriceValue { get; internal set; }
		public string CurrencyCode { get; internal set; }
	}

	public class Purchase
	{
		public string Sku { get; internal set; }
	}

	public class Inventory
	{
		readonly Dictionary<string, SkuDetails> skus = new Dictionary<string, SkuDetails>();
		readonly Dictionary<string, Purchase> purchases = new Dictionary<string, Purchase>();

		internal void AddSkuDetails(SkuDetails d)
		{
			skus[d.Sku] = d;
		}

		internal void AddPurchase(Purchase p)
		{
			purchases[p.Sku] = p;
		}

		public List<SkuDetails> GetAllAvailableSkus()
		{
			return new List<SkuDetails>(skus.Values);
		}

		public List<Purchase> GetAllPurchases()
		{
			return new List<Purchase>(purchases.Values);
		}
	}

	/// <summary>
	/// The store's answers arrive as events on a later frame, as the native plug-in's messages do,
	/// through the OpenIABEventManager object.
	/// </summary>
	public class OpenIABEventManager : MonoBehaviour
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		static OpenIABEventManager runner;
		static readonly Queue<Action> pending = new Queue<Action>();

		static void Post(Action a)
		{
			if (runner == null)
			{
				// A new game (the old object was destroyed): the old game's answers go with it.
				pending.Clear();
				var go = new GameObject("OpenIABEventManager");
				DontDestroyOnLoad(go);
				runner = go.AddComponent<OpenIABEventManager>();
			}
			pending.Enqueue(a);
		}

		void Update()
		{
			for (int n = pending.Count; n > 0; n--) pending.Dequeue()();
		}

		internal static void BillingSupported()
		{
			Post(() => billingSupportedEvent?.Invoke());
		}

		internal static void QueryInventorySucceeded(Inventory inventory)
		{
			Post(() => queryInventorySucceededEvent?.Invoke(inventory));
		}

		internal static void PurchaseSucceeded(Purchase purchase)
		{
			Post(() => purchaseSucceededEvent?.Invoke(purchase));
		}

		internal static void PurchaseFailed(int error, string message)
		{
			Post(() => purchaseFailedEvent?.Invoke(error, message));
		}

		internal static void ConsumePurchaseSucceeded(Purchase purchase)
		{
			Post(() => consumePurchaseSucceededEvent?.Invoke(purchase));
		}

		internal static void ConsumePurchaseFailed(string message)
		{
			Post(() => consumePurchaseFailedEvent?.Invoke(message));
		}
	}

	public static class OpenIAB
	{
		// Local prices (USD) by the order in which the SKUs were mapped; later SKUs take the last one.
		static readonly string[] priceTable = { "0.99", "1.99", "4.99", "9.99", "19.99", "49.99", "99.99" };

		static readonly List<string> mappedSkus = new List<string>();
		// Paid purchases not yet consumed.
		static readonly List<Purchase> owned = new List<Purchase>();

		/// <summary>
		/// For tests only: when set, the next purchase is paid (and the flag is cleared). Nothing in the
		/// game, the stand-ins or the start sets it.
		/// </summary>
		public static bool TestPaysNextPurchase;

		public static void mapSku(string sku, string storeName, string storeSku)
		{
			if (!mappedSkus.Contains(sku)) mappedSkus.Add(sku);
		}

		public static void init(Options options)
		{
			OpenIABEventManager.BillingSupported();
		}

		/// <summary>Answers with the details of each asked SKU the store knows (the mapped ones) and the paid, unconsumed purchases.</summary>
		public static void queryInventory(string[] skus)
		{
			var inventory = new Inventory();
			foreach (string sku in skus)
			{
				int i = mappedSkus.IndexOf(sku);
				if (i < 0) continue;
				string price = priceTable[Math.Min(i, priceTable.Length - 1)];
				inventory.AddSkuDetails(new SkuDetails
				{
					Sku = sku,
					Title = sku,
					PriceValue = price,
					CurrencyCode = "USD"
				});
			}
			foreach (Purchase p in owned) inventory.AddPurchase(p);
			OpenIABEventManager.QueryInventorySucceeded(inventory);
		}

		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			if (!TestPaysNextPurchase)
			{
				OpenIABEventManager.PurchaseFailed(1, "unpaid");
				return;
			}
			TestPaysNextPurchase = false;
			var purchase = new Purchase { Sku = sku };
			owned.Add(purchase);
			OpenIABEventManager.PurchaseSucceeded(purchase);
		}

		public static void consumeProduct(Purchase purchase)
		{
			if (owned.Remove(purchase)) OpenIABEventManager.ConsumePurchaseSucceeded(purchase);
			else OpenIABEventManager.ConsumePurchaseFailed("not owned");
		}
	}
}
