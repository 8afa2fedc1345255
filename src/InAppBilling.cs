/*
 * Connects the game to the Google Play billing logic in the Android activity by calling its Java
 * methods through AndroidJavaClass and AndroidJavaObject. Start keeps this object alive across
 * scenes, stores the key and debug flag in statics, and fixes the object name before starting
 * billing. The On… handlers drive the flow. When billing is supported, the inventory is queried.
 * Each of the three coin packs still owned is then consumed. A successful purchase credits coins,
 * saves options, updates the shop and queries again. A successful consumption turns the shop's
 * processing indicator off.
 */
using UnityEngine;

public class InAppBilling : MonoBehaviour
{
    [SerializeField]
    private string key;
    [SerializeField]
    private bool debug;
    [SerializeField]
    private string coinsPackId;
    [SerializeField]
    private string coinsPackId300;
    [SerializeField]
    private string coinsPackId500;

    private static bool deepDebug;
    private static string base64key;

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        // These must be static because the static StartBillingActivity reads them, and they must
        // be set before it is called.
        deepDebug = debug; 
        base64key = key;
        gameObject.name = "GoogleIABManager";
        StartBillingActivity();
    }

    void OnDestroy()
    {

    }

	public static void StartBillingActivity()
    {
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// Passes the key and the debug flag to the activity's Start method.
		activity.Call("Start", new object[]{base64key, deepDebug});
    }

	public static void QueryInventoryAsync()
    {
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        // Runs on the Android UI thread and returns at once; results arrive later through the On…
        // handlers.
        mActivity.Call ("runOnUiThread", new AndroidJavaRunnable(() => 
		                                                         {
			mActivity.Call ("QueryInventoryAsync");
			
		}));
    }

	public static string GetProductPrice(string sku)
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// A direct, synchronous Java call that returns the price string for the given sku.
		return activity.Call<string>("GetSkuPrice", sku);
	}

	public static void ConsumeItem(string sku)
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        mActivity.Call ("runOnUiThread", new AndroidJavaRunnable(() => 
		                                                         {
			mActivity.Call ("ConsumeItem", sku);
			
		}));
	}
	
	public static void BuyItem(string sku)
	{
        AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
        mActivity.Call ("runOnUiThread", new AndroidJavaRunnable(() => 
		                                                         {
			mActivity.Call ("BuyItem", sku);
			
		}));
	}
	
	/// <summary>
	/// Synchronous query of whether the activity reports the sku as owned.
	/// </summary>
	public static bool GetPurchase(string sku)
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		return activity.Call<bool>("GetPurchase", sku);
	}

	// Producing events

    void OnBillingNotSupported ()
    {
        Debug.Log("Billing not supported");
    }

    void OnBillingSupported ()
    {
        Debug.Log("Billing supported");
        QueryInventoryAsync();
    }

    void OnPurchaseFail (string message)
    {
        Debug.Log("Purchase failed");
        Debug.Log(message);
    }

    void OnPurchaseSuccess (string sku)
    {
        Debug.Log("Purchase succeed");
        // Only the three configured pack ids grant coins; any other sku just triggers a fresh
        // inventory query.
        if (sku.IsIn(coinsPackId, coinsPackId300, coinsPackId500))
        {
            // The base pack maps to 1, the 300 pack to 3 and any other match to 5. That adds
            // 100,000, 300,000 or 500,000 credits.
            int hundredThousands = (sku == coinsPackId ? 1 : (sku == coinsPackId300 ? 3 : 5));
            OptionsContainer.credits += hundredThousands * 100000;
            OptionsContainer.SaveOptions();
            ShopManager shopManager = (ShopManager)FindObjectOfType(typeof(ShopManager));

            // The label is built as the count followed by "00k", for example "300k".
            Statistics.SendEvent("In-app purchases", hundredThousands + "00k", "Purchase success");

            if (shopManager != null)
            {
                shopManager.GetInfoFromPlayerPrefs();
                shopManager.UpdateSpeedLiveMoneyTexts();
                // Processing stays on until OnConsumptionSuccess turns it off.
                shopManager.consumptionObj.ProcessingOn();
            }
        }
        // Querying again lets OnQueryInventorySuccess find the pack just bought and consume it.
        QueryInventoryAsync();
    }

    void OnConsumptionSuccess (string sku)
    {
        Debug.Log ("Consumption succeed");
        if (sku.IsIn(coinsPackId, coinsPackId300, coinsPackId500))
        {
            int hundredThousands = (sku == coinsPackId ? 1 : (sku == coinsPackId300 ? 3 : 5));
            Statistics.SendEvent("In-app purchases", hundredThousands + "00k", "Consumption success");
            ShopManager shopManager = (ShopManager)FindObjectOfType(typeof(ShopManager));
            if (shopManager != null)
            {
                shopManager.consumptionObj.ProcessingOff();
            }
        }
    }

    void OnConsumptionFail (string message)
    {
        Debug.Log(message);
    }

    void OnQueryInventoryFail (string message)
    {
        Debug.Log(message);
    }

    void OnQueryInventorySuccess ()
    {
        Debug.Log ("Got inventory");
        // Each pack is checked separately, so several can be consumed in one pass. Coins are
        // granted only in OnPurchaseSuccess, never here.
        if (GetPurchase(coinsPackId)) 
        {
            Debug.Log ("Have coins pack that needs consumption");
            ConsumeItem(coinsPackId);
        }

        if (GetPurchase(coinsPackId300)) 
        {
            Debug.Log ("Have coins pack that needs consumption");
            ConsumeItem(coinsPackId300);
        }

        if (GetPurchase(coinsPackId500)) 
        {
            Debug.Log ("Have coins pack that needs consumption");
            ConsumeItem(coinsPackId500);
        }
    }
    
}
