using UnityEngine;

/// <summary>
/// The game-type menu's offer of coins, bought through the store.
/// </summary>
public class BuyCoinsView : View
{
	#region Members
	[SerializeField]
	private UIButton buyButton;
	#endregion

	#region Unity methods
	void Start()
	{
		buyButton.AddInputDelegate(HandleBuyButtonInput);
	}
	#endregion

	#region Functions
	void HandleBuyButtonInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
			MonoSingleton<InAppPurchasing>.Instance.PurchaseProduct(InAppPurchasing.COINS_PACK);
	}
	#endregion
}
