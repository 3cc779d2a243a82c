/*
 * Lives as one persistent object: Awake keeps the first instance across scene loads and destroys
 * later copies, and CheckInstance builds one when none exists. Static fields carry the chosen
 * game, the drill's scene objects, and stadium and leaderboard data between scenes. LoadGame
 * passes through the wait level and loads the drill only once ShouldPlayVideo has been set.
 * PauseGame and MotionScale share PauseTimeScale, so unpausing returns to the current slow-motion
 * rate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The game's hub: the lasting object made by the boot scene. It holds the player's selection, moves
/// between the scenes, pauses the game and keeps what the scenes share.
/// </summary>
public class GameData : MonoBehaviour
{
	#region Types
	public enum GAME_LOCATION
	{
		TrainingCenter,
		ShootingDrills,
		PassingDrills,
		TacticsBoard,
		ClubHouse,
		VIPClub,
		MatchFitness,
		Stadium
	}

	public enum GAME_TYPE
	{
		Countdown,
		Knockout,
		Lifeline,
		Rush,
		Tutorial
	}

	public struct LeaderInfo
	{
		public GameObject m_GameObject;
		public string m_Id;
		public string m_Name;
		public long m_Score;
		public bool m_ThumbnailLoaded;
	}

	public class Thumbnail
	{
		private string m_id;
		private Texture m_texture;

		public string Id { get { return m_id; } }
		public Texture Texture { get { return m_texture; } }

		public void SetValues(string id, Texture texture)
		{
			m_id = id;
			m_texture = texture;
		}
	}
	#endregion

	#region Members
	private static GameData m_instance;

	private static GAME_LOCATION m_selectedGameLocation;
	private static GAME_TYPE m_selectedGameType;
	/// <summary>
	/// Null means the wait level has not decided yet; LoadGameThroughWaitLevel waits for any
	/// non-null value, and the property reads null as false.
	/// </summary>
	private static bool? m_shouldPlayVideo;
	private static bool m_isPaused;
	private static List<Thumbnail> m_thumbnails = new List<Thumbnail>();

	private int m_previousLevel;
	private bool m_hasIntroSeqOccured;
	private bool m_hasIntroSceneFinished;
	private bool m_firstEverBoot = true;
	private Dictionary<int, GAME_LOCATION> m_mapUpgrades = new Dictionary<int, GAME_LOCATION>();
	private List<GAME_LOCATION> m_locationsWithApptDue = new List<GAME_LOCATION>();

	public static GAME_MODE LastGameMode;
	public static string MinigameData = string.Empty;
	public static bool DebugMode = false;
	public static float PauseTimeScale = 1.0f;
	public static string VideoToPlay = string.Empty;

	// The drill's scene objects, set by each in its Awake
	public static SoccerBall Ball;
	public static SoccerPlayer Player;
	public static PlayerControlSystem PlayerControl;
	public static Minigame MinigameObject;
	public static MinigameGUI GUIManager;
	public static PathsController PathManager;
	public static StadiumHandler Stadium;
	public static StadiumManager StadiumObject;
	public static GameCamera GameCamera;
	public static Transform CameraTransform;
	public static System.Action EndShotFunction;

	// The stadium's assets
	public static bool IsHomeMatch = true;
	public static int StadiumID;
	public static string GoalkeeperID = "GK_1_Blue";
	public static string RpfcKitAssetName = "RiverPark_Home";

	// Facebook leaderboard
	public static string facebook_userID = string.Empty;
	public static string m_PlayerName = string.Empty;
	public static Texture m_MyPicture;
	public static string Scores;
	public static List<LeaderInfo> m_Leaders = new List<LeaderInfo>();
	public static int m_CurrentPosition;
	public static bool BeatFriend;
	#endregion

	#region Properties
	public static GameData Instance
	{
		get { return m_instance; }
	}

	public static PlayerManager PlayerStats
	{
		// PlayerManager sits on the same object as the hub, as CheckInstance adds both; this is
		// null before any hub exists.
		get { return m_instance != null ? m_instance.GetComponent<PlayerManager>() : null; }
	}

	public static GAME_LOCATION SelectedGameLocation
	{
		get { return m_selectedGameLocation; }
		set { m_selectedGameLocation = value; }
	}

	public static GAME_TYPE SelectedGameType
	{
		get { return m_selectedGameType; }
		set { m_selectedGameType = value; }
	}

	public static string SelectedGame
	{
		get { return GetGameName(m_selectedGameLocation, m_selectedGameType); }
	}

	public static MINIGAME_TYPE CurrentMinigameType
	{
		get
		{
			// Goes by the name's suffix: "rush_pass" is passing and "knockout_shoot" shooting,
			// while everything else, including "tutorial_wall" and an empty name, counts as a wall
			// drill.
			if (SelectedGame.EndsWith("_pass")) return MINIGAME_TYPE.PASSING;
			if (SelectedGame.EndsWith("_shoot")) return MINIGAME_TYPE.SHOOTING;
			return MINIGAME_TYPE.WALL;
		}
	}

	// Set by the wait level when it is done; the drill is loaded then.
	public static bool ShouldPlayVideo
	{
		get { return m_shouldPlayVideo == true; }
		set { m_shouldPlayVideo = value; }
	}

	public static bool IsPaused
	{
		get { return m_isPaused; }
	}

	public bool HasIntroSeqOccured
	{
		get { return m_hasIntroSeqOccured; }
		set { m_hasIntroSeqOccured = value; }
	}

	public bool HasIntroSceneFinished
	{
		get { return m_hasIntroSceneFinished; }
		set { m_hasIntroSceneFinished = value; }
	}

	public bool FirstEverBoot
	{
		get { return m_firstEverBoot; }
		set { m_firstEverBoot = value; }
	}

	public Dictionary<int, GAME_LOCATION> MapUpgrades
	{
		get { return m_mapUpgrades; }
	}

	public List<GAME_LOCATION> LocationsWithApptDue
	{
		get { return m_locationsWithApptDue; }
	}

	public bool IsCurrentApptDue { get; set; }
	#endregion

	#region Unity methods
	void Awake()
	{
		if (m_instance != null && m_instance != this)
		{
			// Any second copy removes itself, so the first hub and its state survive.
			Destroy(gameObject);
			return;
		}

		m_instance = this;
		DontDestroyOnLoad(gameObject);
	}
	#endregion

	#region Instance
	// Makes the hub when a scene starts without the boot scene before it.
	public static void CheckInstance()
	{
		if (m_instance == null)
		{
			GameObject go = new GameObject("GameData");
			// AddComponent runs GameData's Awake at once, which sets m_instance, so the hub is
			// usable as soon as this returns.
			go.AddComponent<PlayerManager>();
			go.AddComponent<GameData>();
		}
	}
	#endregion

	#region Games
	// Each drill location's games are named by mode and drill kind; the name is also the drill's file.
	// The key that marks a mode newly unlocked, which plays free until it is first played (PlayAgainCoins).
	public static string NewlyUnlockedKey(GAME_LOCATION gameLocation, GAME_TYPE gameType)
	{
		return gameLocation.ToString() + gameType.ToString() + "IsNewlyUnlocked";
	}

	public static string GetGameName(GAME_LOCATION gameLocation, GAME_TYPE gameType)
	{
		if (gameType == GAME_TYPE.Tutorial)
		{
			// Tutorials exist only for the wall: TrainingCenter or ShootingDrills give
			// "tutorial_wall", and any other location gives an empty name.
			return gameLocation == GAME_LOCATION.TrainingCenter || gameLocation == GAME_LOCATION.ShootingDrills ? "tutorial_wall" : string.Empty;
		}

		switch (gameLocation)
		{
			case GAME_LOCATION.ShootingDrills:
				// Example: Knockout gives "knockout_wall"; the suffix chosen here is what
				// CurrentMinigameType reads back.
				return gameType.ToString().ToLower() + "_wall";
			case GAME_LOCATION.PassingDrills:
				return gameType.ToString().ToLower() + "_pass";
			case GAME_LOCATION.TacticsBoard:
				return gameType.ToString().ToLower() + "_shoot";
			default:
				return string.Empty;
		}
	}

	public static string GetProperNameForLocation(GAME_LOCATION gameLocation)
	{
		switch (gameLocation)
		{
			case GAME_LOCATION.TrainingCenter: return "Training Centre";
			case GAME_LOCATION.ShootingDrills: return "Shooting Drills";
			case GAME_LOCATION.PassingDrills: return "Passing Drills";
			case GAME_LOCATION.TacticsBoard: return "Tactics Board";
			case GAME_LOCATION.ClubHouse: return "Club House";
			case GAME_LOCATION.VIPClub: return "VIP Club";
			case GAME_LOCATION.MatchFitness: return "Match Fitness";
			default: return gameLocation.ToString();
		}
	}

	public static string FormattedGameLocation(GAME_LOCATION gameLocation)
	{
		return GetProperNameForLocation(gameLocation).ToUpper();
	}

	public bool DoesGameLocationHaveApptDue(GAME_LOCATION gameLocation)
	{
		return m_locationsWithApptDue.Contains(gameLocation);
	}
	#endregion

	#region Scenes
	public IEnumerator LoadLevel(SCENES scene)
	{
		// Recorded before loading so LoadPreviousLevel can go back; going back records the level
		// being left, so two calls in a row toggle between two scenes.
		m_previousLevel = Application.loadedLevel;
		// The SCENES value is used as the build index, so its numbers must match the scenes' order
		// in the build.
		Application.LoadLevel((int)scene);
		yield return null;
	}

	public IEnumerator LoadPreviousLevel()
	{
		yield return StartCoroutine(LoadLevel((SCENES)m_previousLevel));
	}

	public void LoadGame(GAME_LOCATION gameLocation, GAME_TYPE gameType)
	{
		SelectedGameLocation = gameLocation;
		SelectedGameType = gameType;
		StartCoroutine(LoadGameThroughWaitLevel());
	}

	// The wait level shows its tips; when it has decided on the video, the drill is loaded.
	private IEnumerator LoadGameThroughWaitLevel()
	{
		// Cleared before the wait level loads, so a decision left from an earlier load can't skip
		// the wait; the loop below polls once per frame until something sets it.
		m_shouldPlayVideo = null;
		yield return StartCoroutine(LoadLevel(SCENES.WAIT_LEVEL));

		while (m_shouldPlayVideo == null)
		{
			yield return null;
		}

		yield return StartCoroutine(LoadLevel(SCENES.GAME_LEVEL));
	}

	public IEnumerator QuitGame(SCENES scene)
	{
		// Unpausing first restores the time scale, which would otherwise stay at 0 in the next
		// scene.
		PauseGame(false);
		yield return StartCoroutine(LoadLevel(scene));
	}
	#endregion

	#region Time
	public void PauseGame(bool paused)
	{
		m_isPaused = paused;
		// Example: after MotionScale(0.5), pausing sets 0 and unpausing brings back 0.5, not 1.
		Time.timeScale = paused ? 0f : PauseTimeScale;
	}

	// Slows the game down (or back to normal); a pause keeps the rate to come back to.
	public static void MotionScale(float rate)
	{
		PauseTimeScale = rate;
		if (!m_isPaused)
		{
			Time.timeScale = rate;
		}
	}

	// Waits in real time, so it runs while the game is paused.
	public static IEnumerator WaitSeconds(float seconds)
	{
		// realtimeSinceStartup ignores Time.timeScale, unlike the WaitForSeconds used by
		// EndShotAfter.
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}
	#endregion

	#region Shots
	// The shot is over: the drill goes on to its next chance, or, at its end, the end screen comes.
	public static void EndShot(bool isGameEnded)
	{
		// A finished drill goes to the end screen, which must be in the scene; otherwise the
		// drill's EndShotFunction runs, and nothing happens if none is set.
		if (isGameEnded)
		{
			EndScreenManager.Instance.StartEndScreenEvent();
		}
		else if (EndShotFunction != null)
		{
			EndShotFunction();
		}
	}

	public static void EndShotWithDelay(bool isGameEnded, float delay)
	{
		// m_instance must be set, since the coroutine runs on the hub.
		m_instance.StartCoroutine(EndShotAfter(isGameEnded, delay));
	}

	private static IEnumerator EndShotAfter(bool isGameEnded, float delay)
	{
		// WaitForSeconds counts scaled time: a delay of 2 under MotionScale(0.5) takes about 4
		// real seconds, and it does not advance while paused.
		yield return new WaitForSeconds(delay);
		EndShot(isGameEnded);
	}

	// The drills are played in one half: nothing is turned round.
	public static void HalfTimeRotation(Transform target) { }

	public static Vector3 HalfTimeRotation(Vector3 position)
	{
		return position;
	}
	#endregion

	#region Helpers
	public static string FormatScore(int score)
	{
		// Example: 1234567 gives "1,234,567" and 0 gives "0", using the current culture's group
		// separator.
		return score.ToString("#,##0");
	}

	public static void AnimateBarToValue(UIProgressBar bar, float value, float time)
	{
		// Starts from the bar's present value and clamps the target into 0..1, so a value of 1.4
		// just fills the bar.
		iTween.ValueTo(bar.gameObject, iTween.Hash("from", bar.Value, "to", Mathf.Clamp01(value), "time", time,
			"onupdate", (System.Action<object>)((x) => { bar.Value = (float)x; })));
	}

	public static bool ProbabilityTest(float probability)
	{
		// Random.value lies in 0..1, so 0.25 passes about a quarter of the time and 0 never
		// passes.
		return Random.value < probability;
	}
	#endregion

	#region Leaderboard
	public static void SetPosition(int position)
	{
		// Only a known earlier rank (above 0) followed by a lower one counts: 5 then 3 gives true,
		// while 0 then 3 gives false.
		BeatFriend = m_CurrentPosition > 0 && position < m_CurrentPosition;
		m_CurrentPosition = position;
	}

	public static int isPresentInLeaderBoard(string id)
	{
		for (int i = 0; i < m_Leaders.Count; i++)
		{
			// Gives the index of the first entry with that id, or -1 when none matches.
			if (m_Leaders[i].m_Id == id)
				return i;
		}
		return -1;
	}

	public static void AddThumbnail(Thumbnail thumbnail)
	{
		// Any older thumbnail with the same id is dropped first, so each id keeps only its latest
		// texture.
		m_thumbnails.RemoveAll(t => t.Id == thumbnail.Id);
		m_thumbnails.Add(thumbnail);
	}

	public static Texture getThumbnail(string id)
	{
		Thumbnail thumbnail = m_thumbnails.Find(t => t.Id == id);
		return thumbnail != null ? thumbnail.Texture : null;
	}
	#endregion
}
