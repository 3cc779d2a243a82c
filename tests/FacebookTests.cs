using System.IO;
using Xunit;

public class FacebookTests
{
	/// <summary>
	/// friendScore is Sam's score; beating it in one drill brings the offer to share.
	/// </summary>
	static HostRun WithFriend(int friendScore)
	{
		HostRun host = new HostRun();
		File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "int FirstTimeBoot=0" });
		// Jo's score comes twice, as the service can answer: the later entry updates the one listed
		File.WriteAllText(Path.Combine(host.SaveFolder, "facebook.json"), "{ \"scores\": [ { \"user\": { \"id\": \"2000003\", \"name\": \"Jo Friend\" }, \"score\": 3000 }, "
			+ "{ \"user\": { \"id\": \"2000002\", \"name\": \"Sam Friend\" }, \"score\": " + friendScore + " }, { \"user\": { \"id\": \"2000003\", \"name\": \"Jo Friend\" }, \"score\": 50 } ] }");
		return host;
	}

	/// <summary>
	/// Both tests share this: from the map to the countdown wall, one flick, then the clock runs
	/// out.
	/// </summary>
	internal static readonly string[] Drill = GameTypeMenuTests.Join(WallDrillTests.MapToCountdownWall, "flick 320 100 478 500 0.3", "wait 65");

	// The Club House logs in, posts the player's score and ranks the friends; the drill's trophy is posted;
	// beating a friend offers a share that the service keeps, on that drill only; back at the Club House the
	// list is ranked anew.
	[Fact]
	public void LeaderboardBeatAFriendAndShare()
	{
		using (HostRun host = WithFriend(100))
		{
			string run = host.Run(GameTypeMenuTests.Join(new[] { "wait 4", "tap 320 480", "wait 2", "press ClubHouse", "wait 1", "press ClubHouse",
				"wait 4", "screen", "press HomeButton", "wait 3" }, GameTypeMenuTests.Join(Drill, "screen", "press BeatenFriendPopupShare", "wait 1",
				"press InfoButton", "press BeatenFriendPopupClose", "wait 1", "press PlayAgainButton", "wait 2", "press StartButton", "wait 6",
				"flick 320 100 478 500 0.3", "wait 65", "screen", "press EndQuitButton", "wait 3", "press ClubHouse", "wait 4", "screen")));
			Assert.Contains("[Facebook] logged in as Local Player", run);
			// Names show only their first word, and the local player has 0 before any drill.
			Assert.Contains("[screen] m_PlayerName: Jo\n[screen] m_PlayerScore: 50\n[screen] m_PlayerName: Sam\n[screen] m_PlayerScore: 100\n[screen] m_PlayerName: Local\n[screen] m_PlayerScore: 0", run);
			Assert.Contains("me/iamplayr:earn", run);
			Assert.Contains("[screen] _message: You just beat Sam", run);
			string again = run.Substring(run.IndexOf("> press PlayAgainButton"));
			// Only the span from Play Again to Quit is searched, so the second drill must not
			// offer the share again.
			Assert.DoesNotContain("You just beat Sam", again.Substring(0, again.IndexOf("> press EndQuitButton")));
			Assert.Contains("[Facebook] posts: {\"message\":\"Local Player has just outscored one of their friends", run);
			// After the drills, the player's 105 stands in the list between Jo and Sam.
			Assert.Contains("[screen] m_PlayerName: Jo\n[screen] m_PlayerScore: 50\n[screen] m_PlayerName: Local\n[screen] m_PlayerScore: 105\n[screen] m_PlayerName: Sam\n[screen] m_PlayerScore: 100", run);
		}
	}

	// A first high score offers to connect to Facebook for 500 coins, given once.
	[Fact]
	public void ConnectForCoinsAfterANewHighScore()
	{
		using (HostRun host = WithFriend(100))
		{
			string run = host.Run(GameTypeMenuTests.Join(new[] { "wait 4", "tap 320 480", "wait 2" }, GameTypeMenuTests.Join(Drill,
				"screen", "press HighscorePopupShare", "wait 1", "screen", "press InfoButton", "wait 1", "press PlayAgainButton", "wait 2",
				"press StartButton", "wait 6", "flick 320 100 478 500 0.3", "wait 65", "screen", "prefs")));
			Assert.Contains("[screen] HighscorePopupShare: CONNECT", run);
			Assert.Contains("[screen] _message: You have connected to Facebook, you won 500 coins!", run);
			string second = run.Substring(run.IndexOf("> press PlayAgainButton"));
			// Everything from Play Again on is searched, so the connect offer must come with the
			// first high score only.
			Assert.DoesNotContain("HighscorePopupShare", second);
			// 500, 1 earned, 500 for connecting, 20 to play again, 1 earned again
			Assert.Contains("[prefs] int coins_stock=982", run);
		}
	}
}
