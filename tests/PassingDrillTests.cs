using System.IO;
using UnityEngine;
using Xunit;

public class PassingDrillTests
{
	// From the map at the level that opens the Passing Drills: a pass into a target scores, one into the
	// grass does not; the drill's end saves its score.
	[Fact]
	public void CountdownPassingDrillFromTheMap()
	{
		using (HostRun host = new HostRun())
		{
			File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "int currentPlayerLevel=3", "string player_name=", "int FirstTimeBoot=0" });
			string run = host.Run("wait 4", "tap 320 480", "wait 2", "press PassingDrills", "wait 3", "press Countdown", "wait 1", "press PlayButton",
				"wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6",
				"flick 320 100 378 333 0.1", "wait 3", "screen", "flick 320 100 320 400 0.1", "wait 3", "screen",
				"flick 320 100 229 571 0.1", "wait 3", "screen", "wait 60", "prefs");
			Assert.Contains("[Flurry] Played countdown_pass game", run);
			Assert.Contains("[screen] scoreText: 1,001", run);
			Assert.Contains("[screen] scoreText: 2,344", run);
			Assert.Contains("[prefs] int countdown_passHighScore=2344", run);
		}
	}

	// A pass scores by where its target lies and how near its centre the ball lands, times the multiplier;
	// the power-ups between player and targets raise the multiplier, add time, or a life in Lifeline.
	[Fact]
	public void ScoringByLandingAndPowerUps()
	{
		using (InProcessGame game = new InProcessGame())
		{
			MinigameChallenge drill = game.StartDrill(GameData.GAME_LOCATION.PassingDrills, GameData.GAME_TYPE.Lifeline);
			BucketMinigameData data = GameData.MinigameObject.BucketData;

			Pass(drill, Object.Instantiate(data.multiplierHoopPrefab).transform, Vector3.zero);
			Assert.Equal(2, drill.CurrentMultiplier);
			int lives = drill.m_lives;
			Pass(drill, Object.Instantiate(data.heartPrefab).transform, Vector3.zero);
			Assert.Equal(lives + 1, drill.m_lives);

			// off the grid that the level's own targets take
			PassingTarget centre = Object.Instantiate(data.targetPrefab);
			centre.SetPosition(new Vector2(0f, 31f));
			int points = Pass(drill, centre.transform, Vector3.zero);
			Assert.Equal(1f, centre.Accuracy, 2);
			Assert.Equal(1375 * 2, points);
			PassingTarget edge = Object.Instantiate(data.targetPrefab);
			edge.SetPosition(new Vector2(-8f, 31f));
			points = Pass(drill, edge.transform, new Vector3(0f, 0f, 1.5f));
			Assert.Equal(0.5f, edge.Accuracy, 1);
			// the second hit in a row adds the streak's bonus
			Assert.Equal(edge.Score * 2 + MinigameChallenge.STREAK_BONUS, points);
			Assert.True(edge.Score < 2041 * 0.6f);
		}
	}

	// Lets the ball fall into a target (or through a power-up) at an offset from its centre; the points it made.
	static int Pass(MinigameChallenge drill, Transform target, Vector3 offset)
	{
		int before = drill.Score;
		SoccerBall ball = GameData.Ball;
		ball.rigidbody.velocity = Vector3.zero;
		ball.transform.position = target.position + offset + Vector3.up * 0.5f;
		InProcessGame.Frames(10);
		return drill.Score - before;
	}
}
