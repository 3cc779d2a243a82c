// Stand-in for the Unity engine's services: Time, Debug, Input and Touch (a queue that the host fills),
// Screen (a fixed size), Application (LoadLevel hands the scene to the host), PlayerPrefs (kept in a file
// under persistentDataPath), Resources and TextAsset (read from Assets/Resources), WWW and WWWForm (real
// HTTP, only to the hosts that the setting UNITY_WWW_REDIRECT points at this machine; this machine has
// no other network), Handheld, Social (Game Center: one local player; reported progress is kept),
// RenderSettings and Gizmos (keep their values).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		static float s_time, s_delta, s_realtime, s_unscaledDelta;
		internal static bool s_inFixedStep;
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float time { get { return s_time; } }
		public static float deltaTime { get { return s_inFixedStep ? fixedDeltaTime : s_delta; } }
		public static float unscaledDeltaTime { get { return s_unscaledDelta; } }
		public static float realtimeSinceStartup { get { return s_realtime; } }
		public static int frameCount { get; private set; }
		internal static void BeginFrame(float realDelta)
		{
			frameCount++;
			s_unscaledDelta = realDelta;
			s_realtime += realDelta;
			s_delta = realDelta * timeScale;
			s_time += s_delta;
		}
		internal static void Reset() { s_time = s_delta = s_realtime = 0; frameCount = 0; timeScale = 1f; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e)
		{
			Console.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	// The host queues touches, one list a frame; each frame takes the next.
	public static class Input
	{
		static readonly Queue<Touch[]> s_frames = new Queue<Touch[]>();
		static Touch[] s_current = new Touch[0];
		public static void QueueFrame(params Touch[] touches) { s_frames.Enqueue(touches); }
		internal static void BeginFrame() { s_current = s_frames.Count > 0 ? s_frames.Dequeue() : new Touch[0]; }
		public static int touchCount { get { return s_current.Length; } }
		public static Touch[] touches { get { return s_current; } }
		public static Touch GetTouch(int i) { return s_current[i]; }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 640 by 960 here, where Unity reports the device's actual screen.
		/// Setting orientation below only stores the value and rotates nothing.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
		public static Resolution[] resolutions { get { return new[] { new Resolution { width = width, height = height, refreshRate = 60 } }; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Both are fixed here. In Unity, isPlaying is false in the editor outside play mode, and
		/// platform names the player that is actually running.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string[] LevelNames = new string[0];

		// The setting UNITY_OFFLINE=1 plays the device without a connection.
		public static NetworkReachability internetReachability
		{
			get { return Environment.GetEnvironmentVariable("UNITY_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static void LoadLevel(int index) { PlayerLoop.RequestLevel(index); }
		/// <summary>
		/// A name not in LevelNames loads level 0 here, whereas Unity logs an error and loads
		/// nothing.
		/// </summary>
		public static void LoadLevel(string name) { int i = Array.IndexOf(LevelNames, name); PlayerLoop.RequestLevel(i < 0 ? 0 : i); }
		public static void SetLevel(int index)
		{
			loadedLevel = index;
			loadedLevelName = index < LevelNames.Length ? LevelNames[index] : index.ToString();
		}
		/// <summary>
		/// OpenURL and Quit only print a line, where Unity opens the URL and quits the player.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[Application] OpenURL " + url); }
		public static void Quit() { Console.WriteLine("[Application] Quit"); }

		// The setting UNITY_ASSETS_PATH names the Assets folder; else the nearest Assets folder above.
		public static string dataPath
		{
			get
			{
				string set = Environment.GetEnvironmentVariable("UNITY_ASSETS_PATH");
				if (!string.IsNullOrEmpty(set)) return set;
				foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
					for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
						if (Directory.Exists(System.IO.Path.Combine(d.FullName, "Assets"))) return System.IO.Path.Combine(d.FullName, "Assets");
				return System.IO.Path.Combine(Directory.GetCurrentDirectory(), "Assets");
			}
		}

		// The setting UNITY_PERSISTENT_DATA_PATH names the save folder.
		public static string persistentDataPath
		{
			get
			{
				string set = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				string path = !string.IsNullOrEmpty(set) ? set
					: System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SoccerDrills");
				Directory.CreateDirectory(path);
				return path;
			}
		}
	}

	// Kept in persistentDataPath/PlayerPrefs.txt, one "type key=value" line a key, written on each change.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_values;
		static string FilePath { get { return System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, object> Values
		{
			get
			{
				if (s_values != null) return s_values;
				s_values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int sp = line.IndexOf(' '), eq = line.IndexOf('=', sp + 1);
						if (sp < 0 || eq < 0) continue;
						string type = line.Substring(0, sp), key = Unescape(line.Substring(sp + 1, eq - sp - 1)), value = Unescape(line.Substring(eq + 1));
						s_values[key] = type == "int" ? (object)int.Parse(value) : type == "float" ? (object)float.Parse(value, System.Globalization.CultureInfo.InvariantCulture) : value;
					}
				return s_values;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("=", "\\e"); }
		static string Unescape(string s) { return s.Replace("\\e", "=").Replace("\\n", "\n").Replace("\\\\", "\\"); }

		public static IEnumerable<string> Lines
		{
			get
			{
				return Values.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => (p.Value is int ? "int " : p.Value is float ? "float " : "string ")
					+ Escape(p.Key) + "=" + Escape(Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture)));
			}
		}
		/// <summary>
		/// Each change is written to the file at once, whereas Unity writes to disk on Save or when
		/// the application quits.
		/// </summary>
		static void Set(string key, object value) { Values[key] = value; Save(); }
		public static void Save() { File.WriteAllLines(FilePath, Lines); }
		public static void Reload() { s_values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; internal set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }
	}

	// Reads Assets/Resources/<path>.<ext>: a text file is a TextAsset, an image a blank Texture2D.
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string dir = System.IO.Path.Combine(Application.dataPath, "Resources");
			string full = System.IO.Path.Combine(dir, path);
			string file = File.Exists(full) ? full : Directory.Exists(System.IO.Path.GetDirectoryName(full))
				? Directory.GetFiles(System.IO.Path.GetDirectoryName(full), System.IO.Path.GetFileName(full) + ".*").FirstOrDefault() : null;
			if (file == null) return null;
			// Any file asked for as a Texture comes back as a blank 1x1 Texture2D that carries
			// only the file's name, not the pixels Unity would load.
			if (typeof(Texture).IsAssignableFrom(type)) return new Texture2D(1, 1) { name = System.IO.Path.GetFileNameWithoutExtension(file) };
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			return new TextAsset { name = System.IO.Path.GetFileNameWithoutExtension(file), text = File.ReadAllText(file) };
		}
		/// <summary>
		/// This does nothing here, where Unity frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object asset) { }
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		public void AddField(string name, string value) { m_fields.Add(new KeyValuePair<string, string>(name, value)); }
		public void AddField(string name, int value) { AddField(name, value.ToString()); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); } }
	}

	// The request is made when the WWW is created, so that a run does not hang on the machine's clock.
	// UNITY_WWW_REDIRECT="host=http://127.0.0.1:port[;host2=...]" points a host that the code names at
	// this machine; any other host is out of reach, as this machine has no other network.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public string url { get; private set; }
		public string text { get; private set; } = "";
		public string error { get; private set; }
		/// <summary>
		/// Unlike Unity's WWW, which downloads in the background, the request has finished by the
		/// time the constructor returns, so isDone is always true and progress always 1.
		/// </summary>
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text ?? ""); } }
		/// <summary>
		/// This is always a new blank 1x1 texture, not the downloaded image as in Unity.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(1, 1); } }

		public WWW(string url) : this(url, (WWWForm)null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			string target = Redirect(url);
			if (target == null) { error = "Could not resolve host: " + new Uri(url).Host; return; }
			try
			{
				HttpResponseMessage r = form == null ? s_client.GetAsync(target).Result
					: s_client.PostAsync(target, new FormUrlEncodedContent(form.m_fields)).Result;
				text = r.Content.ReadAsStringAsync().Result;
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = (e.InnerException ?? e).Message; }
		}

		static string Redirect(string url)
		{
			Uri u = new Uri(url);
			if (u.IsLoopback) return url;
			string setting = Environment.GetEnvironmentVariable("UNITY_WWW_REDIRECT") ?? "";
			foreach (string pair in setting.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0 && pair.Substring(0, eq) == u.Host)
					return pair.Substring(eq + 1).TrimEnd('/') + u.PathAndQuery;
			}
			return null;
		}
		public void Dispose() { }
	}

	public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
	public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

	// Video plays at once and ends.
	public static class Handheld
	{
		/// <summary>
		/// This returns at once without showing anything, where Unity plays the video full screen.
		/// </summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Console.WriteLine("[Handheld] PlayFullScreenMovie " + path);
			return true;
		}
	}

	namespace SocialPlatforms
	{
		public interface ILocalUser
		{
			bool authenticated { get; }
			string userName { get; }
			string id { get; }
			void Authenticate(Action<bool> callback);
		}
	}

	// Game Center: a sign-in succeeds as one local player; the progress that the game reports is logged.
	public static class Social
	{
		class LocalUser : SocialPlatforms.ILocalUser
		{
			public bool authenticated { get; private set; }
			public string userName { get { return "Player"; } }
			public string id { get { return "local"; } }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		static readonly LocalUser s_user = new LocalUser();
		public static SocialPlatforms.ILocalUser localUser { get { return s_user; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("[GameCenter] ReportProgress " + achievementID + " " + progress);
			if (callback != null) callback(true);
		}
		public static void ShowAchievementsUI() { Console.WriteLine("[GameCenter] ShowAchievementsUI"); }
	}

	public static class RenderSettings
	{
		public static Color ambientLight { get; set; } = new Color(0.2f, 0.2f, 0.2f, 1f);
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// This draws nothing here, and neither do the other Gizmos and Debug draw calls; Unity
		/// draws them in the Scene view.
		/// </summary>
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 a, Vector3 b) { }
	}

	// Asset bundles: nothing is downloaded; a bundle holds what the host's scene registers in it.
	public class AssetBundle : Object
	{
		public readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();
		public Object Load(string name) { Object o; return Assets.TryGetValue(name, out o) ? o : null; }
		/// <summary>
		/// The type is ignored here, whereas Unity returns only an asset of that type.
		/// </summary>
		public Object Load(string name, Type type) { return Load(name); }
		/// <summary>
		/// The request completes at once with the asset already set, unlike Unity's background
		/// load.
		/// </summary>
		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest { asset = Load(name, type) }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
	public class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}
}
