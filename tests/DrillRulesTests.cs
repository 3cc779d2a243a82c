using System;
using UnityEngine;
using Xunit;

// The rules that the drills' scores rest on, on a wall drill started from the map as a player at level 6 would.
public class DrillRulesTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so each test gets its
	/// own host.
	/// </summary>
	readonly HostRun m_host = new HostRun();

	MinigameChallenge Start(GameData.GAME_TYPE type)
	{
		m_host.Save("int currentPlayerLevel=6", "string player_name=", "int FirstTimeBoot=0");
		m_host.Boot().Do("wait 4", "tap 320 480", "wait 2", "press ShootingDrills", "wait 3", "press " + type, "wait 1", "press PlayButton",
			"wait 10", "press InfoButton", "wait 1", "press StartButton", "wait 6");
		return GameData.MinigameObject.CurrentMinigame;
	}

	void Seconds(float seconds)
	{
		// Invariant culture writes a fractional wait with a point in any locale.
		m_host.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "wait {0}", seconds));
	}

	public void Dispose()
	{
		m_host.Dispose();
	}

	// A shot that hits nothing costs the multiplier; with a shield up, the shield goes instead.
	[Fact]
	public void MissCostsTheMultiplierUnlessAShieldTakesIt()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Countdown);
		drill.IncrementMultiplier();
		drill.IncrementMultiplier();
		// Two increments from 1 give 3, and a miss puts it back to 1.
		Assert.Equal(3, drill.CurrentMultiplier);
		drill.GenerateNewAttempt();
		drill.OnShootEnd();
		Assert.Equal(1, drill.CurrentMultiplier);

		drill.IncrementMultiplier();
		drill.AwardShield();
		drill.GenerateNewAttempt();
		drill.OnShootEnd();
		// The shield takes the miss, so the multiplier stays at 2 and the shield count drops to 0.
		Assert.Equal(2, drill.CurrentMultiplier);
		Assert.Equal(0, drill.CurrentShield);

		// the HUD's shields follow the count: a fourth keeps the three shown, a miss empties the last
		for (int i = 0; i < 4; i++)
			drill.AwardShield();
		drill.GenerateNewAttempt();
		drill.OnShootEnd();
		Assert.Equal(2, drill.CurrentShield);
		Assert.True(GameObject.Find("Shield2").GetComponent<ActiveSprite>().IsActive);
		Assert.False(GameObject.Find("Shield3").GetComponent<ActiveSprite>().IsActive);
	}

	// In Lifeline each miss costs a life, and the drill ends when none is left.
	[Fact]
	public void LifelineEndsWhenTheLivesRunOut()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Lifeline);
		Assert.True(drill.UsingLives);
		Assert.Equal(3, drill.m_lives);
		for (int i = 0; i < 2; i++)
		{
			drill.GenerateNewAttempt();
			GameData.MinigameObject.ShootEnd();
		}
		// Two misses take 3 lives down to 1 without ending the drill; the third ends it.
		Assert.Equal(1, drill.m_lives);
		Assert.False(GameData.MinigameObject.GameEnded);
		drill.GenerateNewAttempt();
		GameData.MinigameObject.ShootEnd();
		Assert.True(GameData.MinigameObject.GameEnded);
	}

	// The clock counts down by the second; a time target adds seconds; at nought the countdown is over.
	[Fact]
	public void CountdownClockAndTimeBonus()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Countdown);
		// the clock started at 60 when the count-in ended, two seconds before the drill was handed over
		Assert.Equal(58, drill.m_time_limit);
		drill.AddTimeBonus(5);
		Assert.Equal(63, drill.m_time_limit);
		Seconds(3);
		// Three seconds off 63 give 60, so the bonus adds to the running clock.
		Assert.Equal(60, drill.m_time_limit);
		Seconds(60);
		Assert.True(GameData.MinigameObject.GameEnded);
	}

	// Rush ends at its target score of 3,000 with 100 points for each second left; the medals follow the
	// drill's scores (bronze at 12,500).
	[Fact]
	public void RushBonusAndMedals()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Rush);
		Assert.True(drill.UsingRushMode);
		drill.AddScore(2000);
		Assert.False(drill.RushScoreReached);
		// This is read before the target is reached, with no time passing, so 55 seconds left must
		// give a bonus of 5,500.
		int secondsLeft = drill.m_time_limit;
		drill.AddScore(1000);
		Assert.True(drill.RushScoreReached);
		Assert.Equal(secondsLeft * 100, drill.RushBonus);
		// This tops the score up to exactly 12,500, whatever the bonus added, so it sits on the
		// bronze line.
		drill.AddScore(12500 - drill.Score);
		Assert.True(drill.WonMedal(MEDAL.BRONZE));
		Assert.False(drill.WonMedal(MEDAL.SILVER));
	}

	// A definition file sets the drill's levels and the targets of each.
	[Fact]
	public void DefinitionFileSetsLevelsAndTargets()
	{
		MinigameWall drill = (MinigameWall)Start(GameData.GAME_TYPE.Countdown);
		Assert.Equal("countdown_wall", drill.Name);
		Assert.Equal(3, drill.levels.Count);
		Assert.Equal(4, drill.levels[2].targets.Count);
		Assert.Equal(TARGET_TYPE.HARD, drill.levels[2].targets[0].id);
		Assert.Equal(300, drill.levels[2].targets[0].scoreSettings.maxScore);
		Assert.Equal(WALL_LOCATION.TOP, drill.levels[2].targets[0].activity.positioning.vertical);
	}
}
