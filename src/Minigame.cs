using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class Minigame : MonoBehaviour
{
	public const float CAMERA_FOLLOW_DIST_NORMAL = 6f;
	public const float CAMERA_FOLLOW_DIST_SUPER = 10f;
	public const float BIG_CURL_MINIMUM = 0.95f;
	
	public MinigameGUI minigameGUI;
	public SpinnerSequence m_spinnerManager;
	public GamesSourceFiles gamesSourceFiles;
	public MinigameData m_minigames_data;
	public MinigameTest m_test_minigame;
	
	private List<MinigameChallenge> m_minigames = new List<MinigameChallenge>();
	private MinigameChallenge m_curr_minigame;
	private GameObject m_curr_ball;
	private int m_current_try;
	private bool m_game_ended;
	private float m_d_fps_timer = 1f, m_d_fps_last_time;
	private int m_d_fps_counter;
	private int m_current_time;
	private static bool m_next_chance_called = false;
	
	public MinigameChallenge CurrentMinigame
	{
		get { return m_curr_minigame; }
	}
	
	public WallMinigameData WallData
	{
		get { return m_minigames_data.m_wall_data; }
	}
	public BucketMinigameData BucketData
	{
		get { return m_minigames_data.m_bucketData; }
	}
	public ShootingMinigameData ShootingData
	{
		get { return m_minigames_data.m_shootingData; }
	}
	
	public MinigameGUI GUIManager
	{
		get { return minigameGUI; }
	}
	public SpinnerSequence SpinnerManager
	{
		get { return m_spinnerManager; }
		set { m_spinnerManager = value; }
	}
	
	public MinigameTest TestUnit
	{
		get { return m_test_minigame; }
	}
	
	public int CurrentTry
	{
		get { return m_current_try; }
	}
	
	public float GetCurlScoreModifier
	{
		get { return CurrentMinigame.m_drill_modifier_values.m_curl_score_modifier < 0 ? 0.4f : CurrentMinigame.m_drill_modifier_values.m_curl_score_modifier; }
	}
	public float CurlScoreModifier
	{
		get { return GetCurlScoreModifier * GameData.PlayerControl.CurlApplied; }
	}
	
	public bool GameEnded
	{
		get { return m_game_ended; }
	}
	
	public static bool NextChanceCalled
	{
		get { return m_next_chance_called; }
		set { m_next_chance_called = value; }
	}
	
	#region kick_assist
	private static bool m_superControlActive = false;
	public static bool IsSuperControlActive
	{
		get { return m_superControlActive; }
		set { m_superControlActive = value; }
	}
	#endregion
	
	public delegate void HandleMinigameWillStart();
	public static event HandleMinigameWillStart MinigameWillStart;
	
	public delegate void HandleMinigameReady();
	public static event HandleMinigameReady MinigameReadyEvent;
	
	public delegate void HandleNewChanceWillStart();
	public static event HandleNewChanceWillStart NewChanceWillStartEvent;
	
	public delegate void HandleMinigameFinished();
	public static event HandleMinigameFinished MinigameFinished;
	
	public delegate void HandleSuperControlChanged(float newRate);
	public static event HandleSuperControlChanged SuperControlChangedEvent;
	
	void Awake()
	{
		GameData.CheckInstance();
		
		GameData.MinigameObject = this;
		GameData.EndShotFunction = ShootEnd;
		
		InitializeGameFromSource();
		SetupMinigame( GameData.MinigameData);
	}
	
	void OnEnable()
	{
		MinigameChallenge.BlastPhaseEnable += BlastPhaseEnabled;
		SoccerBall.BallFirstCollision += BallFirstCollisionDelegate;
		QuitGame.WillQuitGame += WillQuitGame;
		TutorialView.WillShowEvent += TutorialWillShow;
		TutorialView.WillHideEvent += TutorialWillHide;
	}
	
	void OnDisable()
	{
		MinigameChallenge.BlastPhaseEnable -= BlastPhaseEnabled;
		SoccerBall.BallFirstCollision -= BallFirstCollisionDelegate;
		QuitGame.WillQuitGame -= WillQuitGame;
		TutorialView.WillShowEvent -= TutorialWillShow;
		TutorialView.WillHideEvent -= TutorialWillHide;
		
		Reset();
	}
	
	void Start()
	{
		m_curr_ball = GameData.Ball.gameObject;
		
		InitializeMinigame();
	}
	
	public void InitializeMinigame()
	{
		StartCoroutine(StartMinigame());
	}
	
	public void TryAgain()
	{
		Reset();
		SetupMinigame(GameData.MinigameData);
		InitializeMinigame();
	}
	
	private void WillQuitGame()
	{
		if (GameData.MinigameObject.CurrentMinigame != null)
		{
			GameData.GUIManager.ShowLoadingScreen();
			EndScreenManager.Instance.StopEndScreenEvent();
		}
	}
	
	public void Reset()
	{
		if(CurrentMinigame != null)
		{
			CurrentMinigame.Reset();
		}
		
		GUIManager.IsDisplayed = false;
		GameData.PauseTimeScale = 1.0f;
		
		if (GameData.Ball != null) GameData.Ball.Reset();
		
		m_game_ended = false;
		m_next_chance_called = false;
	}

	void BallFirstCollisionDelegate(Collision collission)
	{
		SuperControlRate(1.0f);
		if (CurrentMinigame != null)
			CurrentMinigame.BallFirstCollision(collission);
	}
	
	// Update is called once per frame
	void Update()
	{
		TrackTime();
	}
	
	void TrackTime()
	{
		float t = Time.realtimeSinceStartup;
		m_d_fps_timer -= t - m_d_fps_last_time;
		m_d_fps_last_time = t;
		
		++m_d_fps_counter;
		if (m_d_fps_timer <= 0)
		{
			m_current_time++;
			SecondHasPassed();
			
			m_d_fps_counter = 0;
			m_d_fps_timer += 1f;
			if (m_d_fps_timer <= 0) m_d_fps_timer = 1f;
		}
	}
	
	void FixedUpdate()
	{
		if(CurrentMinigame != null)
		{
			CurrentMinigame.FixedUpdate();
		}
	}
	
	void InitializeGameFromSource()
	{
		if (GameData.DebugMode)
		{
			return;
		}

		GameData.MinigameData = gamesSourceFiles.GetFile(GameData.SelectedGame);
	}
	
	IEnumerator PlayVideo()
	{
		if(GameData.ShouldPlayVideo)
		{
			Screen.orientation = ScreenOrientation.Landscape;
			Handheld.PlayFullScreenMovie(CurrentMinigame.Name + ".mov", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);
			
			yield return StartCoroutine(GameData.WaitSeconds(0.8f));
		}
		
		GameData.Instance.PauseGame(false);
		yield return true;
	}
	
	private bool ImportMinigameFromJson(string json)
	{
		Debug.Log("importing from json = "+json);
		
		MinigameChallenge current_minigame = TestUnit.CurrentTest;
		
		var readerSettings = new JsonFx.Json.JsonReaderSettings();
		readerSettings.TypeHintName = "__type";
		readerSettings.AllowNullValueTypes = true;
		readerSettings.AllowUnquotedObjectKeys = true;
		
		var reader = new JsonFx.Json.JsonReader(json, readerSettings);
		var obj = reader.Deserialize();
		#if !NETFX_CORE
		Dictionary<string, object> dict = null;
		if (obj is Dictionary<string, object>) dict = (Dictionary<string, object>)obj;
		#else
		Dictionary<string, object> dict = obj as Dictionary<string, object>;
		#endif
		
		if (dict == null)
		{
			Debug.LogError("invalid result json string");
			return false;
		}
		
		object itemData = null;
		foreach(KeyValuePair<string, object> kvp in dict)
		{
			if (kvp.Value == null) continue;
			
			if (kvp.Key == "ItemKey")
			{
				continue;
			}
			else if (kvp.Key == "ItemData")
			{
				#if !NETFX_CORE
				foreach(KeyValuePair<string, object> kvp_data in (Dictionary<string, object>)kvp.Value)
				{
					if (kvp_data.Value == null || kvp_data.Value.ToString() == string.Empty) continue;
					else if (kvp_data.Key.ToLower() == "minigame_type")
				#else
				foreach (KeyValuePair<string, object> kvp_data in (kvp.Value as Dictionary<string, object>))
				{
					if (kvp_data.Value == null || (kvp_data.Value as string) == string.Empty) continue;
					else if ((kvp_data.Key as string).ToLower() == "minigame_type")
				#endif
					{
						if ((kvp_data.Value as string).ToLower() == current_minigame.GetJsonTypeID())
						{
							itemData = kvp.Value;
						}
						else
						{
							Debug.LogError("ABORTING... trying to import a <"+((string)kvp_data.Value).ToLower()+"> minigame into a <"+ current_minigame.GetJsonTypeID() + "> one");
							return false;
						}
						
						break;
					}
				}
			}
		}
		
		if (itemData != null)
		{
			#if !NETFX_CORE
			Debug.Log("importing minigame...");
			current_minigame.AssignSetupDictionary((Dictionary<string, object>)itemData);
			#else
			Debug.Log("importing minigame...");
			current_minigame.AssignSetupDictionary(itemData as Dictionary<string, object>);
			#endif
			current_minigame.SetupMinigame();
		}
		
		return true;
	}
	
	public void ExportToFile(string filename)
	{
		Debug.Log("=== EXPORT TO FILE "+filename+" ===");
		
		string file_path = Application.dataPath + "/GameSourceFiles/" + filename + ".txt";
		
		MinigameChallenge current_minigame = TestUnit.CurrentTest;

		Dictionary<string, object> allData = new Dictionary<string, object>();
		Dictionary<string, object> minigameData = current_minigame.ExportMinigame();
		allData.Add( "ItemData", minigameData );
		
		FileStream fs = File.Create(file_path);
		string json = JsonFx.Json.JsonWriter.Serialize(allData);
		Debug.Log("writing json = "+json);
		AddText(fs, json+ "\r\n");
		fs.Close();
		
		Debug.Log("=== EXPORT TO FILE DONE ===");
	}
	
	public void ImportFromFile(string filename)
	{
		Debug.Log("=== IMPORT FROM FILE "+filename+" ===");
		
		StreamReader sr = new StreamReader(Application.dataPath + "/GameSourceFiles/" + filename + ".txt");
		string json = sr.ReadLine();
		sr.Close();
		
		if(ImportMinigameFromJson(json))
		{
			Debug.Log("=== IMPORT FROM FILE SUCCESS ===");
		}
		else
		{
			Debug.Log("=== IMPORT FROM FILE ERROR ===");
		}
	}
	
	public void SetupMinigame(string json)
	{
		if (json != null && json != string.Empty)
		{
			var readerSettings = new JsonFx.Json.JsonReaderSettings();
			readerSettings.TypeHintName = "__type";
			readerSettings.AllowNullValueTypes = true;
			readerSettings.AllowUnquotedObjectKeys = true;
			
			var reader = new JsonFx.Json.JsonReader(json, readerSettings);
			var dict = (Dictionary<string, object>)reader.Deserialize();
			
			if (dict == null)
			{
				Debug.LogError("invalid json string = "+json);
				this.enabled = false;
				return;
			}
			
			m_minigames.Clear();

			MinigameChallenge minigame;
			
			foreach(KeyValuePair<string, object> kvp in dict)
			{
				if (kvp.Value != null && kvp.Value is Dictionary<string, object>)
				{
					minigame = null; 
					
					Dictionary<string, object> itemData = (Dictionary<string, object>)kvp.Value;
					
					foreach(KeyValuePair<string, object> kvp_data in itemData)
					{
						if (kvp_data.Value == null || kvp_data.Value.ToString().Equals(string.Empty)) continue;
						
						else if (kvp_data.Key.ToLower() == "minigame_type")
						{
							if (m_curr_minigame == null)
							{
								minigame = MinigameChallenge.CreateMinigame((string)kvp_data.Value);
							}
							else
							{
								minigame = m_curr_minigame;
							}
							
							if (minigame == null)
							{
								Debug.LogError("no minigame found with type = "+(string)kvp_data.Value);
								break;
							}
						}
					}
					
					if (minigame != null)
					{
						minigame.Name = kvp.Key;

						minigame.AssignSetupDictionary(itemData);
						
						minigame.SetupMinigame();
						
						m_minigames.Add(minigame);						
					}
				}
			}
		}
		else
		{
			Debug.LogWarning("Minigame needs a json TextAsset, using editor values for the current minigame");
			m_test_minigame.CurrentTest.FinalizeParameters();
			m_test_minigame.CurrentTest.SaveSetupDictionary();
			m_minigames.Add(m_test_minigame.CurrentTest);
		}
	}

	IEnumerator StartMinigame()
	{
		GameData.Instance.PauseGame(true);
		MinigameGUI.GUIEnabled(false);
		
		PowerUpManager.Instance.Refresh();		
		yield return StartCoroutine(GUIManager.PowerUpScreen());
		
		if (!StartNextMinigame())
		{
			Debug.LogError("there's no minigame to start");
			yield break;
		}
		
		GameData.LastGameMode = CurrentMinigame.m_gameMode;
		PlayerManager.SendFeedback("Started "+ GameData.SelectedGame, "", "");
		
		if (MinigameWillStart != null)
			MinigameWillStart();
		
		GenerateShootingChance();
		
		yield return StartCoroutine(GUIManager.FireIntroEvent());
	
		GameData.Instance.PauseGame(false);
		GUIManager.AnimateFadePlane(false);
		
		DisplayHUD();
		
		CurrentMinigame.FinalizeGameSettings();
		
		if (MinigameReadyEvent != null)
			MinigameReadyEvent();
	}
	
	bool StartNextMinigame()
	{
		if (m_minigames.Count > 0)
		{
			if (m_curr_minigame != null) 
			{
				m_curr_minigame.Finish();
			}
			
			m_curr_minigame = m_minigames[0];
			m_minigames.RemoveAt(0);
			
			m_current_try = 0;
			
			m_curr_minigame.StartMinigame();
			
			return true;
		}
		
		return false;
	}
	
	public void DisplayHUD()
	{
		if (!GUIManager.IsDisplayed)
		{
			MinigameGUI.GUIEnabled(true);
			
			GUIManager.ShowScorePanel(true, CurrentMinigame.CurrentMultiplier > 1);
			GUIManager.SetMultiplierIcon(CurrentMinigame.CurrentMultiplier, true);
			
			if(CurrentMinigame.CurrentLevel() != null && CurrentMinigame.CurrentLevel().IsRoundBased)
			{
				GUIManager.ShowShotsPanel(true, CurrentMinigame.CurrentShield > 0);
			}
			else if(CurrentMinigame.m_time_limit <= 0 || CurrentMinigame.m_lives > 0)
			{
				GUIManager.ShowLifePanel(true, CurrentMinigame.CurrentShield > 0);
				CurrentMinigame.CheckLivesSystem();
			}
			
			
			if(CurrentMinigame.m_time_limit > 0)
			{
				CurrentMinigame.CheckTimeSystem(true);
				GUIManager.ShowTimerPanel(true);
				
				if (CurrentMinigame.UsingRushMode)
				{
					GUIManager.RushScoreText = CurrentMinigame.RushMaxScore.ToString("#,##0");
					GUIManager.ShowRushPanel(true);
				}
			}
			if(CurrentMinigame.CurrentShield > 0)
			{
				CurrentMinigame.BringShields();
			}
			GUIManager.ShowGUIGameButtons(true);
			
			CurrentMinigame.DisplayGUI();
			
			GUIManager.IsDisplayed = true;
		}
	}

	void GenerateShootingChance()
	{
		if (m_curr_ball != null)
		{
			m_curr_ball.rigidbody.isKinematic = false;
		}
		
		m_curr_ball.SetActive(true);
		GameData.Ball.enabled = true;
		GameData.PlayerControl.Reset();
		GameData.Ball.Reset();
		
		m_next_chance_called = false;
		
		GameData.Ball.OnBooster += CurrentMinigame.BallSpeedUpDelegate;
		GameData.Ball.OnSlowDown += CurrentMinigame.BallSlowDownDelegate;
		
		Vector3 ball_position = CurrentMinigame.GenerateShootingPosition();
		ball_position.y = 0.6f;
		
		CurrentMinigame.AdditionalGameLevelBehaviours();
		
		Vector3 target = CurrentMinigame.TargetPosition;
		Vector3 relative_direction = (ball_position - target).normalized;
		relative_direction.y = 0;
		
		GameData.Player.transform.position = new Vector3(ball_position.x, CurrentMinigame.m_ball_player_offset.y, ball_position.z)
 											 - CurrentMinigame.m_ball_player_offset.x * relative_direction
 											 - CurrentMinigame.m_ball_player_offset.z * Vector3.Cross(Vector3.up, relative_direction);
		
		m_curr_ball.transform.position = ball_position;
		GameData.Player.Reset();

		if (CurrentMinigame.LookTarget && CurrentMinigame.ResetPlayerCameraDirection()) GameData.GameCamera.LookAt(new Vector3(target.x, GameData.CameraTransform.position.y, target.z));
		
		CurrentMinigame.GenerateNewAttempt();
		
		if (CurrentMinigame.m_gameMode != GAME_MODE.TUTORIAL)
		{
			PlayerManager.TrophyUnlocked(Achievement.TROPHY.Rookie);
		}
	}
	
	public void EndMinigame()
	{
		if (!m_game_ended)
		{
			m_game_ended = true;
			
			PlayerManager.GetCurrentGame().IncreaseTimesPlayed();
			
			CurrentMinigame.GameEnded();
			
			switch(CurrentMinigame.m_gameMode)
			{
				#region NORMAL
				case GAME_MODE.NORMAL:
				{
					GameData.PlayerStats.IncreaseGamesPlayed();
					GameData.PlayerStats.AddScore(m_curr_minigame.Name, m_curr_minigame.Score);
					
					CheckMedals();
					UnlockPowerUpsWithScore();
					
					GameData.PlayerStats.NextLevelPowerUp();
					
					#if !NETFX_CORE
					if (PlayerPrefs.HasKey("first_time") == false)
					#else
					if (!PlayerPrefs.HasKey("first_time"))
					#endif
					{
						GameData.PlayerStats.FirstTimePlayed();
					}
					
					GameData.PlayerStats.SaveData();
					
					break;
				}
				#endregion
				
				#region TUTORIAL
				case GAME_MODE.TUTORIAL:
				{
					MinigameWall currentMinigame;
					#if !NETFX_CORE
					currentMinigame = (MinigameWall)CurrentMinigame;
					#else
					currentMinigame = (CurrentMinigame as MinigameWall);
					#endif
					GUIManager.ShowTutorialResult( currentMinigame.CurrentTutorial().successMessage, Color.white, 0, true);
					Tutorial.SetTutorialPassed();
					
					break;
				}
				#endregion
				
				#region PRACTICE
				case GAME_MODE.PRACTICE:
				{
					break;
				}
				#endregion
			}
			
			if (MinigameFinished != null)
				MinigameFinished();
			
			GameData.LastGameMode = CurrentMinigame.m_gameMode;
			GameData.EndShot(true);
		}
	}
	
	private static void AddText(FileStream fs, string value)
	{
		byte[] info = new System.Text.UTF8Encoding(true).GetBytes(value);
		fs.Write(info, 0, info.Length);
	}
	
	public bool TargetHit(Minigame_TargetTrigger trigger)
	{
		if (CurrentMinigame.TargetHit(trigger) == false )
		{
			Debug.Log("invalid target hit");
			return false;
		}
		
		CurrentMinigame.OnValidHit();
		
		return true;
	}
	
	public void NextChance()
	{
		if (m_next_chance_called)
		{
			return;
		}
		m_next_chance_called = true;
		
		CurrentMinigame.NextChance(0);
	}
	
	public void FinishCurrentChance()
	{
		CurrentMinigame.FinishCurrentChance();
	}

	public void ShootEnd()
	{
		GameData.GUIManager.ShowBonus();
		if(CurrentMinigame.OnShootEnd())
		{
			CurrentMinigame.OnValidHit();
		}
		
		m_current_try++;
		
		if ( CurrentMinigame.MinigameEnd() ||
			!CurrentMinigame.UsingTimeLimit && !CurrentMinigame.UsingLives && m_current_try >= CurrentMinigame.TotalTries ||
			CurrentMinigame.UsingTimeLimit && CurrentMinigame.m_time_limit < 0 && CurrentMinigame.ReadyToEnd() && CurrentMinigame.m_gameMode == GAME_MODE.NORMAL ||
			CurrentMinigame.UsingLives && CurrentMinigame.m_lives <= 0 ||
		    CurrentMinigame.UsingRushMode && CurrentMinigame.RushScoreReached)
		{
			EndMinigame();
		}
		else
		{
			SetNewChance();
		}
	}
	
	public void SetNewChance()
	{
		if (NewChanceWillStartEvent != null)
			NewChanceWillStartEvent();
		
		GenerateShootingChance();
	}
	
	public void SecondHasPassed()
	{
		if (CurrentMinigame != null && !GameData.IsPaused && CurrentMinigame.SecondHasPassed() && !GameData.PlayerControl.HasKicked())
		{
			EndMinigame();
		}
	}
	
	void OnDrawGizmos()
	{
		if (CurrentMinigame != null)
		{
			CurrentMinigame.OnDrawGizmos(this);
		}
		
		m_test_minigame.CurrentTest.OnDrawGizmos(this);
	}
	
	void BlastPhaseEnabled(bool bEnabled)
	{
		GameData.Ball.SetEffects(bEnabled == true ? SoccerBall.BALL_EFFECTS.FIREBALL : SoccerBall.BALL_EFFECTS.NONE);
	}
	
	private void CheckMedals()
	{
		if(GameData.PlayerStats.CurrentGameInfo() == null) return;
		
		if(CurrentMinigame.WonMedal(MEDAL.GOLD))
			GameData.PlayerStats.CurrentGameInfo().SetMedal(MEDAL.GOLD); 
		else 
		if(CurrentMinigame.WonMedal(MEDAL.SILVER))
			GameData.PlayerStats.CurrentGameInfo().SetMedal(MEDAL.SILVER); 
		else 
		if(CurrentMinigame.WonMedal(MEDAL.BRONZE))
			GameData.PlayerStats.CurrentGameInfo().SetMedal(MEDAL.BRONZE); 
	}
	
	private void UnlockPowerUpsWithScore()
	{
		GameData.PlayerStats.CheckPowerUpUnlocks();
	}

	#region helper functions
	public static void BlockTouchInput(bool bBlock)
	{
		if (CR_TouchManager.IsInitialized)
			CR_TouchManager.IsActive = !bBlock;
	}

	public static void Pause(bool bPaused)
	{
		Minigame.BlockTouchInput(bPaused);
		GameData.Instance.PauseGame(bPaused);
	}

	public static bool GameInfoExists()
	{
		return (GameData.PlayerStats.CurrentGameInfo() != null);
	}
	
	public static void SuperControlRate(float rate)
	{
		GameData.MotionScale(rate);

		IsSuperControlActive = rate < 1f;
		
		if (SuperControlChangedEvent != null)
			SuperControlChangedEvent(rate);
	}
	#endregion
	
	#region tutorial
	private void TutorialWillShow()
	{
		BlockTouchInput(true);
		Pause(true);
	}
	
	private void TutorialWillHide()
	{
		BlockTouchInput(false);
		Pause(false);
	}
	#endregion
}
