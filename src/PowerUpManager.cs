using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The power-up panel before each drill: one cell for each power-up that the drill offers, bought or
/// given back with coins. Starting the drill awards the power-ups bought and closes the panel.
/// </summary>
public class PowerUpManager : MonoBehaviour
{
	#region Members
	public delegate void HandleWillPlayGame();
	public static event HandleWillPlayGame WillPlayGame;

	public static PowerUpManager Instance;

	[SerializeField]
	private UIPanel _panel;
	[SerializeField]
	private List<PowerUpCell> _cells = new List<PowerUpCell>();
	[SerializeField]
	private InfoView _infoView;
	#endregion

	#region Properties
	public UIPanel Panel
	{
		get { return _panel; }
	}

	public bool IsEnabled
	{
		get { return GlobalSettings.GetCurrentGame().GetAvailablePowerUps().Count > 0; }
	}
	#endregion

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	#region Functions
	public void Refresh()
	{
		List<POWER_UP> available = GlobalSettings.GetCurrentGame().GetAvailablePowerUps();
		for (int i = 0; i < _cells.Count; i++)
		{
			_cells[i].gameObject.SetActive(i < available.Count);
			if (i < available.Count)
				_cells[i].SetupForType(available[i]);
		}
	}

	public void ShowPanel(bool bShow)
	{
		if (bShow)
			_panel.BringIn();
		else
			_panel.Dismiss();
	}

	public void UseCoins(int coins)
	{
		GameData.PlayerStats.UseCoins(coins);
	}

	public void AddCoinsView()
	{
		BuyController.Instance.ShowAndComeBackToPanel(_panel, "NOT ENOUGH COINS");
	}

	public void ShowPowerupInfo(string powerUpName, string description)
	{
		_infoView.SetAndShow(powerUpName.ToUpper(), description, _panel);
	}

	// The panel's play button: the power-ups bought are awarded and the drill starts.
	public void PlayGame()
	{
		if (WillPlayGame != null)
			WillPlayGame();

		ShowPanel(false);
		GameData.GUIManager.ClosePowerUpScreen();
	}
	#endregion
}
