// Stand-in for the Android side of the player: com.unity3d.player.UnityPlayer and its activity, whose billing calls stand in for the store (it answers unpaid).
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace com.unity3d.player
{
	public static class UnityPlayer
	{
		public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		public static void UnitySendMessage(string gameObjectName, string methodName, string message) { Send(gameObjectName, methodName, message, 0f); }

		// As on Android, the message arrives on a later frame (after delay seconds of real time); no such GameObject: dropped.
		internal static void Send(string gameObjectName, string methodName, string message, float delay)
		{
			GameObject go = GameObject.Find(gameObjectName);
			if (go == null) { Debug.Log("UnitySendMessage: no GameObject " + gameObjectName); return; }
			go.GetComponent<MonoBehaviour>().StartCoroutine(Deliver(go, methodName, message, Time.realtimeSinceStartup + delay));
		}

		static IEnumerator Deliver(GameObject go, string methodName, string message, float at)
		{
			do yield return null; while (Time.realtimeSinceStartup < at);
			go.SendMessage(methodName, message);
		}
	}

	public class UnityPlayerActivity
	{
		static readonly Dictionary<string, string> prices = new Dictionary<string, string>();
		static readonly HashSet<string> paid = new HashSet<string>(), owned = new HashSet<string>();

		static UnityPlayerActivity() { StandIn.OnReset += () => { lock (prices) prices.Clear(); paid.Clear(); owned.Clear(); }; }

		// Host: the price the store lists for sku (GetSkuPrice answers "" for a SKU not listed).
		public static void ListPrice(string sku, string price) { lock (prices) prices[sku] = price; }
		// Tests only: the player has paid for sku, so buying it succeeds; the purchase stays in the inventory until consumed.
		public static void MarkPaid(string sku) { paid.Add(sku); }

		static void Send(string methodName, string message, float delay = 0f) { UnityPlayer.Send("GoogleIABManager", methodName, message, delay); }

		public void Start(string base64Key, bool debug) { Send("OnBillingSupported", ""); }
		public void QueryInventoryAsync() { Send("OnQueryInventorySuccess", ""); }
		public string GetSkuPrice(string sku) { string p; lock (prices) return prices.TryGetValue(sku, out p) ? p : ""; }
		public bool GetPurchase(string sku) { return owned.Contains(sku); }
		public void runOnUiThread(AndroidJavaRunnable runnable) { runnable(); }

		public void BuyItem(string sku)
		{
			if (!paid.Contains(sku)) { Send("OnPurchaseFail", "Payment declined: " + sku); return; }
			owned.Add(sku);
			Send("OnPurchaseSuccess", sku);
		}

		// The store takes a second to confirm a consumption.
		public void ConsumeItem(string sku)
		{
			if (owned.Remove(sku)) Send("OnConsumptionSuccess", sku, 1f);
			else Send("OnConsumptionFail", "Item not owned: " + sku);
		}
	}
}
