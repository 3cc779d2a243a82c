using System;
using System.IO;
using UnityEngine;
using Xunit;

// The rules of progression that the end screen shows, on the lasting objects of the boot scene.
public class PlayerRulesTests : IDisposable
{
	readonly string m_folder = Path.Combine(Path.GetTempPath(), "soccer-player-" + Guid.NewGuid().ToString("N"));
	readonly PlayerManager m_player;

	public PlayerRulesTests()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_folder);
		PlayerPrefs.Reload();
		PlayerLoop.Reset();
		PlayerLoop.BeginLoad();
		Scenes.Build((int)SCENES.LOADING_LEVEL);
		PlayerLoop.EndLoad();
		PlayerLoop.Frame(1f / 30f);
		GameData.SelectedGameLocation = GameData.GAME_LOCATION.ShootingDrills;
		GameData.SelectedGameType = GameData.GAME_TYPE.Countdown;
		m_player = GameData.PlayerStats;
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(m_folder, true); } catch (IOException) { }
	}

	// Coins follow the score's tier; a new high score is kept; 10,000 points in all make the next level,
	// whose reward comes in coins.
	[Fact]
	public void CoinsHighScoreAndLevelUp()
	{
		int coins = m_player.CoinsStock;
		Assert.True(m_player.AddScore("countdown_wall", 1000));
		Assert.Equal(coins + RewardManager.CoinReward("countdown_wall", 1000), m_player.CoinsStock);
		Assert.False(m_player.AddScore("countdown_wall", 500));
		Assert.Equal(1000, m_player.GetHighScoreForMinigame("countdown_wall"));
		Assert.Equal(0, m_player.CurrentLevel);
		Assert.True(RewardManager.CoinReward("countdown_wall", 60000) > RewardManager.CoinReward("countdown_wall", 1000));

		coins = m_player.CoinsStock;
		m_player.AddScore("countdown_wall", 8500);
		Assert.Equal(1, m_player.CurrentLevel);
		Assert.Equal(coins + RewardManager.CoinReward("countdown_wall", 8500) + m_player.CoinRewardForLevelUp, m_player.CoinsStock);
		Assert.False(m_player.UseCoins(m_player.CoinsStock + 1));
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
		PlayerManager.HandleAchievementUnlocked count = a => won++;
		PlayerManager.NewAchievementUnlocked += count;
		PlayerManager.TrophyUnlocked(Achievement.TROPHY.Century);
		PlayerManager.TrophyUnlocked(Achievement.TROPHY.Century);
		PlayerManager.NewAchievementUnlocked -= count;
		Assert.Equal(1, won);
		Assert.True(PlayerManager.GetTrophy(Achievement.TROPHY.Century).Unlocked);
		Assert.Contains("century", Achievement.GetUnlockedTrophiesGCIds());
	}
}
