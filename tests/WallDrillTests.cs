using System.IO;
using Xunit;

public class WallDrillTests
{
	// From the map to a Countdown wall drill's start, past its power-ups and count-in.
	public static readonly string[] MapToCountdownWall = { "press ShootingDrills", "wait 3", "press Countdown", "wait 1",
		"press PlayButton", "wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6" };
	public static readonly string[] ToCountdownWall = GameTypeMenuTests.Join(new[] { "wait 4", "tap 320 480", "wait 2" }, MapToCountdownWall);

	// A save of a player at level 2 who has seen the welcome.
	public static HostRun LevelTwoPlayer()
	{
		HostRun host = new HostRun();
		File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "int currentPlayerLevel=2", "string player_name=", "int FirstTimeBoot=0" });
		return host;
	}

	// Flicks at the wall's targets score with curl, streak and the multiplier; a pause stops the clock; the
	// countdown ends the drill, whose score is saved.
	[Fact]
	public void CountdownWallDrillFromTheMap()
	{
		using (HostRun host = LevelTwoPlayer())
		{
			string run = host.Run(GameTypeMenuTests.Join(ToCountdownWall,
				"flick 320 100 478 500 0.3", "wait 3", "screen", "flick 320 100 162 500 0.3", "wait 1", "screen", "wait 2",
				"flick 320 100 320 480 0.3", "wait 1", "screen", "press PauseButton", "wait 2", "screen", "press ResumeButton", "wait 60", "prefs"));
			// 100 points and a curl of 5; the multiplier target and a streak of 2 (50); 200 points times 2 and a streak of 3 (100)
			Assert.Contains("[screen] scoreText: 105", run);
			Assert.Contains("[screen] notificationText: x2 Multiplier!!", run);
			Assert.Contains("[screen] scoreText: 155", run);
			Assert.Contains("[screen] scoreText: 655", run);
			Assert.Contains("[screen] ResumeButton: RESUME", run);
			string paused = run.Substring(run.IndexOf("> press PauseButton"));
			Assert.Contains("[screen] timerText: 50", paused.Substring(0, paused.IndexOf("> press ResumeButton")));
			Assert.Contains("[prefs] int countdown_wallHighScore=655", run);
			Assert.Contains("[prefs] int games_played=1", run);
		}
	}
}
