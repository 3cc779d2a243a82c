// Plays the game inside the test's process, as the host builds its scenes, on a save folder of its own.
using System;
using System.IO;
using UnityEngine;

public sealed class InProcessGame : IDisposable
{
	readonly string m_folder = Path.Combine(Path.GetTempPath(), "soccer-game-" + Guid.NewGuid().ToString("N"));

	// The keys of the drill locations' tutorial cards seen, and how many each location has.
	public static readonly string[] CardKeys = { "ShootingDrillstutorial", "PassingDrillstutorial", "TacticsBoardtutorial" };
	public const int CardsPerLocation = 2;

	public InProcessGame()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_folder);
		PlayerPrefs.Reload();
		foreach (string card in CardKeys)
			PlayerPrefs.SetInt(card, CardsPerLocation);
		PlayerLoop.Reset();
		UnityEngine.Random.InitState(1);
		Load(SCENES.LOADING_LEVEL);
	}

	// The drill of a location and mode, started past its power-up screen and its count-in.
	public MinigameChallenge StartDrill(GameData.GAME_LOCATION location, GameData.GAME_TYPE type)
	{
		GameData.SelectedGameLocation = location;
		GameData.SelectedGameType = type;
		Load(SCENES.GAME_LEVEL);
		Frames(1);
		GameData.GUIManager.ClosePowerUpScreen();
		Frames(150);
		return GameData.MinigameObject.CurrentMinigame;
	}

	public static void Load(SCENES scene)
	{
		PlayerLoop.BeginLoad();
		Scenes.Build((int)scene);
		PlayerLoop.EndLoad();
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			PlayerLoop.Frame(1f / 30f);
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(m_folder, true); } catch (IOException) { }
	}
}
