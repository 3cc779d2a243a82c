using System.Linq;
using UnityEngine;
using Xunit;

public class PassingDrillTests
{
	static readonly string[] ToPassingDrills = { "wait 4", "tap 320 480", "wait 2", "press PassingDrills", "wait 3" };
	/// <summary>
	/// Play, the power-up screen's info, then start; the drill's first pass may follow.
	/// </summary>
	static readonly string[] PastPowerUps = { "wait 1", "press PlayButton", "wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6" };

	// A player at level 8 who has not seen the Passing Drills' cards: each drill's first pass comes after them.
	static HostRun LevelEightPlayer()
	{
		HostRun host = new HostRun(false);
		host.Save("int currentPlayerLevel=8", "string player_name=", "int FirstTimeBoot=0");
		return host;
	}

	static string[] Drill(string mode, params string[] then)
	{
		// To the location, the given mode, past the power-ups, then the test's own commands.
		return GameTypeMenuTests.Join(ToPassingDrills, GameTypeMenuTests.Join(new[] { "press " + mode }, GameTypeMenuTests.Join(PastPowerUps, then)));
	}

	// Countdown: the pass into the target at (28,-4) lands at 94% of its 1,583 points: 1,487; the one into
	// (36,4) adds 1,916 x 0.97 and 50 for two in a row: 3,398; the widest flick reaches (28,-20). Knockout: a
	// pass into the grass takes one of round 1's three passes and the drill goes on; three misses knock the
	// player out before level 2.
	[Fact]
	public void CountdownScoresAndKnockoutRounds()
	{
		using (HostRun host = LevelEightPlayer())
		{
			// A TutorialButton press before each of the first two flicks closes the location's two
			// cards, one per press.
			string countdown = host.Run(Drill("Countdown", "press TutorialButton", "wait 1", "flick 320 100 367 374 0.1", "wait 5", "screen",
				"press TutorialButton", "wait 1", "flick 320 100 252 612 0.1", "wait 5", "screen", "flick 320 100 633 440 0.1", "wait 5", "screen"));
			string[] screens = countdown.Split("> screen");
			Assert.Contains("[screen] scoreText: 1,487\n", screens[1]);
			Assert.Contains("[screen] scoreText: 3,398\n", screens[2]);
			// Only the range is checked for the widest flick: a four-digit score from 4,000 to
			// 9,999.
			Assert.Matches(@"\[screen\] scoreText: [4-9],\d{3}\n", screens[3]);

			// A flick of 30 pixels up lands in the grass, short of every target.
			string knockout = host.Run(Drill("Knockout", "flick 320 100 320 130 0.1", "wait 6", "screen", "flick 320 100 320 130 0.1", "wait 6",
				"flick 320 100 320 130 0.1", "wait 6", "screen"));
			screens = knockout.Split("> screen");
			Assert.Contains("[screen] shotsText: 01/03", screens[1]);
			// One miss, and no end title yet.
			Assert.DoesNotContain("_mainTitle", screens[1]);
			Assert.Contains("[screen] _mainTitle: KNOCKOUT", screens[2]);
			// Level 2's instructions never show.
			Assert.DoesNotContain("Hit 2 targets", knockout);
		}
	}

