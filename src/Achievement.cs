/*
 * Describes one unlockable and records its unlock as a PlayerPrefs key built from its type, its
 * name and, for upgrades, its level. Each constructor fills only the fields its kind needs. The
 * trophy constructor also registers the object in a static list, which GetUnlockedTrophiesGCIds
 * walks to collect the Game Center ids of trophies already won.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Something the player can unlock: a game, a power-up, a power-up's upgrade or a trophy.
/// Once unlocked it stays unlocked (saved in PlayerPrefs).
/// </summary>
public class Achievement
{
	#region Types
	public enum TYPE
	{
		GAME_UNLOCK,
		POWERUP_UNLOCK,
		POWERUP_UPGRADE,
		TROPHY,
		Tutorial_LevelUp,
		Bet
	}

	/// <summary>
	/// A value's number indexes both gameCenterIds and trophyDescriptions, so a trophy added or
	/// moved here must be added or moved at the same place in both arrays.
	/// </summary>
	public enum TROPHY
	{
		Rookie,
		Game_On,
		Centurion,
		Century,
		Millenium,
		High_Roller,
		Superman,
		Charged,
		Super_Charged,
		Lucky_Strike,
		On_The_Spot,
		Freekick_Specialist
	}
	#endregion

	#region Members
	public static readonly string[] gameCenterIds =
	{
		"rookie", "game_on", "centurion", "century", "millenium", "high_roller",
		"superman", "charged", "super_charged", "lucky_strike", "on_the_spot", "freekick_specialist"
	};

	private static readonly string[] trophyDescriptions =
	{
		"Play your first drill.",
		"Play 25 drills.",
		"Play 100 drills.",
		"Hit 100 targets.",
		"Hit 1,000 targets.",
		"Earn a fortune in coins or match fitness.",
		"Earn 1,000 match fitness in one drill.",
		"Unlock every power-up.",
		"Upgrade every power-up to gold.",
		"Hit your first obstacle.",
		"Hit 100 obstacles.",
		"Hit 1,000 obstacles."
	};

	private static readonly List<Achievement> s_trophies = new List<Achievement>();

	private TYPE _type;
	private string _name;
	private int _value;
	private TROPHY _trophy;
	private GameData.GAME_TYPE _gameType;
	private GameData.GAME_LOCATION _gameLocation;
	#endregion

	#region Properties
	public TYPE Type { get { return _type; } }
	public string Name { get { return _name; } }
	public int Value { get { return _value; } }
	public TROPHY TrophyType { get { return _trophy; } }

	public string Title
	{
		get { return _name.Replace("_", " "); }
	}

	public string Description
	{
		get
		{
			switch (_type)
			{
				case TYPE.TROPHY: return trophyDescriptions[(int)_trophy];
				case TYPE.GAME_UNLOCK: return _gameType + " is now open at the " + GameData.GetProperNameForLocation(_gameLocation) + ".";
				case TYPE.POWERUP_UNLOCK: return "You have unlocked the " + _name + " power-up.";
				// The level is read as a MEDAL and lowercased into the sentence; Tutorial_LevelUp
				// and Bet fall to the empty default.
				case TYPE.POWERUP_UPGRADE: return "Your " + _name + " power-up is now " + ((MEDAL)_value).ToString().ToLower() + ".";
				default: return string.Empty;
			}
		}
	}

	public bool Unlocked
	{
		// Only the key's presence counts; the stored value is never read.
		get { return PlayerPrefs.HasKey(SavingKey); }
	}

	private string SavingKey
	{
		// Example: the Rookie trophy gives "achievement_TROPHY_Rookie", and an upgrade named X at
		// level 2 gives "achievement_POWERUP_UPGRADE_X2", so each upgrade level unlocks
		// separately.
		get { return "achievement_" + _type + "_" + _name + (_type == TYPE.POWERUP_UPGRADE ? _value.ToString() : string.Empty); }
	}
	#endregion

	#region Constructors
	public Achievement(TYPE type, GameData.GAME_TYPE gameType, GameData.GAME_LOCATION gameLocation)
	{
		_type = type;
		_gameType = gameType;
		_gameLocation = gameLocation;
		_name = GameData.GetGameName(gameLocation, gameType);
	}

	public Achievement(TYPE type, string name, int value, GameData.GAME_LOCATION gameLocation)
	{
		_type = type;
		_name = name;
		_value = value;
		_gameLocation = gameLocation;
	}

	public Achievement(TYPE type, TROPHY trophy)
	{
		_type = type;
		_trophy = trophy;
		_name = trophy.ToString();
		// Constructing a trophy again replaces the earlier object, so the list holds at most one
		// object per TROPHY value.
		s_trophies.RemoveAll(a => a._trophy == trophy);
		s_trophies.Add(this);
	}
	#endregion

	#region Functions
	public void Unlock()
	{
		PlayerPrefs.SetInt(SavingKey, 1);
		PlayerPrefs.Save();
	}

	public bool CheckGameUnlocker(GameData.GAME_TYPE gameType, GameData.GAME_LOCATION gameLocation)
	{
		return _type == TYPE.GAME_UNLOCK && _gameType == gameType && _gameLocation == gameLocation;
	}

	// The text posted to Facebook when the trophy is won; <player> is the player's name.
	public string GetFBDescription(TROPHY trophy)
	{
		return "<player> has won the " + trophy.ToString().Replace("_", " ") + " trophy in I AM PLAYR: " + trophyDescriptions[(int)trophy];
	}

	public static List<string> GetUnlockedTrophiesGCIds()
	{
		List<string> ids = new List<string>();
		// Only trophies constructed so far are in the list, so an unlocked trophy with no object
		// yet is left out.
		foreach (Achievement trophy in s_trophies)
		{
			if (trophy.Unlocked)
				ids.Add(gameCenterIds[(int)trophy._trophy]);
		}
		return ids;
	}
	#endregion
}
