using UnityEngine;

/// <summary>
/// Plays the drill again from the end screen: the end screen goes away and the minigame starts anew.
/// </summary>
public class PlayAgainHandler : MonoBehaviour
{
	#region Members
	public delegate void HandlePlayAgainFired();
	public static event HandlePlayAgainFired PlayAgainFired;

	public static PlayAgainHandler Instance;
	#endregion

	#region Unity methods
	void Awake()
	{
		Instance = this;
	}
	#endregion

	#region Functions
	public void MinigamePlayAgain()
	{
		if (PlayAgainFired != null)
			PlayAgainFired();

		EndScreenManager.Instance.ShowEndScreen(false);
		GameData.PlayerStats.ResetPostGameData();
		GameData.MinigameObject.TryAgain();
	}
	#endregion
}
