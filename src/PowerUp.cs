/*
 * Tracks one power-up type's progress: whether it is unlocked, whether it is awarded for the next
 * game, and its upgrade level. Per-type data lives in static and instance arrays indexed by the
 * POWER_UP enum's numeric value, so every array needs one entry per enum member in enum order. The
 * constructor loads the unlock flag and upgrade index from PlayerPrefs, and Unlock and
 * SetUpgradeIndex write them back through SaveState. The awarded flag is held in memory only.
 */
using System;
using UnityEngine;

public class PowerUp
{
    private POWER_UP _type;

    private bool _isUnlocked;
    private bool _isAwarded;
    private int _upgradeIndex;

    /// <summary>
    /// Counts how many of this type's four level thresholds the player's current level has reached,
    /// giving 0 to 4. For example, TIMER_BONUS {2, 7, 12, 17} at level 12 yields 3.
    /// </summary>
    public int CurrentUpgradeIndex {
        get {
            int idx = 0;

            for (int count = 0, t = 4; count < t; count++) {
                if(_unlockThresholds[(int)_type, count] <= GameData.PlayerStats.CurrentLevel)
                    idx++;
            }

            return idx;
        }
    }

    /// <summary>
    /// SetUpgradeIndex accepts an index only from the game type and location listed here for this
    /// type, with special handling for BLAST_BONUS.
    /// </summary>
    private GameData.GAME_TYPE[] _upgradeGameTypes = {
        GameData.GAME_TYPE.Tutorial,
        GameData.GAME_TYPE.Tutorial,
        GameData.GAME_TYPE.Countdown,
        GameData.GAME_TYPE.Knockout,
        GameData.GAME_TYPE.Countdown,
        GameData.GAME_TYPE.Countdown,
        GameData.GAME_TYPE.Lifeline,
        GameData.GAME_TYPE.Countdown
    };

    private GameData.GAME_LOCATION[] _upgradeGameLocations = {
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.PassingDrills,
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.TrainingCenter,
        GameData.GAME_LOCATION.TrainingCenter,
    };

    /// <summary>
    /// Stored upgrade indexes are offset by the min value and capped at the max value. For example,
    /// SHIELD_BONUS (min 5, max 8) stores 7 for SetUpgradeIndex(2), and GetRoughIndex turns 7 back
    /// into 2.
    /// </summary>
    private int[] _minUpgradeIndex = {0, 1, 1, 1, 1, 5, 1, 1 };

    private int[] _maxUpgradeIndex = {3, 4, 4, 4, 4, 8, 3, 4 };

    public PowerUp(POWER_UP type)
    {
        _type = type;
        // SavingKey depends on _type, so the type must be assigned before state is loaded.
        InitState();
    }

    private static int[] _cost =
    {
        50, // MULTIPLIER_BONUS
        50, // TIMER_BONUS
        50, // HEART_BONUS
        20, // BLAST_BONUS
        20, // FLUBBER
        10, // SHIELD_BONUS
        20, // SHIELD_SELFDESTRUCT
        10  // SUPER_CONTROL
    };

    /// <summary>
    /// Each row holds four ascending player levels. Column 0 is the level that first unlocks the
    /// type, and all four feed CurrentUpgradeIndex.
    /// </summary>
    private static int[,] _unlockThresholds = 
    {
        {6, 9, 11, 20 },    // MULTIPLIER_BONUS
        {2, 7, 12, 17 },    // TIMER_BONUS
        {4, 9, 14, 19 },    // HEART_BONUS
        {6, 9, 11, 20 },    // BLAST_BONUS
        {8, 10, 14, 19 },   // FLUBBER
        {3, 8, 13, 18 },    // SHIELD_BONUS
        {2, 7, 12, 17 },    // SHIELD_SELFDESTRUCT
        {5, 10, 15, 20 },   // SUPER_CONTROL
    };

    private static string[] _unlockGames =
    {
        String.Empty,           // MULTIPLIER_BONUS
        String.Empty,           // TIMER_BONUS
        "countdown_wall",       // HEART_BONUS
        "knockout_wall",        // BLAST_BONUS
        "countdown_pass",       // FLUBBER
        String.Empty,           // SHIELD_BONUS
        "lifeline_wall",        // SHIELD_SELFDESTRUCT
        String.Empty            // SUPER_CONTROL
    };

    /// <summary>
    /// An empty description acts as a flag: IsEnabled reports false, and Unlock and SetUpgradeIndex
    /// skip the PlayerManager notifications.
    /// </summary>
    private static string[] _descriptions =
    {
        String.Empty,           // MULTIPLIER_BONUS
        String.Empty,           // TIMER_BONUS
        "The multiplier bonus means more multiplier targets appear.\n\nEarn massive points quickly by unlocking Bronze, Silver and Gold levels to get even more targets.",     // HEART_BONUS
        "Use this one to increase the number of bonus time targets you get!\n\nUnlock Bronze, Silver and Gold levels to get even more.",  // BLAST_BONUS
        "More heart targets appear on the wall if you use this one.\n\nEarn Bronze, Silver and Gold levels to make even more appear!",  // FLUBBER
        "Hit enough targets in a row and your blast bar fires up.\n\nDouble points while it's active!\n\nUpgrades keep it alight for longer.",         // SHIELD_BONUS
        "This one makes more shield targets appear on the wall. Shields protect your lives and multiplier level.\n\nBronze, Silver and Gold levels increase the number of shield targets you get!", // SHIELD_SELFDESTRUCT
        "Use super control to slow time down, allowing you more time, to get your shot perfect!"                // SUPER_CONTROL
    };

