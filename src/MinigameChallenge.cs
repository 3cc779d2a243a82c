/*
 * Holds one drill's definition and the state of its current run. AssignSetupDictionary copies a
 * key/value definition, SetupMinigame hands each key to the base or the drill's reader and then
 * records the starting values, and ExportMinigame writes those starting values back out.
 * StartMinigame restores the run state from them, applies bought power-ups and then calls Start.
 * During play, GenerateNewAttempt, OnValidHit, ScoreTarget and OnShootEnd move the score, streak,
 * blast charge, shield, multiplier and lives, while SecondHasPassed drives the clock. The HUD is
 * updated through GameData.GUIManager and through static events.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The base of every drill (wall, shooting, passing): its setup from the drill definition file, the flow of
/// its shots and the rules that its score rests on: plain, curl, streak and rush parts, the multiplier, the
/// shield, lives, the time limit, rounds, the blast phase and the medals.
/// </summary>
[Serializable]
public class MinigameChallenge : UnityEngine.Object
{
	#region Constants
	public const int MAX_MULTIPLIER = 9;
	public const int MAX_SHIELD = 3;
	public const int MAX_LIVES = 5;
	public const int STREAK_BONUS = 50;
	public const int RUSH_SECOND_BONUS = 100;
	public const int BLAST_PHASE_SHOTS = 3;
	/// <summary>
	/// Used when the definition has no curl_score_modifier key, and exported as it stands.
	/// </summary>
	private const float DEFAULT_CURL_SCORE_MODIFIER = -1f;
	#endregion

	#region Types
	[Serializable]
	public class DrillModifierValues
	{
		public float m_curl_score_modifier = DEFAULT_CURL_SCORE_MODIFIER;
	}

	public delegate void HandleBlastPhaseEnable(bool bEnabled);
	/// <summary>
	/// The events are static, so every listener hears every drill instance.
	/// </summary>
	public static event HandleBlastPhaseEnable BlastPhaseEnable;

	/// <summary>
	/// Carries the blast charge against the number that triggers the phase; the phase reports full
	/// when it starts and 0 when it ends.
	/// </summary>
	public delegate void HandleBlastPhaseChanged(float current, int max);
	public static event HandleBlastPhaseChanged BlastPhaseChanged;

	public delegate void HandleShieldHasChanged(int currentShield);
	public static event HandleShieldHasChanged ShieldHasChanged;

	/// <summary>
	/// Raised at most once per run, with the bonus the remaining seconds earned.
	/// </summary>
	public delegate void HandleRushCompleted(int rushBonus);
	public static event HandleRushCompleted RushModeCompleted;

	/// <summary>
	/// Carries the points still missing to the rush target after each score change below it.
	/// </summary>
	public delegate void HandleRushRemaining(int remainingScore);
	public static event HandleRushRemaining RushRemaining;
	#endregion

	#region Members
	protected MINIGAME_TYPE m_type;
	protected string m_name = string.Empty;
	public GAME_MODE m_gameMode = GAME_MODE.NORMAL;
	public int m_time_limit;
	public int m_lives;
	protected int m_total_tries;
	protected int m_bronze_score;
	protected int m_silver_score;
	protected int m_gold_score;
	protected int m_rush_score;
	/// <summary>
	/// 1 means no multiplier; LoseMultiplier drops straight back to 1, not down one step.
	/// </summary>
	protected int m_current_multiplier = 1;
	protected int m_current_shield;
	protected DIFFICULTY m_current_difficulty = DIFFICULTY.NONE;
	protected DifficultyManager m_difficultyManager = new DifficultyManager();
	protected bool m_rounds_panel_setup;
	protected float m_energy_consumption;
	public Vector3 m_ball_player_offset = new Vector3(0.6f, 0f, 0.3f);
	public DrillModifierValues m_drill_modifier_values = new DrillModifierValues();

	/// <summary>
	/// The definition this drill was built from; SaveSetupDictionary replaces it with a fresh
	/// export.
	/// </summary>
	private Dictionary<string, object> m_setup = new Dictionary<string, object>();
	/// <summary>
	/// The starting values that KeepInitialValues records; StartMinigame restores the run from
	/// them, and UsingLives and UsingTimeLimit read them, so a mode stays known when the running
	/// counter reaches 0.
	/// </summary>
	private int m_initial_time_limit;
	private int m_initial_lives;
	private int m_initial_multiplier = 1;
	private int m_initial_shield;
	private int m_initial_total_tries;

	/// <summary>
	/// The four parts of Score, kept apart so the HUD can show each bonus.
	/// </summary>
	private int m_plainScore;
	private int m_curlScore;
	private int m_streakScore;
	private int m_rushBonus;
	private int m_streak;
	private bool m_hitThisShot;
	/// <summary>
	/// False before the first attempt, so the first GenerateNewAttempt is not counted as a miss.
	/// </summary>
	private bool m_shotTaken;
	private bool m_timerRunning;
	private bool m_timerSound;
	private bool m_rushCompleted;
	private int m_blastCharge;
	private int m_blastShotsLeft;
	private bool m_blastPhaseOn;
	private bool m_cameraDirectionSet;
	private Vector3 m_playerPosition;
	private bool m_isEndScreenShown;
	#endregion

	#region Constructor
	public MinigameChallenge() { }

	/// <summary>
	/// The type is matched without regard to case; an unknown type gives null, and a null type
	/// throws on ToLower.
	/// </summary>
	public static MinigameChallenge CreateMinigame(string type)
	{
		switch (type.ToLower())
		{
			case "wall": return new MinigameWall();
			case "shooting": return new MinigameShooting();
			case "passing": return new MinigamePassing();
			default: return null;
		}
	}

	/// <summary>
	/// The reverse of CreateMinigame; any type other than shooting or passing is written as wall.
	/// </summary>
	public string GetJsonTypeID()
	{
		switch (m_type)
		{
			case MINIGAME_TYPE.SHOOTING: return "shooting";
			case MINIGAME_TYPE.PASSING: return "passing";
			default: return "wall";
		}
	}
	#endregion

	#region Properties
	public string Name { get { return m_name; } set { m_name = value; } }
	public MINIGAME_TYPE Type { get { return m_type; } }
	public GameData.GAME_TYPE GameType { get { return GameData.SelectedGameType; } }

	/// <summary>
	/// The rush bonus is part of the sum, so once the rush completes its bonus counts toward the
	/// medals.
	/// </summary>
	public int Score { get { return m_plainScore + m_curlScore + m_streakScore + m_rushBonus; } }
	public int PlainScore { get { return m_plainScore; } }
	public int CurlScore { get { return m_curlScore; } }
	public int StreakScore { get { return m_streakScore; } }
	public int RushBonus { get { return m_rushBonus; } }

	public int CurrentMultiplier { get { return m_current_multiplier; } }
	public int CurrentShield { get { return m_current_shield; } }
	public int TotalTries { get { return m_total_tries; } }

	/// <summary>
	/// A definition with 0 lives plays without lives: AddLife then does nothing and a miss costs no
	/// life.
	/// </summary>
	public bool UsingLives { get { return m_initial_lives > 0; } }
	public bool UsingTimeLimit { get { return m_initial_time_limit > 0; } }
	public bool UsingRushMode { get { return m_rush_score > 0; } }
	public int RushMaxScore { get { return m_rush_score; } }
	public bool RushScoreReached { get { return UsingRushMode && Score >= m_rush_score; } }

	public bool IsBlastPhaseOn { get { return m_blastPhaseOn; } }
	public bool IsDifficultyBased { get { return m_difficultyManager.IsEnabled(); } }
	public bool SuccesfulAttemp { get { return m_hitThisShot; } }
	public bool IsSuperControlAwarded { get { return GameData.PlayerStats.IsPowerUpAwarded(POWER_UP.SUPER_CONTROL); } }
	public bool IsEndScreenShown { get { return m_isEndScreenShown; } set { m_isEndScreenShown = value; } }

	public Vector3 PlayerPosition { get { return m_playerPosition; } set { m_playerPosition = value; } }
	public virtual Vector3 TargetPosition { get { return Vector3.zero; } }
	public virtual bool LookTarget { get { return true; } }
	public virtual bool DollyEffectActive { get { return false; } }
	public virtual float CameraFollowDistance { get { return TargetPosition.x; } }
	public virtual float EndShotBallSpeed { get { return 0.5f; } }
	public virtual float EndShotDelay { get { return 1f; } }
	/// <summary>
	/// A fifth of the screen width; on a screen 1080 pixels wide, a 216-pixel sideways flick gives
	/// full curl.
	/// </summary>
	public virtual float MaxFlickForCurl { get { return Screen.width * 0.2f; } }
	public virtual float FlickBoosterFactor { get { return 2f; } }
	public virtual Vector3 BallOffset { get { return Vector3.zero; } }
	public virtual bool UseDefaultStreakCounterIncrement { get { return true; } }
	public virtual bool TimeRunningOutSound { get { return false; } }
	/// <summary>
	/// The number of hits that fills the blast charge and starts the blast phase.
	/// </summary>
	protected virtual int BlastPhaseTrigger { get { return 3; } }
	#endregion

	#region Setup
	public void AssignSetupDictionary(Dictionary<string, object> setup)
	{
		// A copy, so later changes to the caller's dictionary do not reach the drill.
		m_setup = new Dictionary<string, object>(setup);
	}

	// Reads every key of the definition: the base keeps its own, the drill reads the rest.
	public void SetupMinigame()
	{
		foreach (KeyValuePair<string, object> pair in m_setup)
		{
			if (pair.Value == null)
				continue;

			// The invariant culture keeps a value such as 0.5 written with a '.', which the
			// invariant float.Parse below reads back on any device.
			string value = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
			// Keys are lowercased, so their case in the file does not matter; a key the base does
			// not know goes to the drill's reader.
			if (!LoadBaseParameter(pair.Key.ToLower(), value))
				LoadParameter(pair.Key.ToLower(), value);
		}

		// FinalizeParameters runs before the values are recorded, so anything it changes becomes a
		// starting value.
		FinalizeParameters();
		KeepInitialValues();
	}

	private bool LoadBaseParameter(string key, string value)
	{
		switch (key)
		{
			// Consumed but not stored: the type comes from the class that CreateMinigame chose.
			case "minigame_type": return true;
			// An unknown enum name, or text int.Parse cannot read, throws here and leaves the
			// setup half-applied.
			case "game_mode": m_gameMode = (GAME_MODE)Enum.Parse(typeof(GAME_MODE), value, true); return true;
			case "time_limit": m_time_limit = int.Parse(value); return true;
			case "lives": m_lives = int.Parse(value); return true;
			case "total_tries": m_total_tries = int.Parse(value); return true;
			case "bronze_score": m_bronze_score = int.Parse(value); return true;
			case "silver_score": m_silver_score = int.Parse(value); return true;
			case "gold_score": m_gold_score = int.Parse(value); return true;
			case "rush_score": m_rush_score = int.Parse(value); return true;
			case "multiplier": m_current_multiplier = int.Parse(value); return true;
			case "shield": m_current_shield = int.Parse(value); return true;
			case "difficulty": m_current_difficulty = (DIFFICULTY)Enum.Parse(typeof(DIFFICULTY), value, true); return true;
			case "difficulty_easy": m_difficultyManager.easyLevels = int.Parse(value); return true;
			case "difficulty_normal": m_difficultyManager.normalLevels = int.Parse(value); return true;
			case "difficulty_hard": m_difficultyManager.hardLevels = int.Parse(value); return true;
			case "difficulty_pro": m_difficultyManager.proLevels = int.Parse(value); return true;
			case "curl_score_modifier": m_drill_modifier_values.m_curl_score_modifier = float.Parse(value, CultureInfo.InvariantCulture); return true;
			default: return false;
		}
	}

	protected virtual void LoadParameter(string key, string value) { }

	protected virtual void WriteParameters(Dictionary<string, object> json_dictionary) { }

	// A level's text among the values that ';' joins keeps its own ';' (and '%') as an escape, read back on load.
	protected static string EscapeText(string text) { return text.Replace("%", "%25").Replace(";", "%3B"); }
	/// <summary>
	/// Undoing %3B before %25 keeps a literal "%3B" intact: it was escaped to "%253B", which holds
	/// no "%3B", and only then does %25 turn it back into "%3B".
	/// </summary>
	protected static string UnescapeText(string text) { return text.Replace("%3B", ";").Replace("%25", "%"); }

	/// <summary>
	/// Exports the starting values, not the running ones, so an export taken during play still
	/// gives the definition. WriteParameters adds the drill's keys afterward; Dictionary.Add throws
	/// on a key that is already present.
	/// </summary>
	public Dictionary<string, object> ExportMinigame()
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("minigame_type", GetJsonTypeID());
		data.Add("game_mode", m_gameMode.ToString());
		data.Add("time_limit", m_initial_time_limit);
		data.Add("lives", m_initial_lives);
		data.Add("total_tries", m_initial_total_tries);
		data.Add("bronze_score", m_bronze_score);
		data.Add("silver_score", m_silver_score);
		data.Add("gold_score", m_gold_score);
		data.Add("rush_score", m_rush_score);
		data.Add("multiplier", m_initial_multiplier);
		data.Add("shield", m_initial_shield);
		data.Add("difficulty", m_current_difficulty.ToString());
		data.Add("difficulty_easy", m_difficultyManager.easyLevels);
		data.Add("difficulty_normal", m_difficultyManager.normalLevels);
		data.Add("difficulty_hard", m_difficultyManager.hardLevels);
		data.Add("difficulty_pro", m_difficultyManager.proLevels);
		data.Add("curl_score_modifier", m_drill_modifier_values.m_curl_score_modifier);
		WriteParameters(data);
		return data;
	}

	public void SaveSetupDictionary()
	{
		// The current field values are recorded first, so edits made to the public fields become
		// part of the saved definition.
		KeepInitialValues();
		m_setup = ExportMinigame();
	}

	public virtual void FinalizeParameters() { }

	// What the definition set is what each start of the drill comes back to.
	private void KeepInitialValues()
	{
		m_initial_time_limit = m_time_limit;
		m_initial_lives = m_lives;
		// A multiplier of 0 or less in the definition starts as 1.
		m_initial_multiplier = Mathf.Max(1, m_current_multiplier);
		m_initial_shield = m_current_shield;
		m_initial_total_tries = m_total_tries;
	}
	#endregion

	#region Flow
	public void StartMinigame()
	{
		m_plainScore = m_curlScore = m_streakScore = m_rushBonus = 0;
		m_streak = 0;
		m_hitThisShot = m_shotTaken = false;
		m_rushCompleted = false;
		m_blastCharge = 0;
		m_blastShotsLeft = 0;
		m_blastPhaseOn = false;
		m_cameraDirectionSet = false;
		m_time_limit = m_initial_time_limit;
		m_lives = m_initial_lives;
		m_total_tries = m_initial_total_tries;
		m_current_multiplier = m_initial_multiplier;
		m_current_shield = m_initial_shield;

		// Power-ups are applied after the restore, so each start adds them to the definition's
		// values once instead of piling them up across restarts.
		ApplyPowerUps();
		GameData.GUIManager.ScoreText = "0";
		// The drill's Start runs last and sees the run state already restored.
		Start();
	}

	// The power-ups bought before the drill.
	private void ApplyPowerUps()
	{
		PlayerManager stats = GameData.PlayerStats;
		// The time power-up counts only in a timed drill; the shield one adds one shield, capped
		// at MAX_SHIELD, so 3 stays 3.
		if (stats.IsPowerUpAwarded(POWER_UP.TIME) && UsingTimeLimit)
			m_time_limit += stats.CurrentTimePowerUp;
		if (stats.IsPowerUpAwarded(POWER_UP.SHIELD))
			m_current_shield = Mathf.Min(MAX_SHIELD, m_current_shield + 1);
	}

	protected virtual void Start() { }

	public virtual void Finish() { }

	public virtual void Reset()
	{
		m_timerRunning = false;
		m_timerSound = false;
		m_blastPhaseOn = false;
		// LevelsOf yields the current level or nothing, so Reset skips a drill with no level.
		foreach (GameLevel level in LevelsOf(CurrentLevel()))
			level.Reset();
	}

	private static IEnumerable<GameLevel> LevelsOf(GameLevel level)
	{
		if (level != null)
			yield return level;
	}

	public virtual void GameEnded()
	{
		m_timerRunning = false;
		TimerSound(false);
		if (m_blastPhaseOn)
			SetBlastPhase(false);
		// The power-ups are reset at the end of each game, so each one serves a single game.
		GameData.PlayerStats.ResetPowerUps();
	}

	public virtual void FinalizeGameSettings() { }

	public virtual IEnumerator CustomIntro()
	{
		yield return true;
	}

	protected virtual void ConsumeEnergy()
	{
		// One unit per attempt, since GenerateNewAttempt calls this for every shot.
		m_energy_consumption++;
	}

	public virtual void DisplayGUI() { }

	public virtual GameLevel CurrentLevel()
	{
		return null;
	}

	public void AdditionalGameLevelBehaviours()
	{
		if (CurrentLevel() != null)
			CurrentLevel().AdditionalBehaviours();
	}
	#endregion

	#region Shots
	public virtual Vector3 GenerateShootingPosition()
	{
		return PlayerPosition;
	}

	protected virtual void GenerateTarget() { }

	protected virtual void GenerateShootingChance()
	{
		GameData.PlayerControl.EnableShoot(true);
	}

	// A new shot: a shot that hit nothing broke the streak and the blast charge; the blast phase burns one shot.
	public void GenerateNewAttempt()
	{
		if (m_shotTaken && !m_hitThisShot)
		{
			m_streak = 0;
			// a miss empties the blast charge as it breaks the streak
			if (!m_blastPhaseOn)
				SetBlastPhase(false);
		}

		// The blast charge counts the shot that lit it: lit during shot N with 3 shots left, it
		// drops to 2 and 1 at the next two attempts and goes off as the third starts. A miss
		// during the phase does not end it.
		if (m_shotTaken && m_blastPhaseOn && --m_blastShotsLeft <= 0)
			SetBlastPhase(false);

		// Flags are set before the target and the shooting chance are made, so this shot starts as
		// not hit yet.
		m_hitThisShot = false;
		m_shotTaken = true;
		ConsumeEnergy();
		GenerateTarget();
		GenerateShootingChance();
	}

	public virtual void NextChance(float delay = 0)
	{
		GameData.EndShotWithDelay(false, delay);
	}

	public virtual void FinishCurrentChance()
	{
		GameData.EndShot(false);
	}

	// The shot is over: a miss costs the shield, else the multiplier, and a life when lives count.
	public virtual bool OnShootEnd()
	{
		// A miss with shield 2 and multiplier 3 costs a shield and keeps the multiplier at 3. With
		// shield 1, multiplier 1 and no lives, the shield is kept, since there is nothing to
		// protect. With no shield, multiplier 4 and 2 lives, the multiplier drops to 1 and the
		// lives to 1.
		if (!m_hitThisShot)
		{
			if (m_current_shield > 0)
			{
				if (m_current_multiplier > 1 || UsingLives)
					LoseShield();
			}
			else
			{
				LoseMultiplier();
				if (UsingLives)
					LoseLife();
			}
		}
		return false;
	}

	public virtual void OnValidHit()
	{
		// The flag makes GenerateNewAttempt treat this shot as a hit, keeping the streak and the
		// blast charge.
		m_hitThisShot = true;
		PlayerManager.IncrementHitCounter();

		if (UseDefaultStreakCounterIncrement)
			IncrementStreakCounter();
	}

	public virtual bool TargetHit(Minigame_TargetTrigger trigger)
	{
		return true;
	}

	// A target that acts by its kind: points, a life, time, the multiplier or a shield.
	public virtual void CustomTargetHit(MinigameTarget target)
	{
		// A target scores only once, however many times it reports a hit.
		if (target.HasBeenHit)
			return;

		target.HasBeenHit = true;
		ScoreTarget(target.ScoreType, target.CurrentScore, true);
	}

	// What a target hit gives by its kind: its points (times the multiplier and the blast phase), a life,
	// time, the multiplier or a shield.
	public void ScoreTarget(SCORE_TYPE type, int points, bool reveal)
	{
		switch (type)
		{
			// 100 points with multiplier 3 and the blast phase on add 600 to the plain score
			// before curl.
			case SCORE_TYPE.POINTS: AddScore(points * m_current_multiplier * CurrentBlastPhaseMultiplier(), false, reveal); break;
			case SCORE_TYPE.LIVES: AddLife(); break;
			// A fixed 5 seconds, which AddTimeBonus ignores in an untimed drill.
			case SCORE_TYPE.SECONDS: AddTimeBonus(5); break;
			case SCORE_TYPE.MULTIPLIER: IncrementMultiplier(); break;
			case SCORE_TYPE.SHIELD: AwardShield(); break;
		}
	}

	public virtual void GoalScored(Minigame_GoalTrigger goal)
	{
		// A goal uses the multiplier but not the blast phase's doubling.
		AddScore(goal.GoalPoints * m_current_multiplier, false, true);
	}

	public virtual bool MinigameEnd()
	{
		return false;
	}

	public virtual bool ReadyToEnd()
	{
		return !GameData.PlayerControl.HasKicked();
	}
	#endregion

	#region Score
	// Adds points to the plain score; the curl put on the ball earns its share on top.
	public void AddScore(int points, bool bonusColor = false, bool reveal = true)
	{
		// Zero or negative points are ignored, so this never lowers the score.
		if (points <= 0)
			return;

		// With a curl modifier of 0.25, 600 points add 150 to the curl score; the curl bonus is
		// shown only when it is above 0.
		int curl = Mathf.RoundToInt(points * GameData.MinigameObject.CurlScoreModifier);
		m_plainScore += points;
		m_curlScore += curl;

		MinigameGUI gui = GameData.GUIManager;
		gui.ScoreText = GameData.FormatScore(Score);
		if (reveal)
			gui.RevealScoreWithDelay(points, bonusColor);
		if (curl > 0)
			gui.SetCurlBonus(curl);

		// Every score change is checked against the rush target.
		CheckRush();
	}

	public void IncrementStreakCounter()
	{
		m_streak++;
		if (m_streak > 1)
		{
			// The first hit of a streak earns nothing, the second 50, the third 100 and the fourth
			// 150, so four hits in a row give 300.
			int bonus = STREAK_BONUS * (m_streak - 1);
			m_streakScore += bonus;
			GameData.GUIManager.SetStreakBonus(bonus, m_streak);
			GameData.GUIManager.ScoreText = GameData.FormatScore(Score);
		}

		// The charge grows only outside the blast phase, and a miss empties it, so with a trigger
		// of 3 the third hit in a row starts the phase.
		if (!m_blastPhaseOn)
		{
			m_blastCharge++;
			if (BlastPhaseChanged != null)
				BlastPhaseChanged(m_blastCharge, BlastPhaseTrigger);
			if (m_blastCharge >= BlastPhaseTrigger)
				FireUpBlastPhase();
		}
		CheckRush();
	}

	private void CheckRush()
	{
		// Once completed, the rush is not checked again in this run.
		if (!UsingRushMode || m_rushCompleted)
			return;

		if (Score >= m_rush_score)
		{
			m_rushCompleted = true;
			// 12 seconds left give a 1200-point bonus; a negative clock counts as 0. The bonus
			// joins Score after this check.
			m_rushBonus = Mathf.Max(0, m_time_limit) * RUSH_SECOND_BONUS;
			if (RushModeCompleted != null)
				RushModeCompleted(m_rushBonus);
		}
		else if (RushRemaining != null)
		{
			RushRemaining(m_rush_score - Score);
		}
	}

	public bool WonMedal(MEDAL medal)
	{
		int needed = 0;
		switch (medal)
		{
			case MEDAL.BRONZE: needed = m_bronze_score; break;
			case MEDAL.SILVER: needed = m_silver_score; break;
			case MEDAL.GOLD: needed = m_gold_score; break;
		}
		// A medal threshold of 0 in the definition falls back to the global drill settings; if
		// that is 0 too, the medal cannot be won.
		if (needed <= 0)
			needed = GlobalSettings.GetCurrentGame().GetScoreForMedal(medal);
		return needed > 0 && Score >= needed;
	}
	#endregion

	#region Multiplier, shield and blast phase
	public void IncrementMultiplier()
	{
		if (m_current_multiplier >= MAX_MULTIPLIER)
			return;

		m_current_multiplier++;
		GameData.GUIManager.SetMultiplierIcon(m_current_multiplier);
	}

	public void LoseMultiplier()
	{
		if (m_current_multiplier <= 1)
			return;

		m_current_multiplier = 1;
		GameData.GUIManager.LoseMultiplier();
	}

	public void AwardShield()
	{
		m_current_shield = Mathf.Min(MAX_SHIELD, m_current_shield + 1);
		BringShields();
	}

	public void LoseShield()
	{
		if (m_current_shield <= 0)
			return;

		m_current_shield--;
		BringShields();
	}

	public void BringShields()
	{
		if (ShieldHasChanged != null)
			ShieldHasChanged(m_current_shield);
	}

	public int CurrentBlastPhaseMultiplier()
	{
		return m_blastPhaseOn ? 2 : 1;
	}

	// Double points for a few shots; the blast power-up keeps it alight longer.
	public void FireUpBlastPhase()
	{
		// Without the blast power-up the phase lasts 3 shots; with a bonus index of 2, it lasts 5.
		m_blastShotsLeft = BLAST_PHASE_SHOTS + GetBonusIndexFor(POWER_UP.BLAST_BONUS);
		SetBlastPhase(true);
	}

	private void SetBlastPhase(bool bOn)
	{
		m_blastPhaseOn = bOn;
		// Turning the phase on or off empties the charge, so a new phase needs a full streak
		// again.
		m_blastCharge = 0;
		if (BlastPhaseChanged != null)
			BlastPhaseChanged(bOn ? BlastPhaseTrigger : 0, BlastPhaseTrigger);
		if (BlastPhaseEnable != null)
			BlastPhaseEnable(bOn);
	}
	#endregion

	#region Lives, time and rounds
	public void AddLife()
	{
		// Lives rise only in a drill that uses them, capped at MAX_LIVES.
		if (!UsingLives || m_lives >= MAX_LIVES)
			return;

		m_lives++;
		GameData.GUIManager.EarnLifeAnimation();
		CheckLivesSystem();
	}

	public void LoseLife()
	{
		if (m_lives <= 0)
			return;

		m_lives--;
		GameData.GUIManager.LoseLifeAnimation();
		CheckLivesSystem();
	}

	public void CheckLivesSystem()
	{
		// Heart i is lit while i is below the lives, so 3 lives light hearts 0, 1 and 2 and darken
		// 3 and 4.
		for (int i = 0; i < MAX_LIVES; i++)
			GameData.GUIManager.ChangeHeartState(i, i < m_lives);
	}

	public void CheckTimeSystem(bool bStart)
	{
		// The clock runs only when asked to and time is left above 0.
		m_timerRunning = bStart && m_time_limit > 0;
		GameData.GUIManager.TimerText = Mathf.Max(0, m_time_limit).ToString();
	}

	// Counts a second off the clock; answers whether the time is up.
	public bool SecondHasPassed()
	{
		if (!m_timerRunning)
			return false;

		m_time_limit--;
		GameData.GUIManager.TimerText = Mathf.Max(0, m_time_limit).ToString();
		// The last five seconds change the timer colour.
		bool lastSeconds = m_time_limit <= 5;
		GameData.GUIManager.SetTimerColor(lastSeconds);
		if (TimeRunningOutSound)
			TimerSound(lastSeconds && m_time_limit >= 0);

		// the time is up when the clock shows 0; with a ball in flight, a second later
		if (m_time_limit < 0)
			m_timerRunning = false;
		// From 1 second the clock reaches 0 and this answers true while still running; the next
		// call goes to -1, stops the clock and answers true again, and calls after that answer
		// false.
		return m_time_limit <= 0;
	}

	public void AddTimeBonus(int seconds)
	{
		if (!UsingTimeLimit)
			return;

		m_time_limit += seconds;
		GameData.GUIManager.AddTimeAnimation(seconds);
		GameData.GUIManager.TimerText = m_time_limit.ToString();
	}

	public void TimerSound(bool bOn)
	{
		m_timerSound = bOn;
	}

	public void CheckRoundsSystem()
	{
		GameLevel level = CurrentLevel();
		if (level == null || !level.IsRoundBased)
			return;

		m_rounds_panel_setup = true;
		// Shows this level's current tries against its rounds.
		GameData.GUIManager.SetRemainingShots(level.CurrentTries, level._settings.rounds);
	}

	public void ResetRoundsPanel()
	{
		m_rounds_panel_setup = false;
	}

	// A round-based level gives the drill its rounds' tries, as the wall drill's levels do.
	protected void AddRoundTries(GameLevel level)
	{
		// A level of 5 rounds adds 6 tries.
		if (level.IsRoundBased)
			m_total_tries += level._settings.rounds + 1;
	}

	public void DisplayInstructions(int levelIndex, bool isLastLevel)
	{
		GameLevel level = CurrentLevel();
		if (level == null || !level.CanDisplayIntroMessage)
			return;

		// The level index counts from 0, so index 2 shows LEVEL 3.
		string title = isLastLevel ? "FINAL LEVEL" : "LEVEL " + (levelIndex + 1);
		GameData.GUIManager.DisplayInstructions(title, level._settings.roundInformation, 0f, Color.white);
		// the message has shown: touch input and the HUD come back
		GameData.GUIManager.InstructionsEffects();
	}
	#endregion

	#region Power-ups
	// 0 when the power-up is not bought for this drill, else 1 and up by its upgrade.
	public int GetBonusIndexFor(POWER_UP bonusType)
	{
		PowerUp powerUp = GameData.PlayerStats.PowerUpWithType(bonusType);
		// A bought power-up with rough index 0 gives 1, and one not bought gives 0.
		return powerUp.IsAwarded ? powerUp.GetRoughIndex() + 1 : 0;
	}

	public virtual float GetBonusProbabiltyForType(POWER_UP bonusType)
	{
		// 0.1 per bonus index, so index 2 gives 0.2 and a power-up not bought gives 0.
		return 0.1f * GetBonusIndexFor(bonusType);
	}
	#endregion

	#region Ball and camera
	public virtual bool ResetPlayerCameraDirection()
	{
		// True only on the first call of each run, since StartMinigame clears the flag.
		bool firstTime = !m_cameraDirectionSet;
		m_cameraDirectionSet = true;
		return firstTime;
	}

	public virtual void CameraFollow() { }

	public virtual float BallShootingHeight(float flickLength)
	{
		return 0.3f;
	}

	public virtual float BallShootingSpeed(float flickLength, float currentHeight)
	{
		return 20f;
	}

	public virtual float MaxShootAngle()
	{
		return 30f;
	}

	public virtual float CurlAppliedWithDelta(Vector2 deltaFlick)
	{
		// A sideways flick maps onto curl from 2 to 10: half of MaxFlickForCurl gives 6, and
		// InverseLerp clamps longer flicks to 10.
		return Mathf.Lerp(2f, 10f, Mathf.InverseLerp(0f, MaxFlickForCurl, Mathf.Abs(deltaFlick.x)));
	}

	public virtual void BallKicked() { }

	public virtual void BallFirstCollision(Collision collision) { }

	public virtual void OnBallCollision(Collision collision, SoccerBall ball) { }

	public virtual void BallSpeedUpDelegate() { }

	public virtual void BallSlowDownDelegate() { }

	public virtual void FixedUpdate() { }

	public virtual void OnDrawGizmos(Minigame minigame)
	{
		Gizmos.color = Color.yellow;
		// The sphere marks TargetPosition, which stays at the origin unless the drill overrides
		// it.
		Gizmos.DrawSphere(TargetPosition, 0.5f);
	}
	#endregion
}
