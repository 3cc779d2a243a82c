using System.IO;
using UnityEngine;
using Xunit;

public class ShootingDrillTests
{
	// From the map at the level that opens the Tactics Board's shooting: a shot through the target scores by
	// its accuracy and raises the multiplier; a goal off the target scores the goal's points; the end saves.
	[Fact]
	public void CountdownShootingDrillFromTheMap()
	{
		using (HostRun host = new HostRun())
		{
			File.AppendAllLines(Path.Combine(host.SaveFolder, "PlayerPrefs.txt"), new[] { "int currentPlayerLevel=8", "string player_name=", "int FirstTimeBoot=0" });
			string run = host.Run("wait 4", "tap 320 480", "wait 2", "press TacticsBoard", "wait 3", "press Countdown", "wait 1", "press PlayButton",
				"wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6",
				"flick 320 100 320 250 0.1", "wait 1", "screen", "wait 3", "flick 320 100 320 140 0.1", "wait 1", "screen", "wait 60", "prefs");
			Assert.Contains("[screen] Text3D(Clone): Accuracy 96%", run);
			Assert.Contains("[screen] scoreText: 960", run);
			Assert.Contains("[screen] notificationText: x2 Multiplier!!", run);
			Assert.Contains("[screen] scoreText: 1,160", run);
			Assert.Contains("[prefs] int countdown_shootHighScore=1160", run);
		}
	}

	// Accuracy of 0.895 and up raises the multiplier, above 0.995 it fires the blast phase too; a defensive
	// wall that the ball hits counts towards the obstacle trophies.
	[Fact]
	public void AccuracyMultiplierBlastAndObstacles()
	{
		using (InProcessGame game = new InProcessGame())
		{
			MinigameChallenge drill = game.StartDrill(GameData.GAME_LOCATION.TacticsBoard, GameData.GAME_TYPE.Countdown);
			int multiplier = drill.CurrentMultiplier;
			ShootingTarget edge = Target(new Vector3(52f, 3f, 8f));
			Shoot(edge.transform.position + new Vector3(0f, 0.2f, 0f));
			Assert.InRange(edge.Accuracy, 0.3f, 0.7f);
			Assert.Equal(multiplier, drill.CurrentMultiplier);

			ShootingTarget centre = Target(new Vector3(52f, 3f, -8f));
			Shoot(centre.transform.position);
			Assert.True(centre.Accuracy > 0.995f);
			Assert.Equal(multiplier + 1, drill.CurrentMultiplier);
			Assert.True(drill.IsBlastPhaseOn);

			ObstacleManager.Instance.BringInWall(ObstacleTarget.ID.WALL_3, new Vector3(52f, 0f, 0f), new Vector3(32f, 0f, 0f), Vector3.zero);
			Shoot(new Vector3(42f, 0.9f, 0f));
			Assert.True(PlayerManager.GetTrophy(Achievement.TROPHY.Lucky_Strike).Unlocked);
		}
	}

	static ShootingTarget Target(Vector3 position)
	{
		ShootingTarget target = GameData.MinigameObject.ShootingData.InstantiateTarget(ShootingTarget.ID.ARCHERY).GetComponent<ShootingTarget>();
		target.Setup(new ShootTargetSettings());
		target.SetPosition(position);
		return target;
	}

	// The ball flies straight down the pitch through a point.
	static void Shoot(Vector3 through)
	{
		Rigidbody ball = GameData.Ball.rigidbody;
		ball.transform.position = through - new Vector3(3f, 0f, 0f);
		ball.velocity = new Vector3(30f, 0f, 0f);
		ball.useGravity = false;
		InProcessGame.Frames(10);
		ball.useGravity = true;
	}
}
