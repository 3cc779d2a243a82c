using UnityEngine;

/// <summary>
/// Shows a mode's appointment: the time left, the offer to skip it for coins, or that the game is
/// available. Paying takes the coins and makes the game available now.
/// </summary>
public class NextGameView : View
{
	#region Members
	[SerializeField]
	private SpriteText clockText;
	[SerializeField]
	private UIButton payButton;
	[SerializeField]
	private Appointment appointment;
	#endregion

	#region Unity methods
	void Start()
	{
		payButton.AddInputDelegate(HandlePayButtonInput);
	}
	#endregion

	#region Functions
	public void ClockFormatting(int timeInSecs)
	{
		clockText.Text = "Next game in " + Appointment.FormatClock(timeInSecs);
	}

	public void PayToFastTrackAppointment(int coins)
	{
		clockText.Text = "Play now for " + coins + " coins";
	}

	public void NextGameAvailable()
	{
		clockText.Text = "Game available!";
	}

	void HandlePayButtonInput(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP || appointment.IsAppointmentDue)
			return;

		if (GameData.PlayerStats.UseCoins(appointment.CoinsReqToSkipToAppointment))
		{
			GameData.PlayerStats.SaveData();
			appointment.FastTrackAppointmentForFree();
		}
		else
		{
			GameTypeMenuManager.Instance.DisplayCoinsView();
		}
	}
	#endregion
}