    //// Accessors ////

    public POWER_UP Type {
        get {
            return _type;
        }
    }
    public bool IsUnlocked {
        get {
            // Any stored "VIPPass" key, whatever its value, reports the type as unlocked without
            // changing _isUnlocked or the saved state.
            if(PlayerPrefs.HasKey("VIPPass"))
                return true;
            return _isUnlocked;
        }
    }
    public bool IsAwarded {
        get {
            return _isAwarded;
        }
    }
    public int UpgradeIndex {
        get {
                return _upgradeIndex;
        }
    }
    public string Name {
        get {
            // For example, TIMER_BONUS becomes "timer_bonus".
            return _type.ToString().ToLower();
        }
    }
    public bool IsEnabled {
        get {
            return _descriptions[(int)_type] != string.Empty;
        }
    }

    ////////

    public void Unlock()
    {
        _isUnlocked = true;
        if(_descriptions[(int)_type] != string.Empty)
            PlayerManager.PowerUpUnlocked(this);
        // Saves even if the type was already unlocked.
        SaveState();
    }

    public void Award(bool bAward = true)
    {
        // Not persisted, so the awarded flag is lost when the object is recreated.
        _isAwarded = bAward;
    }

    public bool CheckUnlockThreshold() 
    {
        // BLAST_BONUS is never unlocked by player level through this path.
        if(_isUnlocked == true || _type == POWER_UP.BLAST_BONUS)
            return false;

        // Returns true only on the call that performs the unlock. For example, HEART_BONUS
        // (threshold 4) unlocks at level 4, and every later call returns false.
        if(GetUnlockThreshold() <= GameData.PlayerStats.CurrentLevel)
        {
            Unlock();
            return true;
        }

        return false;
    }

    public void SetUpgradeIndex(int index, GameData.GAME_TYPE gameType = GameData.GAME_TYPE.Tutorial, GameData.GAME_LOCATION location = GameData.GAME_LOCATION.TrainingCenter)
    {
        // A type other than BLAST_BONUS needs both the game type and the location to match its
        // table entry. The default arguments match the entries for the first two types.
        if(gameType != _upgradeGameTypes[(int)_type] || location != _upgradeGameLocations[(int)_type])
        {
            if(_type != POWER_UP.BLAST_BONUS)
                return;
        }

        // BLAST_BONUS skips the table check but accepts only Tutorial games, in any location.
        if(gameType != GameData.GAME_TYPE.Tutorial && _type == POWER_UP.BLAST_BONUS)
            return;

        int fixedIndex = index + GetMinUpgradeIndex();

        // Returning on an unchanged value avoids repeated notifications, feedback and saves.
        if(fixedIndex == _upgradeIndex) 
            return;

        _upgradeIndex = fixedIndex;

        if(_upgradeIndex > GetMaxUpgradeIndex())
            _upgradeIndex = GetMaxUpgradeIndex();

        if(_descriptions[(int)_type] != string.Empty) 
            PlayerManager.PowerUpUpgraded(this); 

        // The stored, offset index is what gets cast to MEDAL for the feedback text.
        PlayerManager.SendFeedback("Upgrade " + _type + " to " + ((MEDAL) _upgradeIndex).ToString(), string.Empty, string.Empty);

        SaveState();
    }

    public int GetRoughIndex()
    {
        // Undoes the min offset, giving the level relative to this type's starting point.
        // PowerUpCell uses it as the icon frame.
        return 0 + (_upgradeIndex - GetMinUpgradeIndex());
    }

    private void SaveState()
    {
        // Two keys are used: the type name holds the unlock flag as 1 or 0, and the name plus
        // "upgradeIndex" holds the stored index.
        PlayerPrefs.SetInt(SavingKey(), _isUnlocked ? 1 : 0);
        PlayerPrefs.SetInt(SavingKey() + "upgradeIndex", _upgradeIndex);
        PlayerPrefs.Save();
    }

    private void InitState()
    {
        _isUnlocked = PlayerPrefs.GetInt(SavingKey(), 0) == 0 ? false : true;
        // With no saved data the type starts locked, at its minimum index (rough index 0).
        _upgradeIndex = PlayerPrefs.GetInt(SavingKey() + "upgradeIndex", GetMinUpgradeIndex());
    }

    private int GetUnlockThreshold()
    {
        return _unlockThresholds[(int)_type, 0];
    }

    private string GetGameNameUnlock()
    {
        return _unlockGames[(int)_type];
    }


    public static int UnlockThresholdForType(POWER_UP powerType)
    {
        return _unlockThresholds[(int)powerType, 0];
    }

    public static int CostForType(POWER_UP powerType)
    {
        return _cost[(int)powerType];
    }

    public static string DescriptionForType(POWER_UP powerType)
    {
        return _descriptions[(int)powerType];
    }

    private int GetMinUpgradeIndex()
    {
        return _minUpgradeIndex[(int) _type];
    }

    private int GetMaxUpgradeIndex()
    {
        return _maxUpgradeIndex[(int) _type];
    }
    
    private string SavingKey()
    {
        // Saved progress is keyed by the enum member's name, so renaming a member separates it
        // from its stored values.
        return _type.ToString();
    }
}
