using UnityEngine;

/// <summary>
/// The game's in-app purchases, over the app store's billing: what a bought product grants.
/// </summary>
public class InAppPurchasing : MonoSingleton<InAppPurchasing>
{
	#region Members
	public const string VIP_PASS = "vippass";
	public const string COINS_PACK = "coins_1000";
	private const int COINS_IN_PACK = 1000;
	#endregion

	#region Unity methods
	void Awake()
	{
		MonoSingleton<InAppPurchasing>.Instance = this;
		DontDestroyOnLoad(this);
		BillingStore.PurchaseSucceeded += Grant;
		BillingStore.PurchaseFailed += HandlePurchaseFailed;
		BillingStore.PurchasesRestored += HandlePurchasesRestored;
	}

	void OnDestroy()
	{
		BillingStore.PurchaseSucceeded -= Grant;
		BillingStore.PurchaseFailed -= HandlePurchaseFailed;
		BillingStore.PurchasesRestored -= HandlePurchasesRestored;
	}
	#endregion

	#region Functions
	public void PurchaseProduct(string productId)
	{
		BillingStore.Purchase(productId);
	}

	public void RestorePurchases()
	{
		BillingStore.Restore();
	}

	private void Grant(string productId)
	{
		switch (productId)
		{
			case VIP_PASS:
				PlayerPrefs.SetInt("VIPPass", 1);
				// the pass comes with the coins its offer promises
				goto case COINS_PACK;
			case COINS_PACK:
				GameData.PlayerStats.AddCoins(COINS_IN_PACK);
				GameData.PlayerStats.SaveData();
				break;
		}
	}

	private void HandlePurchaseFailed(string productId, string error)
	{
		Debug.Log("Purchase of " + productId + " failed: " + error);
	}

	// Only what is kept for good is restored; coins are not.
	private void HandlePurchasesRestored(string[] productIds)
	{
		foreach (string productId in productIds)
		{
			if (productId == VIP_PASS)
			{
				PlayerPrefs.SetInt("VIPPass", 1);
				PlayerPrefs.Save();
			}
		}
	}
	#endregion
}
