// Stand-in of the Unibill billing service: it reads the inventory resource and answers every purchase unpaid,
// unless a test's own call to SetPaid switches it to paid.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Unibill
{
	public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

	public class PurchasableItem
	{
		public string Id, name, isoCurrencySymbol, localizedPriceString;
		public decimal priceInLocalCurrency;
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem;
		public string Reason;
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem;
		public string Receipt;
	}

	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<bool> onTransactionsRestored;
		public static event Action<PurchaseFailedEvent> onPurchaseFailed;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static string[] Errors = new string[0];

		static List<PurchasableItem> items = new List<PurchasableItem>();
		static Dictionary<string, int> counts = new Dictionary<string, int>();
		static bool paid;

		public static void SetPaid(bool value) { paid = value; }

		internal static void Reset()
		{
			onBillerReady = null; onTransactionsRestored = null; onPurchaseFailed = null; onPurchaseCompleteEvent = null;
			counts.Clear();
			paid = false;
		}

		// The inventory: {"currency": "USD", "symbol": "$", "items": {"<id>": <price>, ...}}
		public static void Initialise(object runtimeProducts)
		{
			try
			{
				JsonElement root = JsonDocument.Parse(((TextAsset)Resources.Load("unibillInventory.json")).text).RootElement;
				string currency = root.GetProperty("currency").GetString(), symbol = root.GetProperty("symbol").GetString();
				items = root.GetProperty("items").EnumerateObject().Select(p => new PurchasableItem {
					Id = p.Name, name = p.Name, isoCurrencySymbol = currency, priceInLocalCurrency = p.Value.GetDecimal(),
					localizedPriceString = symbol + p.Value.GetRawText() }).ToList();
				Errors = new string[0];
			}
			catch (Exception e)
			{
				Errors = new[] { "inventory: " + e.Message };
				onBillerReady?.Invoke(UnibillState.CRITICAL_ERROR);
				return;
			}
			// Here onBillerReady fires before Initialise returns, so a handler added after the
			// call never hears it; Unibill reports readiness later, once the store answers.
			onBillerReady?.Invoke(UnibillState.SUCCESS);
		}

		public static PurchasableItem GetPurchasableItemById(string id)
		{
			return items.FirstOrDefault(i => i.Id == id);
		}

		public static int GetPurchaseCount(PurchasableItem item) { return GetPurchaseCount(item.Id); }

		public static int GetPurchaseCount(string id)
		{
			return counts.TryGetValue(id, out int n) ? n : 0;
		}

		public static void initiatePurchase(string id, string payload)
		{
			PurchasableItem item = GetPurchasableItemById(id);
			if (item == null) { Debug.Log("Unibill: unknown product " + id); return; }
			if (!paid) { onPurchaseFailed?.Invoke(new PurchaseFailedEvent { PurchasedItem = item, Reason = "unpaid" }); return; }
			counts[id] = GetPurchaseCount(id) + 1;
			string receipt = JsonSerializer.Serialize(new Dictionary<string, string> { { "productId", id }, { "orderId", Guid.NewGuid().ToString() } });
			onPurchaseCompleteEvent?.Invoke(new PurchaseEvent { PurchasedItem = item, Receipt = receipt });
		}

		public static void restoreTransactions()
		{
			// Restore reports success at once and sends no purchase events, whereas Unibill raises
			// a purchase event for each restored product.
			onTransactionsRestored?.Invoke(true);
		}
	}
}
