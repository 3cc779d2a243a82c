/*
 * Keeps a coin label in step with the player's coin stock. It counts up from the last shown value
 * whenever the stock-changed event fires.
 */
using UnityEngine;

public class CoinsView : MonoBehaviour
{
	#region Members
	[SerializeField]
	SpriteText _coinsText;

	private int _currentValue;
	#endregion

	#region Methods
	// Use this for initialization
	void Start() 
	{
		GameData.PlayerStats.CoinsStockChanged +=
			new PlayerManager.HandleCoinsStock(CoinsChanged);
		// This is called once by hand so the label fills at start; because _currentValue begins at
		// 0, it counts up from zero.
		CoinsChanged();
	}

	// Raises the disable event.
	void OnDisable()
	{
		GameData.PlayerStats.CoinsStockChanged -= 
			new PlayerManager.HandleCoinsStock(CoinsChanged);
	}
	
	// Handles the stock coins action.
	void CoinsChanged() 
	{
		// For example, if the label shows 120 and the stock becomes 150, the text animates from
		// 120 to 150 and 150 is then stored for the next change.
		MinigameGUI.CountUpText(_coinsText, _currentValue,GameData.PlayerStats.CoinsStock, null, 5f);
		_currentValue = GameData.PlayerStats.CoinsStock;
	}

  #endregion 
}
