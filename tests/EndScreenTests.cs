using System.IO;
using Xunit;

public class EndScreenTests
{
	// The end screen tallies the score's parts and the coins earned and lists the achievement won; it opens;
	// Play Again restarts the drill for its coins; Quit goes back to the map, whose player stats show the high
	// score; all is saved.
	[Fact]
	public void TallyAchievementPlayAgainAndQuit()
	{
		using (HostRun host = WallDrillTests.LevelTwoPlayer())
		{
			// Waiting 65 seconds runs out the 60-second clock after one flick.
			string run = host.Run(GameTypeMenuTests.Join(WallDrillTests.ToCountdownWall, "flick 320 100 478 500 0.3", "wait 65", "screen",
				"press HighscorePopupClose", "wait 1", "press Achievement(Clone)", "wait 1", "screen", "press closeButton", "wait 1", "press PlayAgainButton", "wait 2", "screen",
				"press StartButton", "wait 70", "prefs", "press EndQuitButton", "wait 3", "screen", "press PlayerStatsOpen", "wait 1", "screen"));
			Assert.Contains("[screen] _curlText: 5", run);
			Assert.Contains("[screen] _coinsValue: 1", run);
			Assert.Contains("[screen] topBarTitle: Rookie", run);
			// The search starts only after Play Again, so the name comes from the restarted drill.
			Assert.Contains("Drill name : countdown_wall", run.Substring(run.IndexOf("> press PlayAgainButton")));
			Assert.Contains("[prefs] int achievement_TROPHY_Rookie=1", run);
			Assert.Contains("[prefs] int games_played=2", run);
			// 500, 1 earned by the first drill, 20 for playing again and none for a second drill without a hit
			Assert.Contains("[prefs] int coins_stock=481", run);
			Assert.Contains("[screen] labelTitle: Shooting Drills", run.Substring(run.IndexOf("> press EndQuitButton")));
			// the player's stats: rank, drills played, high score, hits, shots and accuracy
			Assert.Contains("[screen] bodyText: Kit Washer\n2\n105\n1\n1\n100%", run);
		}
	}

	// A first drill's score is the high score, which the end screen does not repeat; a lower score played
	// again shows the high score beside it.
	[Fact]
	public void HighScoreShownBesideALowerScore()
	{
		using (HostRun host = WallDrillTests.LevelTwoPlayer())
		{
			string run = host.Run(GameTypeMenuTests.Join(WallDrillTests.ToCountdownWall, "flick 320 100 478 500 0.3", "wait 3",
				"flick 320 100 162 500 0.3", "wait 3", "flick 320 100 320 480 0.3", "wait 60", "screen", "press HighscorePopupClose", "wait 1",
				"press PlayAgainButton", "wait 2", "press StartButton", "wait 6", "flick 320 100 478 500 0.3", "wait 65", "screen"));
			// Part 0 is everything before the first dump, so screens[1] is the first drill's end
			// screen and screens[2] the second's.
			string[] screens = run.Split("> screen");
			Assert.Contains("[screen] _scoreText: 655", screens[1]);
			Assert.DoesNotContain("highScoreText", screens[1]);
			// The second drill's single flick scores below the first drill's three, so the high
			// score of 655 is shown beside it.
			Assert.Contains("[screen] _scoreText: 211", screens[2]);
			Assert.Contains("[screen] highScoreText: Highscore\n655", screens[2]);
		}
	}

	// Too few coins to play again: the coin store comes, and it takes no payment.
	[Fact]
	public void TooFewCoinsOpensTheStore()
	{
		using (HostRun host = WallDrillTests.LevelTwoPlayer())
		{
			// Five coins is below the 20 that playing again costs.
			File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "int coins_stock=5" });
			string run = host.Run(GameTypeMenuTests.Join(WallDrillTests.ToCountdownWall, "wait 65", "press PlayAgainButton", "wait 1", "screen",
				"press BuyCoinsButton", "wait 1", "prefs"));
			Assert.Contains("[screen] _title: OUT OF COINS", run);
			Assert.Contains("[Store] coins_1000: payment declined", run);
			// The declined payment leaves the five coins as they were.
			Assert.Contains("[prefs] int coins_stock=5", run);
		}
	}
}
