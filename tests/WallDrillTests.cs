using System.IO;
using System.Linq;
using UnityEngine;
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
		// The lines are appended, so prefs already in the save file stay.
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
			// Only the output between pause and resume is searched, so the timer must still read
			// 50 after two paused seconds.
			string paused = run.Substring(run.IndexOf("> press PauseButton"));
			Assert.Contains("[screen] timerText: 50", paused.Substring(0, paused.IndexOf("> press ResumeButton")));
			Assert.Contains("[prefs] int countdown_wallHighScore=655", run);
			Assert.Contains("[prefs] int games_played=1", run);
		}
	}

	// Knockout: a hit passes round 1; two misses end level 1 and empty the blast charge; level 2 is
	// announced and its first shot is taken; Quit from the pause menu goes back to the map.
	[Fact]
	public void KnockoutLevelChangeFreesTheInputAMissEmptiesTheBlastCharge()
	{
		using (HostRun host = LevelTwoPlayer())
		{
			// Same path as ToCountdownWall, with Knockout pressed instead of Countdown.
			string run = host.Run(GameTypeMenuTests.Join(new[] { "wait 4", "tap 320 480", "wait 2", "press ShootingDrills", "wait 3", "press Knockout", "wait 1",
				"press PlayButton", "wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6" }, "flick 320 100 320 480 0.3", "wait 2", "screen",
				"flick 320 100 30 500 0.3", "wait 2", "flick 320 100 30 500 0.3", "wait 2", "screen", "wait 2", "flick 320 100 320 480 0.3", "wait 2", "screen",
				"press PauseButton", "wait 1", "press QuitButton", "wait 3", "screen"));
			// Splitting on each "> screen" leaves the output before the first dump at index 0, so
			// screens[n] holds the nth screen dump.
			string[] screens = run.Split("> screen");
			Assert.Contains("[screen] BlastBar: 0.333", screens[1]);
			Assert.Contains("[screen] instructionsContent: Hit 2 targets in 3 shots", screens[2]);
			Assert.Contains("[screen] BlastBar: 0.000", screens[2]);
			Assert.Contains("[screen] shotsText: 02/03", screens[3]);
			Assert.Contains("[screen] scoreText: 300", screens[3]);
			Assert.Contains("[screen] scene MAP", screens[4]);
		}
	}

	// The drill that takes the player past level 1's points brings the level-up popup after the high score's:
	// the level, the rank, the coins and the drill it unlocks.
	[Fact]
	public void LevelUpPopup()
	{
		using (HostRun host = new HostRun())
		{
			// 49900 aggregate points sit just below level 1's points, so the single flick's score
			// carries the player past them.
			host.Save("int currentPlayerLevel=1", "int aggregateScore=49900", "string player_name=", "int FirstTimeBoot=0");
			// The 70-second wait outlasts the countdown, and the high score popup must be closed
			// before the level-up popup shows.
			string run = host.Run(GameTypeMenuTests.Join(ToCountdownWall, "flick 320 100 478 500 0.3", "wait 70", "press HighscorePopupClose", "wait 2", "screen"));
			Assert.Contains("[screen] levelText: Level 2 Unlocked!", run);
			Assert.Contains("[screen] rankText: Rank: Kit Washer", run);
			Assert.Contains("[screen] coinRewardValueText: 70", run);
			Assert.Contains("[screen] newGameMessage: You've unlocked Knockout in SHOOTING DRILLS", run);
		}
	}

	// Bonus power-ups bought with coins before the drill put their targets on the wall by their chance:
	// level 1 of Lifeline has no heart or shield targets of its own.
	[Fact]
	public void BoughtBonusPutsItsTargetOnTheWall()
	{
		using (HostRun host = new HostRun())
		{
			// Each bonus has one bought, at the upgrade level saved here.
			host.Save("int currentPlayerLevel=8", "string player_name=", "int FirstTimeBoot=0", "int HEART_BONUS=1", "int HEART_BONUSupgradeIndex=4", "int SHIELD_BONUS=1", "int SHIELD_BONUSupgradeIndex=3");
			// The drill is driven in this process rather than through Run, so the wall's targets
			// can be found in the live scene afterwards.
			host.Boot().Do("wait 4", "tap 320 480", "wait 2", "press ShootingDrills", "wait 3", "press Lifeline", "wait 1", "press PlayButton", "wait 10",
				"press InfoButton", "wait 1", "press PowerUp2Button", "press PowerUp3Button", "press StartButton", "wait 6");
			Assert.Contains(UnityEngine.Object.FindObjectsOfType<MinigameTarget>(), t => t.ScoreType == SCORE_TYPE.LIVES || t.ScoreType == SCORE_TYPE.SHIELD);
			// bought with coins: 20 each
			Assert.Equal(460, GameData.PlayerStats.CoinsStock);
		}
	}
}
