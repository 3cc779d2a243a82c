// Runs the host as a player would start it: a new process with its own save folder and a script.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class HostRun : IDisposable
{
	public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "soccer-test-" + Guid.NewGuid().ToString("N"));

	public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

	// A player who has seen the drill locations' tutorial cards, unless the test shows them.
	public HostRun(bool cardsSeen = true)
	{
		Directory.CreateDirectory(SaveFolder);
		if (cardsSeen)
			File.WriteAllLines(Path.Combine(SaveFolder, "PlayerPrefs.txt"), InProcessGame.CardKeys.Select(card => "int " + card + "=" + InProcessGame.CardsPerLocation));
	}

	public string Run(params string[] script)
	{
		string file = Path.Combine(SaveFolder, "script.txt");
		File.WriteAllLines(file, script);
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" \"" + file + "\"")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = SaveFolder;
		info.Environment["UNITY_RANDOM_SEED"] = "1";
		foreach (KeyValuePair<string, string> setting in Settings)
			info.Environment[setting.Key] = setting.Value;
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd();
			p.StandardError.ReadToEnd();
			p.WaitForExit();
			Assert.True(p.ExitCode == 0, "host exited with " + p.ExitCode + ":\n" + output);
			return output;
		}
	}

	public void Dispose() { try { Directory.Delete(SaveFolder, true); } catch (IOException) { } }
}
