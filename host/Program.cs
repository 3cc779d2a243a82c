// The start: plays Unity's part. It loads scene 0, runs the player loop at a fixed step, loads the scene
// that the game asks for, and reads the user's commands from a script file or standard input:
//   wait <seconds> | tap <x> <y> | flick <x1> <y1> <x2> <y2> <seconds> | press <object name> | screen | prefs |
//   import <name> | export <name> (the drill designer's buttons)
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public const float FrameTime = 1f / 30f;

	public static int Main(string[] args)
	{
		TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
		string port = Environment.GetEnvironmentVariable("CLUB_SERVER_PORT");
		ClubServer server = string.IsNullOrEmpty(port) ? null : new ClubServer(int.Parse(port), Application.persistentDataPath);
		Play(script);
		if (server != null) server.Dispose();
		return 0;
	}

	// Boots the game, then does what each line of the script says.
	public static void Play(TextReader script)
	{
		Boot();
		string line;
		while ((line = script.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			Command(line);
		}
	}

	public static void Command(string line)
	{
		Console.WriteLine("> " + line);
		Execute(line.Split(new[] { ' ' }, 2)[0], line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(1).ToArray(), line);
	}

	static float ParseFloat(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	static void Execute(string command, string[] args, string line)
	{
		switch (command)
		{
			case "wait":
				RunFrames(Math.Max(1, (int)Math.Round(ParseFloat(args[0]) / FrameTime)));
				break;
			case "tap":
				Vector2 p = new Vector2(ParseFloat(args[0]), ParseFloat(args[1]));
				Input.QueueFrame(new Touch { position = p, phase = TouchPhase.Began, tapCount = 1 });
				Input.QueueFrame(new Touch { position = p, phase = TouchPhase.Ended, tapCount = 1 });
				RunFrames(2);
				break;
			case "flick":
				Flick(new Vector2(ParseFloat(args[0]), ParseFloat(args[1])), new Vector2(ParseFloat(args[2]), ParseFloat(args[3])), ParseFloat(args[4]));
				break;
			case "press":
				Controls.Press(line.Substring(command.Length).Trim());
				RunFrames(1);
				break;
			case "screen":
				Console.WriteLine("[screen] scene " + Application.loadedLevelName);
				foreach (string text in Controls.Texts()) Console.WriteLine("[screen] " + text);
				break;
			case "prefs":
				foreach (string pref in PlayerPrefs.Lines) Console.WriteLine("[prefs] " + pref);
				break;
			// the drill designer's two Inspector buttons on the drill scene's Minigame
			case "import":
			case "export":
				Minigame minigame = UnityEngine.Object.FindObjectOfType<Minigame>();
				if (minigame == null) Console.WriteLine("[Host] " + command + ": no Minigame in this scene");
				else if (command == "import") minigame.ImportFromFile(args[0]);
				else minigame.ExportToFile(args[0]);
				break;
			default:
				Console.WriteLine("[Host] unknown command: " + command);
				break;
		}
	}

	// A touch that begins at one point and moves in a straight line to the other over the time given.
	static void Flick(Vector2 from, Vector2 to, float seconds)
	{
		int frames = Math.Max(2, (int)Math.Round(seconds / FrameTime));
		Vector2 last = from;
		Input.QueueFrame(new Touch { position = from, phase = TouchPhase.Began, tapCount = 1 });
		for (int i = 1; i <= frames; i++)
		{
			Vector2 pos = from + (to - from) * ((float)i / frames);
			Input.QueueFrame(new Touch { position = pos, deltaPosition = pos - last, deltaTime = FrameTime, phase = i == frames ? TouchPhase.Ended : TouchPhase.Moved });
			last = pos;
		}
		RunFrames(frames + 1);
	}

	public static void RunFrames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Frame(FrameTime);
			int? level = PlayerLoop.TakePendingLevel();
			if (level.HasValue) LoadScene(level.Value);
		}
	}

	public static void Boot() { LoadScene(0); }

	static void LoadScene(int index)
	{
		PlayerLoop.UnloadScene();
		Application.LevelNames = Scenes.Names;
		Application.SetLevel(index);
		Console.WriteLine("[Host] scene " + Application.loadedLevelName);
		PlayerLoop.BeginLoad();
		try { Scenes.Build(index); }
		finally { PlayerLoop.EndLoad(); }
	}
}
