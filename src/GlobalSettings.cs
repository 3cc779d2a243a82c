/*
 * Keeps every drill's settings in a list set on this object and reaches it through statics: Awake
 * stores the instance, and GetGame returns the first entry whose Id matches both game type and
 * location.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The registry of every game's drill settings, set in the Inspector of the boot scene.
/// </summary>
public class GlobalSettings : MonoBehaviour
{
	#region Members
	[SerializeField]
	private List<DrillSettings> _drills = new List<DrillSettings>();

	private static GlobalSettings m_instance;
	#endregion

	#region Unity methods
	void Awake()
	{
		m_instance = this;
	}
	#endregion

	#region Functions
	public static DrillSettings GetGame(GameData.GAME_TYPE gameType, GameData.GAME_LOCATION gameLocation)
	{
		if (m_instance != null)
		{
			foreach (DrillSettings drill in m_instance._drills)
			{
				if (drill.Id.GameType == gameType && drill.Id.GameLocation == gameLocation)
					return drill;
			}
		}

		// With no instance yet or no matching entry, a new default DrillSettings is returned
		// instead of null, so callers can read it directly.
		return new DrillSettings();
	}

	public static DrillSettings GetCurrentGame()
	{
		return GetGame(GameData.SelectedGameType, GameData.SelectedGameLocation);
	}

	public static int GetLevelForUnlock(GameData.GAME_TYPE gameType, GameData.GAME_LOCATION gameLocation)
	{
		return GetGame(gameType, gameLocation).UnlockedAtLevel;
	}
	#endregion
}
