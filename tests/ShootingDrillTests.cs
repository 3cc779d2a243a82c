using System.Linq;
using UnityEngine;
using Xunit;

public class ShootingDrillTests
{
	static readonly string[] ToTacticsBoard = { "wait 4", "tap 320 480", "wait 2", "press TacticsBoard", "wait 3" };
	static readonly string[] PastPowerUps = { "wait 1", "press PlayButton", "wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6" };

	static HostRun LevelTenPlayer(bool cardsSeen = true)
	{
		HostRun host = new HostRun(cardsSeen);
		host.Save("int currentPlayerLevel=10", "string player_name=", "int FirstTimeBoot=0");
		return host;
	}

	// Countdown at the Tactics Board, its cards shown: the centre target at 96% scores 500 x 0.96 = 480 and
	// raises the multiplier, and the goal counts once; the top-left target at 73.3% keeps the x2:
	// 500 x 2 x 0.733 = 733, with 50 for two in a row; at level 3 a low shot at the goal's middle meets the
	// defensive wall.
	[Fact]
	public void CountdownScoresEachShotOnceAndMeetsTheWall()
	{
		// The cards are unseen, so each of the first two TutorialButton presses closes one.
		using (HostRun host = LevelTenPlayer(false))
		{
			string run = host.Run(GameTypeMenuTests.Join(ToTacticsBoard, GameTypeMenuTests.Join(new[] { "press Countdown" }, GameTypeMenuTests.Join(PastPowerUps,
				"press TutorialButton", "wait 1", "flick 320 100 320 250 0.1", "wait 1", "screen", "wait 3", "press TutorialButton", "wait 1",
				"flick 320 100 193 331 0.1", "wait 1", "screen", "wait 3", "flick 320 100 314 129 0.1", "wait 8", "flick 320 100 298 248 0.1", "wait 4",
				"flick 320 100 409 259 0.1", "wait 4", "flick 320 100 329 128 0.1", "wait 4", "flick 320 100 322 105 0.1", "wait 1",
				"flick 320 100 304 126 0.1", "wait 4", "prefs"))));
			string[] screens = run.Split("> screen");
			Assert.Contains("[screen] scoreNotification: +480", screens[1]);
			Assert.Contains("[screen] scoreText: 480\n", screens[1]);
			Assert.Contains("[screen] notificationText: x2 Multiplier!!", screens[1]);
			Assert.Contains("[screen] scoreNotification: +733", screens[2]);
			// 480 + 733 + 50 for two in a row: 1,263.
			Assert.Contains("[screen] scoreText: 1,263", screens[2]);
			// The low shot at level 3 hits the wall once.
			Assert.Contains("[prefs] int obstacle_hit=1", run);
			Assert.Contains("[prefs] int achievement_TROPHY_Lucky_Strike=1", run);
		}
	}

	// Knockout: a boosted shot hits the centre at 79% and passes round 1 (one target in three shots), so
	// two shots wide leave the drill going on to level 2.
	[Fact]
	public void KnockoutGoesOnToLevelTwo()
	{
		using (HostRun host = LevelTenPlayer())
		{
			string run = host.Run(GameTypeMenuTests.Join(ToTacticsBoard, GameTypeMenuTests.Join(new[] { "press Knockout" }, GameTypeMenuTests.Join(PastPowerUps,
				"flick 320 100 320 340 0.3", "flick 320 100 320 300 0.1", "wait 4", "flick 320 100 420 180 0.1", "wait 4",
				"flick 320 100 420 180 0.1", "wait 3", "screen"))));
			// The centre at 79%: 500 x 0.79 = 395.
			Assert.Contains("[screen] scoreText: 395", run);
			// Level 2's instructions show, so the drill went on after the two wide shots.
			Assert.Contains("[screen] instructionsContent: Score 2 targets in 3 shots", run);
			Assert.DoesNotContain("_mainTitle: KNOCKOUT", run);
		}
	}

	// Accuracy falls off from a target's centre to its edge; 0.895 and up raises the multiplier, above 0.995
	// it fires the blast phase too. A target's collider takes its sprite's width and height at its size.
	[Fact]
	public void AccuracyMultiplierAndBlast()
	{
		using (HostRun host = LevelTenPlayer())
		{
			host.Boot().Do(GameTypeMenuTests.Join(ToTacticsBoard, GameTypeMenuTests.Join(new[] { "press Countdown" }, PastPowerUps)));
			MinigameChallenge drill = GameData.MinigameObject.CurrentMinigame;
			int multiplier = drill.CurrentMultiplier;
			ShootingTarget edge = Target(new Vector3(52f, 3f, 8f));
			Shoot(host, edge.transform.position + new Vector3(0f, 0.2f, 0f));
			// 0.2 m off the centre of a 0.6 m target drawn at 0.7 of its size: 1 - 0.2 / 0.42
			Assert.Equal(0.524f, edge.Accuracy, 3);
			// 0.524 is under 0.895, so the multiplier stays.
			Assert.Equal(multiplier, drill.CurrentMultiplier);

			ShootingTarget centre = Target(new Vector3(52f, 3f, -8f));
			Shoot(host, centre.transform.position);
			Assert.True(centre.Accuracy > 0.995f);
			Assert.Equal(multiplier + 1, drill.CurrentMultiplier);
			Assert.True(drill.IsBlastPhaseOn);

			ShootingTarget wide = GameData.MinigameObject.ShootingData.InstantiateTarget(ShootingTarget.ID.ARCHERY).GetComponent<ShootingTarget>();
			// Set before Setup, which sizes the collider from the sprite.
			wide.GetComponent<PackedSprite>().width = 2f;
			wide.Setup(new ShootTargetSettings());
			// a 2 x 1 sprite at 0.7 of its size, and 0.1 around
			Assert.Equal(1.5f, wide.GetComponent<BoxCollider>().size.x, 3);
			Assert.Equal(0.8f, wide.GetComponent<BoxCollider>().size.y, 3);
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
	static void Shoot(HostRun host, Vector3 through)
	{
		Rigidbody ball = GameData.Ball.rigidbody;
		// Three metres short of the point at 30 m/s, it passes in 0.1 s, well inside the 0.33 s
		// wait.
		ball.transform.position = through - new Vector3(3f, 0f, 0f);
		ball.velocity = new Vector3(30f, 0f, 0f);
		// Gravity off keeps the path straight through the point; it is back on after the wait.
		ball.useGravity = false;
		host.Do("wait 0.33");
		ball.useGravity = true;
	}
}
