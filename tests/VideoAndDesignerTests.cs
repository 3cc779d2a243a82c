using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class VideoAndDesignerTests : IDisposable
{
	readonly string m_folder = Path.Combine(Path.GetTempPath(), "soccer-video-" + Guid.NewGuid().ToString("N"));

	public VideoAndDesignerTests()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", m_folder);
		PlayerPrefs.Reload();
		PlayerLoop.Reset();
	}

	public void Dispose()
	{
		PlayerLoop.Reset();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", null);
		try { Directory.Delete(m_folder, true); } catch (IOException) { }
	}

	// The video scene plays the training video and goes back to the scene it came from.
	[Fact]
	public void VideoSceneReturnsToTheMap()
	{
		Program.Boot();
		Program.RunFrames(10);
		Assert.Equal((int)SCENES.MAP, Application.loadedLevel);
		GameData.VideoToPlay = "Curl";
		GameData.Instance.StartCoroutine(GameData.Instance.LoadLevel(SCENES.VIDEO_LEVEL));
		Program.RunFrames(2);
		Assert.Equal((int)SCENES.VIDEO_LEVEL, Application.loadedLevel);
		Assert.Contains("Curl.mov", Handheld.PlayedMovies);
		Program.RunFrames(40);
		Assert.Equal((int)SCENES.MAP, Application.loadedLevel);
	}

	// The drill designer exports the test drill's setup to a file and imports it back unchanged.
	[Fact]
	public void DrillExportsAndImportsBack()
	{
		Program.Boot();
		Program.RunFrames(10);
		GameData.SelectedGameLocation = GameData.GAME_LOCATION.ShootingDrills;
		GameData.SelectedGameType = GameData.GAME_TYPE.Countdown;
		GameData.Instance.StartCoroutine(GameData.Instance.LoadLevel(SCENES.GAME_LEVEL));
		Program.RunFrames(2);
		Minigame minigame = GameData.MinigameObject;
		Dictionary<string, object> file = (Dictionary<string, object>)new JsonFx.Json.JsonReader(File.ReadAllText(Path.Combine(Application.dataPath, "GameSourceFiles/lifeline_wall.txt"))).Deserialize();
		minigame.TestUnit.m_test_wall.AssignSetupDictionary((Dictionary<string, object>)file["lifeline_wall"]);
		minigame.TestUnit.m_test_wall.SetupMinigame();
		string before = JsonFx.Json.JsonWriter.Serialize(minigame.TestUnit.m_test_wall.ExportMinigame());

		string exported = Path.Combine(Application.dataPath, "GameSourceFiles/designer_test.txt");
		try
		{
			minigame.ExportToFile("designer_test");
			minigame.TestUnit.m_test_wall = new MinigameWall();
			minigame.ImportFromFile("designer_test");
		}
		finally { File.Delete(exported); }
		Assert.Equal(3, minigame.TestUnit.m_test_wall.levels.Count);
		Assert.Equal(before, JsonFx.Json.JsonWriter.Serialize(minigame.TestUnit.m_test_wall.ExportMinigame()));
	}
}
