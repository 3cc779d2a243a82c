/*
 * Coach notification that lists player stats. The header holds one label per line and the body
 * holds one value per line in the same order, so the two columns line up row by row. Counts use
 * thousands separators, so 12345 is shown as 12,345.
 */
using UnityEngine;

public class PlayerStatsView : CharacterNotificationView {
	
	
	
	
	
	
	

	
	// Use this for initialization
	void Start () 
	{
		Init("PLAYER STATS", 
   		     "Rank:\nGames Played:\nGlobal Score:\nTargets Hit:\nTotal Shots:\nAccuracy:",
			GameData.PlayerStats.Rank + "\n" + GameData.PlayerStats.GamesPlayed.ToString() +
			"\n" + GameData.FormatScore(GameData.PlayerStats.GlobalScore) + "\n" + GameData.PlayerStats.HitCounter.ToString("#,##0") + "\n" + 
				GameData.PlayerStats.TotalShots.ToString("#,##0") + "\n" + GameData.PlayerStats.Accuracy.ToString() + "%", 
				CharacterNotificationView.CharacterId.Coach);
		
	}
}
