using System;
using UnityEngine;
using Xunit;

// The rules that the drills' scores rest on, played on a wall drill built as the host builds its scene.
public class DrillRulesTests : IDisposable
{
	readonly InProcessGame m_game = new InProcessGame();

	MinigameChallenge Start(GameData.GAME_TYPE type)
	{
		return m_game.StartDrill(GameData.GAME_LOCATION.ShootingDrills, type);
	}

	static void Frames(int count)
	{
		InProcessGame.Frames(count);
	}

	public void Dispose()
	{
		m_game.Dispose();
	}

	// A shot that hits nothing costs the multiplier; with a shield up, the shield goes instead.
	[Fact]
	public void MissCostsTheMultiplierUnlessAShieldTakesIt()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Countdown);
		drill.IncrementMultiplier();
		drill.IncrementMultiplier();
		Assert.Equal(3, drill.CurrentMultiplier);
		drill.GenerateNewAttempt();
		drill.OnShootEnd();
		Assert.Equal(1, drill.CurrentMultiplier);

		drill.IncrementMultiplier();
		drill.AwardShield();
		drill.GenerateNewAttempt();
		drill.OnShootEnd();
		Assert.Equal(2, drill.CurrentMultiplier);
		Assert.Equal(0, drill.CurrentShield);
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
		int left = drill.m_time_limit;
		Assert.InRange(left, 55, 60);
		drill.AddTimeBonus(5);
		Assert.Equal(left + 5, drill.m_time_limit);
		Frames(90);
		Assert.Equal(left + 2, drill.m_time_limit);
		Frames(30 * (left + 4));
		Assert.True(GameData.MinigameObject.GameEnded);
	}

	// Rush ends at its target score with a bonus for each second left; the medals follow the drill's scores.
	[Fact]
	public void RushBonusAndMedals()
	{
		MinigameChallenge drill = Start(GameData.GAME_TYPE.Rush);
		Assert.True(drill.UsingRushMode);
		drill.AddScore(2000);
		Assert.False(drill.RushScoreReached);
		int secondsLeft = drill.m_time_limit;
		drill.AddScore(1000);
		Assert.True(drill.RushScoreReached);
		Assert.Equal(secondsLeft * MinigameChallenge.RUSH_SECOND_BONUS, drill.RushBonus);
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
