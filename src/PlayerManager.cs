/*
 * Keeps one player's persistent progress: coins, level and rank, per-game high scores, power-ups,
 * achievements, trophies and audio settings, all stored in PlayerPrefs. Awake builds the game,
 * power-up and trophy lists in a fixed order and then loads saved values into them. Start runs a
 * one-time save migration and then rebroadcasts medal state. After each game, AddScore hands out
 * coins, match fitness, level progress and high scores, and ResetPostGameData clears the per-game
 * results. Static helpers reach the shared lists through the first instance that woke, and changes
 * are reported through events to any listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    /// <summary>
    /// MatchFitnessEarnedChanged and CoinsStockChanged are instance events, so listeners need a
    /// reference to this component; the other events are static and fire whatever instance raises
    /// them.
    /// </summary>
    public delegate void HandleMatchFitnessEarned();
    public event HandleMatchFitnessEarned MatchFitnessEarnedChanged;

    public delegate void HandleGameWonMedal(GameInfo gameinfo);
    public static event HandleGameWonMedal GameWonNewMedal;

    public delegate void HandleAchievementUnlocked(Achievement achievementUnlocked);
    public static event HandleAchievementUnlocked NewAchievementUnlocked;

    public delegate void HandleNewHighscore(int newHighscore);
    public static event HandleNewHighscore HighscoreChanged;

    public delegate void HandleCoinsStock();
    public event HandleCoinsStock CoinsStockChanged;

    public delegate void HandleLevelledUp(int level);
    public static event HandleLevelledUp LevelledUp;

    /// <summary>
    /// Values returned by CurrentTimePowerUp for each upgrade step of the TIME power-up.
    /// </summary>
    public const int TIME_LEVEL_1 = 5;
    public const int TIME_LEVEL_2 = 7;
    public const int TIME_LEVEL_3 = 9;
    public const int TIME_LEVEL_4 = 10;

    /// <summary>
    /// PlayerPrefs keys. GetSavedData only reads any saved value when the player name key exists,
    /// and SaveData always writes that key.
    /// </summary>
    public const string PLAYER_NAME_KEY = "player_name";
    public const string MUSIC_VOLUME_KEY = "music_volume";
    public const string SOUNDFX_VOLUME_KEY = "soundfx_volume";
    public const string GLOBAL_SCORE_KEY = "global_score";
    public const string CURRENT_MULTIPLIER = "current_multiplier";
    public const string CURRENT_TIME_BONUS = "current_time_bonus";
    public const string CURRENT_SHIELD = "current_shield";
    public const string COINS_STOCK_KEY = "coins_stock";
    public const string MULTIPLIER_UNLOCKED = "multiplier_unlocked";
    public const string TIME_BONUS_UNLOCKED = "time_unlocked";
    public const string SHIELD_UNLOCKED = "shield_unlocked";
    public const string SUPER_CONTROL_UNLOCKED = "supercontrol_unlocked";
    public const string FIRST_TIME_PLAYED = "first_time";
    public const string GAMES_PLAYED_KEY = "games_played";
    public const string ENERGY_PURCHASES = "energy_purchases";

    private const string currentLevelKey = "currentPlayerLevel";
    private const string aggregateScoreKey = "aggregateScore";

    private string m_current_game;
    private string m_player_name = string.Empty;
    private float m_music_global_volume = 1f;
    private float m_soundfx_global_volume = 1f;
    /// <summary>
    /// Starts at 500 so a new player has coins before any save exists; GetSavedData falls back to
    /// the same 500 when the coins key is missing.
    /// </summary>
    private int m_coins_stock = 500;
    private int m_global_highscore;
    private int m_games_played;
    private bool m_new_highscore;
    /// <summary>
    /// Holds only the amount from the latest AddCoins call and is not a running total. After
    /// AddScore it holds the level-up reward if a level was gained, because AwardLevel pays out
    /// after the score reward.
    /// </summary>
    private int m_coins_just_earned;
    private int m_super_control_index = 1;
    private int m_energy_purchases;
    /// <summary>
    /// Coin reward from the latest AddScore call, kept apart from CoinsJustEarned so it survives a
    /// later level-up payout.
    /// </summary>
    private int coinRewardForScore;
    private int m_match_fitness_earned;
    private int m_current_level;
    private int m_aggregate_score;
    private int _hitCounter;
    private int _totalShots;
    private List<GameInfo> _games = new List<GameInfo>();
    private List<Achievement> _gameUnlocks = new List<Achievement>();
    private List<Achievement> _powerUpUnlocks = new List<Achievement>();
    private List<Achievement> _powerUpUpgrades = new List<Achievement>();
    private List<Achievement> _trophies = new List<Achievement>();

    /// <summary>
    /// Aggregate score needed to leave each level, indexed by the current level: level 0 needs
    /// 10000, level 23 needs 975000. Levels from 24 up use the formula in NextLevelTargetScore.
    /// </summary>
    private int[] nextLevelTargetScores =
    {
      10000,  //1
		  50000,  //2
		  75000, //3
		  100000,  //4
		  125000,  //5
		  150000, //6
		  175000,  //7
		  200000, //8
		  250000, //9
		  300000, //10
		  350000, //11
		  400000, //12
		  450000, //13
		  500000, //14
		  550000, //15
		  600000, //16
		  650000, //17
		  700000, //18
		  750000, //19
		  800000, //20
		  850000, //21
		  900000, //22
		  950000, //23
		  975000, //24
    };

    /// <summary>
    /// One title per level, indexed by the current level. The 51 entries make MaxLevel 50.
    /// </summary>
    private string[] ranks =
    {
		"Ball Boy",
		"Grounds Keeper",
		"Kit Washer",
		"Boot Polisher",
		"Club Mascot",
		"Scout",
		"Street Player",
		"Apprentice",
		"Bench Warmer",
		"Debut Scorer",
		"Pub League",
		"All Rounder",
		"Pub League Hero",
		"3rd Division",
		"Local Hero",
		"Rising Star",
		"Hat-trick Hero",
		"Volley Specialist",
		"Goal Scorer",
		"Nutmegger",
		"2nd Division",
		"Trick Artist",
		"Fancy Finisher",
		"Cup Winner",
		"Play Maker",
		"Top League",
		"FK Specialist",
		"Talisman",
		"Top Scorer",
		"Most Assits",
		"Top Class",
		"Club Captain",
		"Golden Boot",
		"National Hero",
		"MVP",
		"National Captian",
		"Renowed",
		"Club Legend",
		"International",
		"Champion",
		"Superstar",
		"World Class",
		"Media Sensation",
		"Legend",
		"World XI",
		"Player of the Year",
		"Unbeatable",
		"Master",
		"Immortal",
		"All-Time XI",
		"G.O.A.T"
    };

    /// <summary>
    /// Set by the first instance to run Awake. Every static member reads the lists through it, so
    /// those members need a PlayerManager to have woken first.
    /// </summary>
    private static PlayerManager m_instance = null;

    private List<PowerUp> m_powerUps = new List<PowerUp>();

    public List<GameInfo> Games
    {
        get { return _games; }
    }

    public List<Achievement> Trophies
    {
        get { return _trophies; }
    }

    public List<PowerUp> PowerUps
    {
        get { return m_powerUps; }
    }

    public string PlayerName
    {
        get { return m_player_name; }
        set { m_player_name = value; }
    }

    public float MusicGlobalVolume
    {
        get { return m_music_global_volume; }
    }

    public float SoundFXGlobalVolume
    {
        get { return m_soundfx_global_volume; }
    }

    /// <summary>
    /// Reports the SHIELD power-up's upgrade index, not a count of shields.
    /// </summary>
    public int CurrentShield
    {
        get { return PowerUpWithType(POWER_UP.SHIELD).UpgradeIndex; }
    }

    public string CurrentGame
    {
        get { return m_current_game; }
    }

    public int CurrentTimeBonus
    {
        get { return PowerUpWithType(POWER_UP.TIME).UpgradeIndex; }
    }

    public bool NewHighScore
    {
        get { return m_new_highscore; }
    }

    public int GlobalScore
    {
        get { return m_global_highscore; }
    }

    public int CoinsStock
    {
        get { return m_coins_stock; }
    }

    public int CoinsJustEarned
    {
        get { return m_coins_just_earned; }
    }

    public int SuperControlIndex
    {
        get { return m_super_control_index; }
    }

    public int GamesPlayed
    {
        get { return m_games_played; }
    }

    public int EnergyPurchases
    {
        get { return m_energy_purchases; }
    }

    public int MatchFitnessEarned
    {
        get { return m_match_fitness_earned; }
    }

    public int CurrentLevel
    {
        get { return m_current_level; }
    }

    public int AggregateScore
    {
        get { return m_aggregate_score; }
    }

    public int NextLevelTargetScore
    {
        get
        {
            if (m_current_level < nextLevelTargetScores.Length)
            {
                return nextLevelTargetScores[m_current_level];
            }
            else
            {
                // Past the table the target grows by 500000 per level: level 24 needs 500000 and
                // level 30 needs 3500000.
                return 500000 * (m_current_level - 23);
            }
        }
    }

    public string Rank
    {
        get
        {
            // Below MaxLevel the rank is the title for the level. At MaxLevel (50) or above, the
            // last title is returned.
            if (m_current_level < MaxLevel && ranks[m_current_level] != null)
            {
                return ranks[m_current_level];
            }
            return ranks[ranks.Length - 1];
        }
    }

    /// <summary>
    /// The level cap: AwardLevel stops raising the level here.
    /// </summary>
    public int MaxLevel
    {
        get { return ranks.Length - 1; }
    }

    public int HitCounter
    {
        get
        {
            return _hitCounter;
        }
    }

    public int TotalShots
    {
        get
        {
            return _totalShots;
        }

        set
        {
            _totalShots = value;
        }
    }

    public int CoinRewardForScore
    {
        get
        {
            return coinRewardForScore;
        }
    }

    public float Accuracy
    {
        get
        {
            if (_totalShots == 0)
            {
                return 0;
            }
            // Hits as a percentage of shots, clamped to 0..100 and rounded: 37 hits in 120 shots
            // gives 30.83, which rounds to 31.
            return Mathf.Round(Mathf.Clamp01((float)_hitCounter / _totalShots) * 100f);
        }
    }

    /// <summary>
    /// Maps the TIME power-up's upgrade index through the MEDAL values: NONE gives 5, BRONZE 7,
    /// SILVER 9 and GOLD 10. Any other index falls back to 5.
    /// </summary>
    public int CurrentTimePowerUp
    {
        get
        {
            switch (CurrentTimeBonus)
            {
                case (int)MEDAL.NONE:
                    return TIME_LEVEL_1;
                case (int)MEDAL.BRONZE:
                    return TIME_LEVEL_2;
                case (int)MEDAL.SILVER:
                    return TIME_LEVEL_3;
                case (int)MEDAL.GOLD:
                    return TIME_LEVEL_4;
				default:
					return TIME_LEVEL_1;
            }
        }
    }

    public int CoinRewardForLevelUp
    {
        get
        {
            int levelBonus = 0;
            if (m_current_level < 11)
            {
                levelBonus = 10;
            }
            else if (m_current_level >= 11 && m_current_level < 21)
            {
                levelBonus = 15;
            }
            else
            {
                levelBonus = 20;
            }
            // Uses the level already reached. Level 5 pays 50 + 10×5 = 100, level 11 pays 50 +
            // 15×11 = 215 and level 21 pays 50 + 20×21 = 470.
            return 50 + (levelBonus * m_current_level);
        }
    }

    private void Awake()
    {
        // Only the first instance becomes the shared one, but every instance still builds and
        // loads its own lists below.
        if (m_instance == null)
            m_instance = this;
        // The GameInfo objects must exist before GetSavedData, because loading only fills in games
        // already in _games.
        InitGames();
        SetupPowerUps();
        SetupTrophies();
        GetSavedData();
    }

    // Use this for initialization
    void Start()
    {
        FlurryAndroid.onStartSession("FLURRY_API_KEY", false, false);

        // Only the presence of the key gates the migration, so the stored value does not matter,
        // and the migration runs at most once per install. It runs in Start, after Awake has
        // loaded the saves.
        if (!PlayerPrefs.HasKey("HasMigratedGameSaves"))
        {
            UpdateGamesToNewVersion();
            PlayerPrefs.SetInt("HasMigratedGameSaves", 0);
        }
        UpdateUnlocks();
    }

    /// <summary>
    /// Changes PlayerPrefs only. For each unlocked Knockout game whose Rush game at the same
    /// location is not unlocked, it writes the Rush unlock key and deletes the Knockout unlock key.
    /// GameInfo objects already in memory are left as they are.
    /// </summary>
    public void UpdateGamesToNewVersion()
    {
        foreach (GameInfo gi in _games)
        {
            //if the game is unlocked and its knockout, 
            //and the player hasn't played rush before
            if (gi.IsUnlocked && gi.Type == GameData.GAME_TYPE.Knockout
                && !GetGameInfoForLocationAndType(gi.Location, GameData.GAME_TYPE.Rush).IsUnlocked) 
            {   //set the rush game for that location to unlocked, unplayed state
                PlayerPrefs.SetInt(GameData.GetGameName(gi.Location, GameData.GAME_TYPE.Rush) + "_unlocked", 0);

                //remove the knockout game unlocked key from now, 
                //because we need to un-unlock knockout for that location
                PlayerPrefs.DeleteKey(GameData.GetGameName(gi.Location, GameData.GAME_TYPE.Knockout) + "_unlocked");
            }
        }
    }

    private void GetSavedData()
    {
        // The player name key is the marker for an existing save. Without it every field keeps its
        // default and no game data is read.
        if (PlayerPrefs.HasKey(PlayerManager.PLAYER_NAME_KEY))
        {
            m_player_name = PlayerPrefs.GetString(PlayerManager.PLAYER_NAME_KEY);
            m_music_global_volume = PlayerPrefs.GetFloat(PlayerManager.MUSIC_VOLUME_KEY);
            m_soundfx_global_volume = PlayerPrefs.GetFloat(PlayerManager.SOUNDFX_VOLUME_KEY);
            m_global_highscore = PlayerPrefs.GetInt(PlayerManager.GLOBAL_SCORE_KEY);
            m_coins_stock = PlayerPrefs.GetInt(PlayerManager.COINS_STOCK_KEY, 500);
            m_games_played = PlayerPrefs.GetInt(PlayerManager.GAMES_PLAYED_KEY);
            m_energy_purchases = PlayerPrefs.GetInt(PlayerManager.ENERGY_PURCHASES);
            _hitCounter = PlayerPrefs.GetInt("hit_counter", 0);
            _totalShots = PlayerPrefs.GetInt("totalShots", 0);
            m_current_level = PlayerPrefs.GetInt(currentLevelKey);
            m_aggregate_score = PlayerPrefs.GetInt(aggregateScoreKey);

            // Only games that report stored data are loaded; the rest keep the values
            // CreateWithName gave them.
            foreach (GameInfo gInfo in _games)
            {
                if (gInfo.DataExists())
                    gInfo.GetData();
            }
        }
        else
        {
            Debug.Log("No available games data, No previous Games have been saved before");
        }
    }

    public void SaveData()
    {
        CalculateGlobalScore(); // just to make sure global_score is exactly equivalent to total of all minigames highscore

        PlayerPrefs.SetString(PlayerManager.PLAYER_NAME_KEY, m_player_name);
        PlayerPrefs.SetFloat(PlayerManager.MUSIC_VOLUME_KEY, m_music_global_volume);
        PlayerPrefs.SetFloat(PlayerManager.SOUNDFX_VOLUME_KEY, m_soundfx_global_volume);
        PlayerPrefs.SetInt(PlayerManager.GLOBAL_SCORE_KEY, m_global_highscore);
        PlayerPrefs.SetInt(PlayerManager.COINS_STOCK_KEY, m_coins_stock);
        PlayerPrefs.SetInt(PlayerManager.GAMES_PLAYED_KEY, m_games_played);
        PlayerPrefs.SetInt(PlayerManager.ENERGY_PURCHASES, m_energy_purchases);
        PlayerPrefs.SetInt(currentLevelKey, m_current_level);
        PlayerPrefs.SetInt(aggregateScoreKey, m_aggregate_score);
        PlayerPrefs.SetInt("hit_counter", _hitCounter);
        PlayerPrefs.SetInt("totalShots", _totalShots);

        // Each GameInfo writes its own keys after the player-wide values.
        foreach (GameInfo gInfo in _games)
        {
            gInfo.SaveData();
        }
    }

    /// <summary>
    /// Writes key to PlayerPrefs as a marker and logs an analytics event. A call without paramName
    /// is sent only once per install, because a later call finds the marker and returns. A call
    /// with paramName is sent every time.
    /// </summary>
    public static void SendFeedback(string key, string paramName = "", string paramValue = "")
    {
        if (PlayerPrefs.HasKey(key) && paramName == string.Empty)
        {
            return;
        }

        PlayerPrefs.SetInt(key, 1);
        // When paramName is given but paramValue is empty, the event is logged without parameters.
        if (paramName != string.Empty && paramValue != string.Empty)
        {
            Dictionary<string, string> eventInfo = new Dictionary<string, string>();
            eventInfo.Add(paramName, paramValue);
            FlurryAndroid.logEvent(key, eventInfo);
        }
        else
        {
            FlurryAndroid.logEvent(key);
        }
    }

    public void AwardPowerUp(POWER_UP type)
    {
        PowerUpWithType(type).Award(true);
    }

    /// <summary>
    /// Re-applies each power-up's current upgrade index, tagged with the selected game type and
    /// location.
    /// </summary>
    public void NextLevelPowerUp()
    {
        DrillID drillId = new DrillID(GameData.SelectedGameType, GameData.SelectedGameLocation);

        foreach (PowerUp powerUp in m_powerUps)
        {
            PowerUpWithType(powerUp.Type).SetUpgradeIndex(powerUp.CurrentUpgradeIndex, drillId.GameType, drillId.GameLocation);
        }
    }

    /// <summary>
    /// Works only because SetupPowerUps adds one PowerUp per enum index in order, so the list
    /// position equals the enum value.
    /// </summary>
    public PowerUp PowerUpWithType(POWER_UP powerUpType)
    {
        return m_powerUps[(int)powerUpType];
    }

    public bool IsPowerUpUnlocked(POWER_UP powerUpType)
    {
        return PowerUpWithType(powerUpType).IsUnlocked;
    }

    /// <summary>
    /// Each power-up's unlock is reported once per install, because SendFeedback is called without
    /// a parameter.
    /// </summary>
    public void CheckPowerUpUnlocks()
    {
        foreach (var powerUp in m_powerUps)
        {
            if (powerUp.CheckUnlockThreshold())
                SendFeedback("Unlocked " + powerUp.Type.ToString());
        }
    }

    /// <summary>
    /// Calls Award(false) on every power-up.
    /// </summary>
    public void ResetPowerUps()
    {
        foreach (PowerUp powerUp in m_powerUps)
        {
            powerUp.Award(false);
        }
    }

    public bool IsPowerUpAwarded(POWER_UP type)
    {
        return PowerUpWithType(type).IsAwarded;
    }

    private void SetupPowerUps()
    {
        //Setup Powerups and Achievements for them
        for (int i = 0; i < Enum.GetValues(typeof(POWER_UP)).Length; i++)
        {
            PowerUp powerUp = new PowerUp((POWER_UP)i);

            this.m_powerUps.Add(powerUp);
            if (powerUp.IsEnabled)
            {
                this._powerUpUnlocks.Add(new Achievement(Achievement.TYPE.POWERUP_UNLOCK, powerUp.Name, 0, GameData.GAME_LOCATION.TrainingCenter));
                
                // Adds one upgrade achievement for each MEDAL value from 1 upward, skipping value
                // 0. Only enabled power-ups get unlock and upgrade achievements.
                for (int j = 1; j < Enum.GetValues(typeof(MEDAL)).Length; j++)
                    this._powerUpUpgrades.Add(new Achievement(Achievement.TYPE.POWERUP_UPGRADE, powerUp.Name, j, GameData.GAME_LOCATION.TrainingCenter));

            }


        }
    }

    /// <summary>
    /// True when every power-up unlock achievement is unlocked, including when the list is empty.
    /// </summary>
    private bool CheckPowerupAllUnlock()
    {
        foreach (Achievement ach in this._powerUpUnlocks)
        {
            if (!ach.Unlocked)
                return false;
        }

        return true;
    }

    /// <summary>
    /// True only when exactly one unlock achievement is still locked: with 5 enabled power-ups, 4
    /// unlocked gives true and 5 unlocked gives false.
    /// </summary>
    private bool CheckBlastPhaseAllUnlock()
    {
        int count = 0;
        foreach (Achievement ach in this._powerUpUnlocks)
        {
            if (ach.Unlocked) count++;
        }

        return count == this._powerUpUnlocks.Count - 1;
    }

    /// <summary>
    /// Counts the unlocked upgrade achievements for this medal and compares the count with the
    /// number of enabled power-ups minus one. With 5 enabled, 4 unlocked at SILVER gives true.
    /// </summary>
    private bool CheckBlastPhaseAllUpgradedForMedal(MEDAL medal)
    {
        if (medal == MEDAL.NONE)
            return false;

        int count = 0;
        foreach (Achievement ach in this._powerUpUpgrades)
        {
            if (ach.Value == (int)medal && ach.Unlocked) count++;
        }

        return count == this._powerUpUnlocks.Count - 1;
    }

    /// <summary>
    /// True when no GOLD upgrade achievement is still locked.
    /// </summary>
    private bool CheckPowerupAllGold()
    {
        foreach (Achievement ach in this._powerUpUpgrades)
        {
            if (ach.Value == (int)MEDAL.GOLD && !ach.Unlocked)
                return false;
        }

        return true;
    }


    /// <summary>
    /// Records one finished game. Coins, match fitness and level progress are awarded for every
    /// score; the high score is replaced only when the new score beats it. Returns true on a new
    /// high score.
    /// </summary>
    public bool AddScore(string minigameName, int score)
    {
        m_current_game = minigameName;
        // only this drill's new high score, once posted, can beat a friend
        GameData.BeatFriend = false;

        // Order matters: the level-up coins from AwardLevel are added after the score coins, so
        // they are the last value written to CoinsJustEarned.
        AwardCoinsForScore(score);
        AwardMatchFitness(score);
        AwardLevel(score);

        // The global score is recalculated before HighscoreChanged fires, so listeners receive the
        // new total of all high scores rather than this game's score.
        if (IsNewHighScore(minigameName, score))
        {
            GameInfoWithName(minigameName).HighScore = score;
            m_new_highscore = true;
            CalculateGlobalScore();
            if (HighscoreChanged != null)
            {
                HighscoreChanged(m_global_highscore);
            }
            return true;
        }

        return false;
    }

    public void AwardLevel(int score)
    {
        m_aggregate_score += score;
        // At most one level per call: the aggregate is reset to 0 afterwards and any excess is
        // lost. At level 0 with 8000 stored, a score of 5000 makes 13000, which reaches the 10000
        // target; the level becomes 1 and 60 coins are paid.
        if (m_current_level < MaxLevel && m_aggregate_score >= NextLevelTargetScore)
        {
            m_current_level++;
            AddCoins(CoinRewardForLevelUp);
            PlayerManager.SendFeedback("Levelled Up", "Level", m_current_level.ToString());

            if (LevelledUp != null)
            {
                LevelledUp(m_current_level);
            }
            // The reset comes after the event, so LevelledUp listeners still see the aggregate
            // that triggered the level.
            m_aggregate_score = 0;
        }
    }

    public int GetHighScoreForMinigame(string minigameName)
    {
        return GameInfoWithName(minigameName).HighScore;
    }

    public int GetLastGameHighScore()
    {
        return GetHighScoreForMinigame(m_current_game);
    }

    private void ResetHighScoreStatus()
    {
        m_new_highscore = false;
    }

    /// <summary>
    /// The global score is always rebuilt as the sum of every game's high score, never added to.
    /// </summary>
    private void CalculateGlobalScore()
    {
        int newGScore = 0;
        foreach (GameInfo gInfo in _games)
        {
            newGScore += gInfo.HighScore;
        }
        m_global_highscore = newGScore;
    }

    private bool IsNewHighScore(string minigameName, int score)
    {
        if (!Minigame.GameInfoExists())
            return false;

        // A tie is not a new high score; only a strictly greater score counts.
        if (GameInfoWithName(minigameName).HighScore < score)
            return true;
        else
            return false;


    }

    /// <summary>
    /// Writes the score straight into the game's save, bypassing the high-score comparison. Unknown
    /// names are ignored.
    /// </summary>
    public void ForceScoreForGame(string gameName, int score)
    {
        if (!GameInfoExists(gameName)) return;

        GameInfo g = GameInfoWithName(gameName);

        g.HighScore = score;
        g.SaveData();
    }

    public void ResetScoreForGame(string gameName)
    {
        ForceScoreForGame(gameName, 0);
    }

    /// <summary>
    /// Compares names exactly and logs a warning when nothing matches.
    /// </summary>
    public bool GameInfoExists(string gameInfoName)
    {
        foreach (GameInfo gInfo in _games)
        {
            if (gInfo.Name.Equals(gameInfoName))
                return true;
        }

        Debug.LogWarning("No GameInfo named " + gameInfoName + " was found");
        return false;
    }

    public void AddCoins(int numberOfCoins)
    {
        // Replaces CoinsJustEarned instead of adding to it.
        m_coins_just_earned = numberOfCoins;
        m_coins_stock += numberOfCoins;

        // Fires on every call once the stock is at or above 10000; TrophyUnlocked ignores the
        // trophy after its first unlock.
        if (m_coins_stock >= 10000)
        {
            TrophyUnlocked(Achievement.TROPHY.High_Roller);
        }
        if (CoinsStockChanged != null)
        {
            CoinsStockChanged();
        }
    }

    public bool UseCoins(int numberOfCoins)
    {
        // Spends only positive amounts that fit in the stock: with 300 coins, spending 300
        // succeeds and leaves 0, while spending 0 or 301 returns false and raises no event.
        if (numberOfCoins <= m_coins_stock && numberOfCoins > 0)
        {
            m_coins_stock -= numberOfCoins;
            if (CoinsStockChanged != null)
            {
                CoinsStockChanged();
            }
            return true;
        }

        return false;
    }

    private void ResetRecentCoinsEarnings()
    {
        m_coins_just_earned = 0;
    }

    public GameInfo CurrentGameInfo()
    {
        return GameInfoWithName(GameData.SelectedGame);
    }

    public static GameInfo GetCurrentGame()
    {
        return GetGameInfoWithName(GameData.SelectedGame);
    }

    /// <summary>
    /// Returns the first game with that exact name, or null when none matches.
    /// </summary>
    public GameInfo GameInfoWithName(string minigameName)
    {
        return _games.Find(delegate(GameInfo gInfo)
        {
            return gInfo.Name == minigameName;
        });
    }
    /// <summary>
    /// True when some game at the location is unlocked but has never been played, ignoring the game
    /// named "tutorial_wall".
    /// </summary>
    public bool GetIsGameUnlockedAtLocation(GameData.GAME_LOCATION gameLocation)
    {
        foreach (GameInfo gameInfo in _games)
        {
            if(gameInfo.Location == gameLocation && gameInfo.IsUnlocked == true && gameInfo.TimesPlayed == 0 && gameInfo.Name != "tutorial_wall")
            {
                return true;
            }
        }
        
        return false;
    }

    /// <summary>
    /// Never returns null. With no shared instance or no matching name it logs and returns a new
    /// empty GameInfo.
    /// </summary>
    public static GameInfo GetGameInfoWithName(string minigameName)
    {
        if (m_instance == null)
        {
            Debug.LogError("PlayerManager has not been initialized yet. Returning empty gameInfo instead");
            return new GameInfo();
        }

        GameInfo result = m_instance.GameInfoWithName(minigameName);

        if (result != null)
        {
            return result;
        }
        else
        {
            Debug.LogWarning("No GameInfo found for game name " + minigameName + ". Returning empty gameInfo instead");
            return new GameInfo();
        }
    }

    /// <summary>
    /// Builds the name from the location and type, then behaves like GetGameInfoWithName: an empty
    /// GameInfo is returned instead of null.
    /// </summary>
    public static GameInfo GetGameInfoForLocationAndType(GameData.GAME_LOCATION location, GameData.GAME_TYPE type)
    {
        if (m_instance == null)
        {
            Debug.LogError("PlayerManager has not been initialized yet. Returning empty gameInfo instead");
            return new GameInfo();
        }

        string gameName = GameData.GetGameName(location, type);
        GameInfo result = m_instance.GameInfoWithName(gameName);

        if (result != null)
        {
            return result;
        }
        else
        {
            Debug.LogWarning("No GameInfo found for game name " + gameName + ". Returning empty gameInfo instead");
            return new GameInfo();
        }
    }

    public List<GameInfo> GetGameInfoForLocation(GameData.GAME_LOCATION location)
    {
        return _games.FindAll(gInfo => gInfo.Location == location);
    }

    public void UpdateMedals()
    {
        this.CurrentGameInfo().UpdateMedal();
    }

    /// <summary>
    /// Clears what a single game produced: the latest coins, the high-score flag, the match fitness
    /// and each game's new-trophy list. CoinRewardForScore is not cleared.
    /// </summary>
    public void ResetPostGameData()
    {
        ResetRecentCoinsEarnings();
        ResetHighScoreStatus();
        m_match_fitness_earned = 0;

        foreach (GameInfo gInfo in _games)
        {
            gInfo.ClearNewTrophiesList();
        }
    }

    private void InitGames()
    {
        // Walks every location index except TrainingCenter and Stadium, crossed with every game
        // type index.
        for (int i = 0; i < Enum.GetValues(typeof(GameData.GAME_LOCATION)).Length; i++)
        {
            //train centre is setup during the tutorial
            //the home stadium has nothing to play for now
            if (i == (int)GameData.GAME_LOCATION.TrainingCenter || i == (int)GameData.GAME_LOCATION.Stadium)
                continue;

            for (int j = 0; j < Enum.GetValues(typeof(GameData.GAME_TYPE)).Length; j++)
            {
                SetUpGame((GameData.GAME_TYPE)j, (GameData.GAME_LOCATION)i);
            }
        }
    }

    private void SetUpGame(GameData.GAME_TYPE gameType, GameData.GAME_LOCATION location)
    {
        string gameName = GameData.GetGameName(location, gameType);

        // Location and type pairs that produce no name are skipped, so they get neither a GameInfo
        // nor an unlock achievement.
        if (gameName == string.Empty)
            return;

        GameInfo gInfo = new GameInfo();
        gInfo.CreateWithName(gameType, location);
        _games.Add(gInfo);

        this._gameUnlocks.Add(new Achievement(Achievement.TYPE.GAME_UNLOCK, gameType, location));
    }


    /// <summary>
    /// Values outside 0..1 are ignored silently, so 1.2 keeps the previous volume.
    /// </summary>
    public void SetMusicGlobalVolume(float volume)
    {
        if (volume >= 0f && volume <= 1f)
        {
            m_music_global_volume = volume;
        }
    }

    public void SetSoundFXGlobalVolume(float volume)
    {
        if (volume >= 0f && volume <= 1f)
            m_soundfx_global_volume = volume;
    }

    public void FirstTimePlayed()
    {
        PlayerPrefs.SetInt(PlayerManager.FIRST_TIME_PLAYED, 1);
    }

    /// <summary>
    /// True until FirstTimePlayed has written the key, whatever value it holds.
    /// </summary>
    public bool IsFirstTimePlayed()
    {
        return !PlayerPrefs.HasKey(PlayerManager.FIRST_TIME_PLAYED);
    }

    public void IncreaseGamesPlayed()
    {
        m_games_played++;
        // Exact matches fire each trophy only on the increment that reaches 25 or 100.
        if (m_games_played == 25)
        {
            TrophyUnlocked(Achievement.TROPHY.Game_On);
        }
        if (m_games_played == 100)
        {
            TrophyUnlocked(Achievement.TROPHY.Centurion);
        }
    }

    /// <summary>
    /// Static; it uses the shared instance and needs Awake to have run. TotalShots is not changed
    /// here. Trophies fire when the count reaches exactly 100 and 1000.
    /// </summary>
    public static void IncrementHitCounter()
    {
        m_instance._hitCounter++;
        int lHitCounter = m_instance._hitCounter;
        if (lHitCounter == 100)
        {
            TrophyUnlocked(Achievement.TROPHY.Century);
        }
        if (lHitCounter == 1000)
        {
            TrophyUnlocked(Achievement.TROPHY.Millenium);
        }
    }

    private void AwardMatchFitness(int score)
    {
        // The reward is looked up for the game from GlobalSettings.GetCurrentGame(), not the name
        // passed to AddScore, and replaces the previous value.
        m_match_fitness_earned = RewardManager.MatchFitnessReward(GlobalSettings.GetCurrentGame().Name, score);
        if (MatchFitnessEarnedChanged != null)
        {
            MatchFitnessEarnedChanged();
        }

        // From 100 to 999 grants High_Roller; 1000 or more grants Superman instead.
        if (m_match_fitness_earned >= 100 && m_match_fitness_earned < 1000)
        {
            TrophyUnlocked(Achievement.TROPHY.High_Roller);
        }
        else if (m_match_fitness_earned >= 1000)
        {
            TrophyUnlocked(Achievement.TROPHY.Superman);
        }
    }

    /// <summary>
    /// As with match fitness, the reward depends on GlobalSettings.GetCurrentGame() and the score
    /// only.
    /// </summary>
    private void AwardCoinsForScore(int score)
    {
        coinRewardForScore = RewardManager.CoinReward(GlobalSettings.GetCurrentGame().Name, score);
        AddCoins(coinRewardForScore);
    }
    
    /// <summary>
    /// Raises GameWonNewMedal for one game if anything is subscribed.
    /// </summary>
    public static void BroadcastGameWonMedal(GameInfo gameInfo)
    {
        if (PlayerManager.GameWonNewMedal != null)
            PlayerManager.GameWonNewMedal(gameInfo);
    }

    /// <summary>
    /// This function checks all game info's for their medal status and broadcast a message
    /// </summary>
    private void UpdateUnlocks()
    {
        foreach (GameInfo gameInfo in this._games)
        {
            BroadcastGameWonMedal(gameInfo);
        }
    }

    /// <summary>
    /// One trophy per TROPHY index, added in order, so GetTrophy can index the list by enum value.
    /// </summary>
    private void SetupTrophies()
    {
        for (int i = 0; i < Enum.GetValues(typeof(Achievement.TROPHY)).Length; i++)
        {
            Achievement ach = new Achievement(Achievement.TYPE.TROPHY, (Achievement.TROPHY)i);
            this._trophies.Add(ach);
        }
    }

    /// <summary>
    /// Static lookup by list position; this relies on the order set up in SetupTrophies.
    /// </summary>
    public static Achievement GetTrophy(Achievement.TROPHY trophyType)
    {
        return m_instance._trophies[(int)trophyType];
    }

    #region Event Checks
    /// <summary>
    /// Unlocks the first game-unlock achievement matching the game's type and location and reports
    /// it. Games without a matching achievement are ignored.
    /// </summary>
    public static void GameUnlocked(GameInfo gameInfo)
    {
        Achievement achv = m_instance._gameUnlocks.Find((Achievement ach) => {
            return ach.CheckGameUnlocker(gameInfo.Type, gameInfo.Location);
        });
        if (achv != null)
        {
            achv.Unlock();
            if (PlayerManager.NewAchievementUnlocked != null)
            {
                PlayerManager.NewAchievementUnlocked(achv);
            }
        }
    }

    public static void PowerUpUnlocked(PowerUp powerUp)
    {
        Achievement powerUpUnlocker = m_instance._powerUpUnlocks.Find((ach) => {
            return ach.Name == powerUp.Name;
        });

        if (powerUpUnlocker == null)
            return;

        // The achievement is marked unlocked only while NewAchievementUnlocked has a subscriber.
        if (PlayerManager.NewAchievementUnlocked != null)
        {
            powerUpUnlocker.Unlock();
            PlayerManager.NewAchievementUnlocked(powerUpUnlocker);
        }

        //LET'S SEE IF ALL BLAST POWERUPS (BONUS EXCLUDED) ARE UNLOCKED..
        //IF YES, IMMEDIATELY UNLOCK BLAST BONUS MULTIPLIER ALSO
        if (m_instance.CheckPowerupAllUnlock())
        {
            TrophyUnlocked(Achievement.TROPHY.Charged);
            return;
        }

        // Reached only when not every power-up is unlocked. If all but one are unlocked,
        // BLAST_BONUS is unlocked too.
        if(m_instance.CheckBlastPhaseAllUnlock())
        {
            m_instance.PowerUpWithType(POWER_UP.BLAST_BONUS).Unlock();
        }
    }

    public static void PowerUpUpgraded(PowerUp powerUp)
    {
        Achievement powerUpUpgrader = m_instance._powerUpUpgrades.Find((ach) => {
            // Matches on name and medal value joined as text, so an achievement named "X" with
            // value 2 matches a power-up named "X" whose rough index is 2.
            return ach.Name + ach.Value.ToString() == powerUp.Name + powerUp.GetRoughIndex().ToString();
        });

        if (powerUpUpgrader == null)
            return;

        if ( PlayerManager.NewAchievementUnlocked != null )
        {
            powerUpUpgrader.Unlock();
            PlayerManager.NewAchievementUnlocked( powerUpUpgrader );
        }

        //LET'S SEE IF ALL BLAST POWERUPS (BONUS EXCLUDED) HAVE BEEN UPGRADED TO GOLD
        //IF YES, IMMEDIATELY UPGRADE BLAST BONUS MULTIPLIER ALSO TO GOLD
        if (m_instance.CheckPowerupAllGold())
        {
            TrophyUnlocked(Achievement.TROPHY.Super_Charged);
            return;
        }

        // When all but one power-up share this medal, BLAST_BONUS is set to the same upgrade
        // index, tagged with Tutorial and TrainingCenter.
        if (m_instance.CheckBlastPhaseAllUpgradedForMedal((MEDAL)powerUpUpgrader.Value))
        {
            m_instance.PowerUpWithType(POWER_UP.BLAST_BONUS).SetUpgradeIndex(powerUpUpgrader.Value, GameData.GAME_TYPE.Tutorial, GameData.GAME_LOCATION.TrainingCenter);
        }
    }

    public static void TrophyUnlocked( Achievement.TROPHY trophyType )
    {
        Achievement achievement = null;
        // Find stops at the first match, so when a trophy is found, achievement refers to that
        // same trophy.
        var trophy = m_instance._trophies.Find((ach) => {
            achievement = ach; return ach.Name == trophyType.ToString();
        });

        // Acts only once per trophy, and only when NewAchievementUnlocked has a subscriber. It
        // then unlocks the trophy, reports it, posts it to GameCenterManager by the id at the
        // trophy's enum index, and may post to FacebookHandler.
        if (PlayerManager.NewAchievementUnlocked != null && trophy != null && !trophy.Unlocked)
        {
            trophy.Unlock();
            PlayerManager.NewAchievementUnlocked(trophy);
			GameCenterManager.PostAchievementComplete( Achievement.gameCenterIds[ (int)trophyType ] );

            // The description is taken before the session check. The Facebook post needs a valid
            // session and a non-empty description.
            var cachedDescription = achievement.GetFBDescription(trophyType);
            if (FacebookHandler.IsSessionValid() && achievement != null && cachedDescription != string.Empty)
            {
                var fbHandler = FacebookHandler.Instance;
                fbHandler.StartCoroutine(fbHandler.PostAchievement(cachedDescription, achievement.Title, achievement.Name));
            }
        }
    }

    public static event Action<System.DateTime> checkDatedEvent;
    /// <summary>
    /// Passes the local current time to every checkDatedEvent subscriber.
    /// </summary>
    public static void FireDatedEvents()
    {
        if (checkDatedEvent != null)
        {
            checkDatedEvent(System.DateTime.Now);
        }
    }



    #endregion
}
