using System;
using UnityEngine;
using Xunit;

// The rules of progression that the end screen shows, on the lasting objects that the boot makes.
public class PlayerRulesTests : IDisposable
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test has a host and a save of its own.
	/// </summary>
	readonly HostRun m_host = new HostRun();
	readonly PlayerManager m_player;

	public PlayerRulesTests()
	{
		// Booted and run for a moment before GameData.PlayerStats is read.
		m_host.Boot().Do("wait 0.1");
		GameData.SelectedGameLocation = GameData.GAME_LOCATION.ShootingDrills;
		// The selection decides the game whose info CurrentGameInfo returns.
		GameData.SelectedGameType = GameData.GAME_TYPE.Countdown;
		m_player = GameData.PlayerStats;
	}

	public void Dispose()
	{
		m_host.Dispose();
	}

	// Coins follow the score's tier; a new high score is kept; 10,000 points in all make the next level,
	// whose reward comes in coins.
	[Fact]
	public void CoinsHighScoreAndLevelUp()
	{
		// 500 to start; 1,000 of the first tier's 20,000 points earn 2 x 0.05, rounded up: 1
		Assert.True(m_player.AddScore("countdown_wall", 1000));
		Assert.Equal(501, m_player.CoinsStock);
		// 500 is under the high score of 1,000, so there is no new high score.
		Assert.False(m_player.AddScore("countdown_wall", 500));
		Assert.Equal(1000, m_player.GetHighScoreForMinigame("countdown_wall"));
		Assert.Equal(0, m_player.CurrentLevel);
		// 60,000 lies a fifth of the way from 50,000 (4 coins) to 100,000 (6): 4.4, rounded up
		Assert.Equal(5, RewardManager.CoinReward("countdown_wall", 60000));

		// 1,000 + 500 + 8,500 make level 1: a coin for the 500, one for the 8,500 and 60 for the level
		m_player.AddScore("countdown_wall", 8500);
		Assert.Equal(1, m_player.CurrentLevel);
		Assert.Equal(563, m_player.CoinsStock);
		// More coins than the player holds are refused.
		Assert.False(m_player.UseCoins(m_player.CoinsStock + 1));

		// each level's target, the last one's too: 1,000 points do not make level 24
		while (m_player.CurrentLevel < 23)
			m_player.AwardLevel(m_player.NextLevelTargetScore);
		Assert.Equal(975000, m_player.NextLevelTargetScore);
		m_player.AwardLevel(1000);
		Assert.Equal(23, m_player.CurrentLevel);
	}

	// A medal only ever goes up; a trophy is won once and saved.
	[Fact]
	public void MedalsGoUpAndTrophiesAreWonOnce()
	{
		GameInfo game = m_player.CurrentGameInfo();
		game.SetMedal(MEDAL.SILVER);
		game.SetMedal(MEDAL.BRONZE);
		Assert.Equal(MEDAL.SILVER, game.CurrentMedal);
		game.SetMedal(MEDAL.GOLD);
		Assert.Equal(MEDAL.GOLD, game.CurrentMedal);

		int won = 0;
		// The handler comes off before the asserts, so it never outlives the test.
		PlayerManager.HandleAchievementUnlocked count = a => won++;
		PlayerManager.NewAchievementUnlocked += count;
		PlayerManager.TrophyUnlocked(Achievement.TROPHY.Century);
		// The second unlock raises no event.
		PlayerManager.TrophyUnlocked(Achievement.TROPHY.Century);
		PlayerManager.NewAchievementUnlocked -= count;
		Assert.Equal(1, won);
		Assert.True(PlayerManager.GetTrophy(Achievement.TROPHY.Century).Unlocked);
		Assert.Contains("century", Achievement.GetUnlockedTrophiesGCIds());
	}
}