	// Lifeline with the heart power-up bought (20 coins): two scoring passes of 2,277 (and 50 for two in a
	// row) cost no life; the misses then take the three lives, one each.
	[Fact]
	public void LifelineKeepsItsLivesOnScoringPasses()
	{
		using (HostRun host = LevelEightPlayer())
		{
			// A Countdown played out first, its high-score popup closed, then Lifeline with the
			// heart power-up.
			string run = host.Run(GameTypeMenuTests.Join(Drill("Countdown", "press TutorialButton", "wait 66", "press HighscorePopupClose", "wait 1",
				"press EndQuitButton", "wait 4"), GameTypeMenuTests.Join(ToPassingDrills, "press Lifeline", "wait 1", "press PlayButton", "wait 10",
				"press InfoButton", "wait 1", "press PowerUp2Button", "wait 1", "press StartButton", "wait 6", "press TutorialButton", "wait 1",
				"flick 320 100 534 626 0.1", "wait 6", "screen", "flick 320 100 106 626 0.1", "wait 6", "screen", "flick 320 100 320 130 0.1", "wait 6",
				"flick 320 100 320 130 0.1", "wait 6", "screen", "flick 320 100 320 130 0.1", "wait 6", "screen", "prefs")));
			string[] screens = run.Split("> screen");
			Assert.Contains("[screen] scoreText: 2,277\n", screens[1]);
			// 2,277 twice and 50 for two in a row: 4,604.
			Assert.Contains("[screen] scoreText: 4,604\n", screens[2]);
			// Two misses cost two lives and the drill goes on; the third ends it.
			Assert.DoesNotContain("_mainTitle", screens[3]);
			Assert.Contains("[screen] _mainTitle: LIFELINE", screens[4]);
			Assert.Contains("[prefs] int coins_stock=482", run);
		}
	}

	// The power-ups float half way from the player's spot to a target: a pass flicked through a multiplier
	// hoop raises the multiplier.
	[Fact]
	public void PassThroughAHoop()
	{
		using (HostRun host = LevelEightPlayer())
		{
			host.Boot().Do(Drill("Countdown", "press TutorialButton", "wait 1"));
			FlyingTarget hoop = null;
			// Up to eight short passes, stopping as soon as a hoop is active.
			for (int pass = 0; pass < 8 && hoop == null; pass++)
			{
				host.Do("press TutorialButton", "flick 320 100 320 130 0.1", "wait 6");
				hoop = Object.FindObjectsOfType<FlyingTarget>().FirstOrDefault(p => p.gameObject.activeInHierarchy);
			}
			Assert.NotNull(hoop);
			// half way from the spot to a target, beside the line by CreatePowerUp's 2.5 m
			Vector3 beside = hoop.transform.position - new Vector3(0f, 0f, 2.5f);
			// A target's x and z halved give the point half way from the origin, where the
			// player's spot is here.
			Assert.Contains(Object.FindObjectsOfType<PassingTarget>(), t => Vector2.Distance(new Vector2(t.transform.position.x, t.transform.position.z) / 2f, new Vector2(beside.x, beside.z)) < 0.1f);
			PassingLevel level = (PassingLevel)GameData.MinigameObject.CurrentMinigame.CurrentLevel();
			// Twice the hoop's position, so the pass crosses the hoop half way to its landing.
			Vector3 landing = hoop.transform.position * 2f;
			// the flick that sends the pass there: its turn (50 / 45 x 0.75 of the flick's) and its length
			float turn = Mathf.Atan2(-landing.z, landing.x) * Mathf.Rad2Deg / (50f / 45f * 0.75f);
			// A full 720-pixel flick reaches the level's longest pass; InverseLerp clamps, so no
			// longer flick is formed.
			float length = 720f * Mathf.InverseLerp(level.MinDistanceRange, level.MaxDistanceRange, new Vector2(landing.x, landing.z).magnitude);
			// Turn 0 is straight up the screen from the flick's start at (320, 100).
			Vector2 end = new Vector2(320f, 100f) + length * new Vector2(Mathf.Sin(turn * Mathf.Deg2Rad), Mathf.Cos(turn * Mathf.Deg2Rad));
			int multiplier = GameData.MinigameObject.CurrentMinigame.CurrentMultiplier;
			// Rounded to whole pixels and written the same way in every culture.
			host.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "flick 320 100 {0:0} {1:0} 0.1", end.x, end.y), "wait 2");
			Assert.Equal(multiplier + 1, GameData.MinigameObject.CurrentMinigame.CurrentMultiplier);
		}
	}
}
