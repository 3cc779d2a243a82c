// Plays the game through the host's own Program as a player would start it: a save folder of its own,
// the host's settings and the script's commands; what the game and the host print is the run's output.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test owns a host; the attribute above keeps tests serial, as Boot changes the process's
/// environment variables, console and static fields.
/// </summary>
public sealed class HostRun : IDisposable
{
	/// <summary>
	/// A new folder per host, so no two hosts share a save; Dispose deletes it.
	/// </summary>
	public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "soccer-test-" + Guid.NewGuid().ToString("N"));

	public readonly Dictionary<string, string> Settings = new Dictionary<string, string>();

	// The keys of the drill locations' tutorial cards seen, and how many each location has.
	public static readonly string[] CardKeys = { "ShootingDrillstutorial", "PassingDrillstutorial", "TacticsBoardtutorial" };
	public const int CardsPerLocation = 2;

	readonly StringWriter m_output = new StringWriter();
	/// <summary>
	/// The console to restore at End; null whenever the game is not booted in this process.
	/// </summary>
	TextWriter m_console;

	// A player who has seen the drill locations' tutorial cards, unless the test shows them.
	public HostRun(bool cardsSeen = true)
	{
		Directory.CreateDirectory(SaveFolder);
		if (cardsSeen)
			Save(CardKeys.Select(card => "int " + card + "=" + CardsPerLocation).ToArray());
	}

	// Lines of the saved PlayerPrefs, as a save put in by hand.
	public void Save(params string[] lines) { File.AppendAllLines(Path.Combine(SaveFolder, "PlayerPrefs.txt"), lines); }

	// A run of the host from its start to the script's end, in a process of its own as a player starts it.
	public string Run(params string[] script)
	{
		string file = Path.Combine(SaveFolder, "script.txt");
		File.WriteAllLines(file, script);
		// Both paths are quoted so a temporary folder with spaces in its path stays one argument.
		ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" \"" + file + "\"")
		{
			RedirectStandardOutput = true,
			RedirectStandardError = true,
			UseShellExecute = false,
		};
		info.Environment["UNITY_PERSISTENT_DATA_PATH"] = SaveFolder;
		// The fixed seed makes a script play the same way on every run.
		info.Environment["UNITY_RANDOM_SEED"] = "1";
		foreach (KeyValuePair<string, string> setting in Settings)
			info.Environment[setting.Key] = setting.Value;
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd();
			// Standard error is read and dropped; only standard output is the run's output.
			p.StandardError.ReadToEnd();
			p.WaitForExit();
			// A failed host fails the test, with what it printed in the message.
			Assert.True(p.ExitCode == 0, "host exited with " + p.ExitCode + ":\n" + output);
			return output;
		}
	}

	// The game booted inside the test's process through the host's Program, for a test that goes on with
	// Do and looks at the game's own objects.
	public HostRun Boot()
	{
		Begin();
		Program.Boot();
		return this;
	}

	public string Do(params string[] commands)
	{
		foreach (string command in commands) Program.Command(command);
		return Output();
	}

	string Output()
	{
		string output = m_output.ToString();
		// Cleared, so each Do returns only what its own commands printed.
		m_output.GetStringBuilder().Clear();
		return output;
	}

	void Begin()
	{
		// The same save folder, seed and settings that Run hands a new process, set in this one.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
		Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
		foreach (KeyValuePair<string, string> setting in Settings)
			Environment.SetEnvironmentVariable(setting.Key, setting.Value);
		PlayerLoop.Reset();
		PlayerPrefs.Reload();
		UnityEngine.Random.InitState(1);
		// as in a new process, no handler of an earlier run is left on the game's static events
		foreach (Type type in typeof(GameData).Assembly.GetTypes().Concat(typeof(PlayerLoop).Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters))
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly && !field.IsLiteral)
					field.SetValue(null, null);
		m_console = Console.Out;
		// From here the game's printing goes to m_output, where Do reads it back.
		Console.SetOut(m_output);
	}

	void End()
	{
		// A host that was never booted, or has already ended, leaves the console and environment
		// as they are.
		if (m_console == null) return;
		Console.SetOut(m_console);
		m_console = null;
		PlayerLoop.Reset();
		// The variables are removed so the next test's host starts without them.
		foreach (string setting in Settings.Keys.Concat(new[] { "UNITY_PERSISTENT_DATA_PATH", "UNITY_RANDOM_SEED" }))
			Environment.SetEnvironmentVariable(setting, null);
	}

	public void Dispose()
	{
		End();
		// A folder still in use is left behind rather than failing the test.
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}
}
