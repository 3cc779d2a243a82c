using System.IO;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

public class DesignerTests
{
	// The Lifeline wall's setup, as a file that the designer's import reads.
	static void WriteLifelineImport(string folder, string file)
	{
		JObject lifeline = JObject.Parse(File.ReadAllText(Path.Combine(folder, "lifeline_wall.txt")));
		// Formatting.None puts the setup on one line, wrapped in ItemData like the shooting file
		// below.
		File.WriteAllText(Path.Combine(folder, file + ".txt"), new JObject { ["ItemData"] = lifeline["lifeline_wall"] }.ToString(Newtonsoft.Json.Formatting.None) + "\r\n");
	}

	// The drill designer, from the host's two commands in the drill scene: a drill's setup imported into the
	// test drill is exported whole, and imported again it exports the same; a shooting setup is refused.
	[Fact]
	public void ImportAndExportTheTestDrill()
	{
		// A fresh name per run keeps runs from reading each other's files. The finally removes
		// every file with this prefix.
		string folder = Path.Combine(Application.dataPath, "GameSourceFiles"), name = "designer_test_" + System.Guid.NewGuid().ToString("N");
		WriteLifelineImport(folder, name + "_in");
		File.WriteAllText(Path.Combine(folder, name + "_shoot.txt"), "{\"ItemData\":{\"minigame_type\":\"shooting\",\"time_limit\":45}}\r\n");
		try
		{
			using (HostRun host = new HostRun())
			{
				host.Save("string player_name=", "int FirstTimeBoot=0");
				// The shooting import comes after the first export and is refused, so the last
				// import still reads the wall setup just exported.
				string run = host.Run(GameTypeMenuTests.Join(WallDrillTests.ToCountdownWall, "import " + name + "_in", "export " + name,
					"import " + name + "_shoot", "import " + name, "export " + name + "_again"));
				Assert.Contains("ABORTING... trying to import a <shooting> minigame into a <wall> one", run);
				string exported = File.ReadAllText(Path.Combine(folder, name + ".txt"));
				// the Lifeline's setup, not the Countdown's that the scene plays
				Assert.Matches("\"gold_score\":\"?45000", exported);
				Assert.Equal(exported, File.ReadAllText(Path.Combine(folder, name + "_again.txt")));
			}
		}
		finally
		{
			foreach (string file in Directory.GetFiles(folder, name + "*")) File.Delete(file);
		}
	}

	// A level's texts that hold the ';' that joins the levels' values come back whole, to the same levels.
	[Fact]
	public void TextsWithTheSeparatorComeBackWhole()
	{
		string folder = Path.Combine(Application.dataPath, "GameSourceFiles"), name = "designer_test_" + System.Guid.NewGuid().ToString("N");
		WriteLifelineImport(folder, name + "_in");
		try
		{
			using (HostRun host = new HostRun())
			{
				host.Save("string player_name=", "int FirstTimeBoot=0");
				host.Boot().Do(GameTypeMenuTests.Join(WallDrillTests.ToCountdownWall, "import " + name + "_in"));
				MinigameWall wall = (MinigameWall)GameData.MinigameObject.TestUnit.CurrentTest;
				int levels = wall.levels.Count;
				wall.levels[0]._settings.roundInformation = "Hit 1; then 2";
				wall.levels[0].tutorial.introMessage = "Aim high; 100% power";
				// The import replaces the edited texts from the file. An unchanged level count
				// shows that the ';' split off no extra level.
				host.Do("export " + name, "import " + name);
				Assert.Equal(levels, wall.levels.Count);
				Assert.Equal("Hit 1; then 2", wall.levels[0]._settings.roundInformation);
				Assert.Equal("Aim high; 100% power", wall.levels[0].tutorial.introMessage);
			}
		}
		finally
		{
			foreach (string file in Directory.GetFiles(folder, name + "*")) File.Delete(file);
		}
	}
}
