using UnityEngine;

/// <summary>
/// The coin store: shown in place of a panel when coins run out, which comes back when it closes.
/// </summary>
public class BuyController : MonoBehaviour
{
	#region Members
	public static BuyController Instance;

	[SerializeField]
	private UIPanel _storePanel;
	[SerializeField]
	private SpriteText _title;

	private UIPanel _comeBackPanel;
	#endregion

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	#region Functions
	public void ShowAndComeBackToPanel(UIPanel panel, string title)
	{
		_comeBackPanel = panel;
		_title.Text = title;

		if (panel != null)
			panel.Dismiss();

		_storePanel.BringIn();
	}

	// The store's buy button.
	public void BuyCoins()
	{
		MonoSingleton<InAppPurchasing>.Instance.PurchaseProduct(InAppPurchasing.COINS_PACK);
	}

	// The store's close button.
	public void Close()
	{
		_storePanel.Dismiss();

		if (_comeBackPanel != null)
			_comeBackPanel.BringIn();
	}
	#endregion
}
