using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game-type menu's modes: keeps their appointment timers and tells the map which location has a
/// game available.
/// </summary>
public class GameTypePanel : MonoBehaviour
{
	#region Members
	[SerializeField]
	private List<GameTypeMenuView> gameTypeViews = new List<GameTypeMenuView>();

	private GameTypeMenuView selectedView;
	#endregion

	#region Unity methods
	void Awake()
	{
		// a location's menu holds only the modes it has a game for
		gameTypeViews.RemoveAll(view => !view.HasGame);
	}

	void OnEnable()
	{
		GameTypeMenuView.GameTypeButtonTapped += HandleGameTypeButtonTapped;
	}

	void OnDisable()
	{
		GameTypeMenuView.GameTypeButtonTapped -= HandleGameTypeButtonTapped;
	}
	#endregion

	#region Functions
	void HandleGameTypeButtonTapped(GameTypeMenuView gameTypeMenuView)
	{
		selectedView = gameTypeMenuView;
	}

	public void SaveAppointments()
	{
		foreach (GameTypeMenuView view in gameTypeViews)
		{
			view.Appointment.Save();
		}

		if (selectedView != null)
			GameData.Instance.IsCurrentApptDue = selectedView.Appointment.IsAppointmentDue;
	}

	public void ProcessGameLocationsWithApptsDue()
	{
		bool anyDue = false;
		foreach (GameTypeMenuView view in gameTypeViews)
		{
			if (view.GameInfo.IsUnlocked && view.Appointment.IsAppointmentDue)
				anyDue = true;
		}

		List<GameData.GAME_LOCATION> locations = GameData.Instance.LocationsWithApptDue;
		locations.Remove(GameData.SelectedGameLocation);
		if (anyDue)
			locations.Add(GameData.SelectedGameLocation);
	}
	#endregion
}
