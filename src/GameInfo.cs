/*
 * Keeps one mini-game's progress (high score, medal, play count, unlocked trophies) and stores it
 * in PlayerPrefs under keys that begin with the game's name. CreateWithName has to run first: it
 * sets the name, type and location, subscribes CheckUnlock to the medal-won event, builds the
 * trophy list from the enum chosen by name, and reads the saved medal. GetData then loads saved
 * values. SaveData writes everything on the first save; after that it only raises stored numbers
 * and records newly unlocked trophies.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


public class GameInfo
{
	
	private const string HIGHSCORE_KEY = "HighScore";
	private const string MEDAL_KEY 	= "Medal";
	private const string TROPHY_KEY = "Thophy";
	private const string TIMES_PLAYED_KEY = "Times_Played";
	private const string UNLOCKED_NUMBER_KEY = "unlocked_number";
	
	private string _name = string.Empty;
	
	private string _fullName	= string.Empty;
	
	private string _firstName = string.Empty;
	
	private GameData.GAME_TYPE _gameType;
	
	private GameData.GAME_LOCATION _gameLocation;
	
	private int	_highScore;
	
	private MEDAL _currentMedal;
	
	private List<Trophy>	_trophies = new List<Trophy>();
	
	private List<Trophy> _newUnlockedTrophies = new List<Trophy>();
	
	private int _timesPlayed;
	
	private int	_numberOfUnlocked;
	
	
	#region Get/Set
	public GameData.GAME_TYPE GameType{
		get{
			return _gameType;
		}
	}
	
	public string Name{
		get{
			return _name;
		}
	}
	
	public string FullName{
		get{
			return _fullName;
		}
	}
	
	public string FirstName{
		get{
			return _firstName;
		}
	}
	
	public int HighScore{
		get{
			return _highScore;
		}
		set{
			_highScore = value;
		}
	}
	
	public MEDAL CurrentMedal{
		get{
			return _currentMedal;
		}
		set{
			_currentMedal = value;
		}
	}
	
	public int TimesPlayed{
		get{
			return _timesPlayed;
		}
	}
	
	public string SavingKey{
		get{
			return _name + "GameInfo";
		}
	}
	
	public	List<Trophy>	TrophyList{
		get{
			return _trophies;
		}
	}
	
	public	List<Trophy>	NewUnlockedTrophies{
		get{
			return _newUnlockedTrophies;
		}
	}
	
	public GameData.GAME_TYPE Type{
		get{return _gameType;}	
	}
	
	public GameData.GAME_LOCATION Location{
		get{return _gameLocation;}	
	}
	
	public bool HasGameEverBeenUnlocked{
		get{return PlayerPrefs.HasKey(_name+"_unlocked");}
	}
	
	/// <summary>
	/// Checks in order: a VIPPass key, then the persisted "_unlocked" flag, then the player's
	/// level. For example, level 5 with UnlockedAt 6 gives false unless one of the two keys exists.
	/// </summary>
	public bool IsUnlocked{
		get{
			if(PlayerPrefs.HasKey("VIPPass")) return true;
			if(HasGameEverBeenUnlocked) return true;
			return GameData.PlayerStats.CurrentLevel >= UnlockedAt;
		}	
	}
	
	/// <summary>
	/// Counts the names in the trophy enum picked by _name, with any other name falling back to the
	/// generic enum. GetTrophyTypeAtIndex uses the same mapping, so indexes 0..TrophyCount-1 always
	/// resolve to existing trophies.
	/// </summary>
	private int TrophyCount{
		get{
			switch(_name){
			case "Downing":
				return Enum.GetNames(typeof(DOWNING_TROPHIES)).Length;
			case "Henderson":
				return Enum.GetNames(typeof(HENDERSON_TROPHIES)).Length;
			case "Carragher":
				return Enum.GetNames(typeof(CARRAGHER_TROPHIES)).Length;
			case "Gerrard":
				return Enum.GetNames(typeof(GERRARD_TROPHIES)).Length;
			default:
				return Enum.GetNames(typeof(GENERIC_TROPHY)).Length;
			}
		}
		
	}
	
	public int UnlockedAt{
		get{
			return GlobalSettings.GetLevelForUnlock(_gameType, _gameLocation);
		}
	}
	#endregion
	
	#region Constructor
	public	GameInfo(){}

	#endregion
	
	#region 	functions

	private string getFullName(string name){
		string fullName = string.Empty;
		switch(name){
			case "Henderson":
				fullName = "Jordan Henderson";
				break;
			case "Carragher":
				fullName = "Jamie Carragher";
				break;
			case "Downing":
				fullName = "Stewart Downing";
				break;
			case "Gerrard":
				fullName = "Steven Gerrard";
				break;
			case "Pumpkin":
				fullName = "Pumpkin Game";
				break;
			case "Parker":
				fullName = "Scott Parker";
				break;
			case "Christmas":
				fullName = "The Christmas Challenge";
				break;
			default:
				fullName = name;
				break;		
		};
		return fullName;
	}
	
	private string getFirstName(string name){
		string firstName = string.Empty;
		switch(name){
			case "Henderson":
				firstName = "Jordan";
				break;
			case "Carragher":
				firstName = "Jamie";
				break;
			case "Downing":
				firstName = "Stewart";
				break;
			case "Gerrard":
				firstName = "Steven";
				break;
			case "Pumpkin":
				firstName = "Pumpkin";
				break;
			case "Parker":
				firstName = "Scott";
				break;
			case "Christmas":
				firstName = "Christmas";
				break;
			default:
				firstName = name;
				break;		
		};
		return firstName;
	}
	
	/// <summary>
	/// _name is taken from GameData here and feeds every PlayerPrefs key and the trophy enum
	/// choice, so the other members depend on this call. Trophies are appended to the list without
	/// clearing it first.
	/// </summary>
	public	void	CreateWithName(GameData.GAME_TYPE gameType,GameData.GAME_LOCATION gameLocation)
	{
		_name = GameData.GetGameName(gameLocation,gameType);
		_gameType = gameType;
		_gameLocation = gameLocation;
		PlayerManager.GameWonNewMedal += CheckUnlock;
		for(int i = 0; i < TrophyCount; i++)
			_trophies.Add(new Trophy(GetTrophyTypeAtIndex(i)));
		
		// GetInt returns 0 when the key is absent, so a game with no saved medal gets the MEDAL
		// value with the underlying number 0.
		_currentMedal = (MEDAL)PlayerPrefs.GetInt(""+_name+MEDAL_KEY);
	}
	
	/// <summary>
	/// Passes the current medal back through SetMedal. Because of its guard, this only broadcasts
	/// and sends feedback when the current medal is NONE.
	/// </summary>
	public void UpdateMedal(){
		SetMedal(_currentMedal);
	}
	
	public void SetMedal(MEDAL medal)
	{
		// Medals only move upward: a medal at or below the current one is ignored, except
		// MEDAL.NONE, which always gets through.
		if(_currentMedal>=medal&&medal!=MEDAL.NONE) return;
		_currentMedal = medal;
		PlayerManager.BroadcastGameWonMedal(this);
		PlayerManager.SendFeedback("Hit "+ medal.ToString()+" in "+ _gameType.ToString(), string.Empty, string.Empty);
	}
	
	/// <summary>
	/// Runs for every medal broadcast and ignores its argument, acting on this instance. The
	/// "_unlocked" key is written only once, because its existence makes later calls return early.
	/// </summary>
	private void CheckUnlock(GameInfo gameinfo)
	{
		//don't unlock more when global state is locked
		if (!IsUnlocked) return;

		//if it's already unlocked, then don't unlock it again
		if(PlayerPrefs.HasKey(_name+"_unlocked")) return;
		
		PlayerManager.GameUnlocked(this);
		
		// Only the key's presence matters, since HasGameEverBeenUnlocked tests HasKey, so the
		// stored 0 is not meaningful.
		PlayerPrefs.SetInt(_name+"_unlocked",0);
		PlayerPrefs.SetInt(GameData.NewlyUnlockedKey(Location, Type), 1);
		PlayerManager.SendFeedback("Unlocked "+ Type + " at"+Location,string.Empty, string.Empty);
	}
	
	public void IncreaseTimesPlayed()
	{
		_timesPlayed++;
	}
	
	/// <summary>
	/// Translates the index to an enum name and matches on Trophy.Type. List.Find returns null when
	/// nothing matches.
	/// </summary>
	public Trophy GetTrophy(int index)
	{
		return _trophies.Find(trophy => trophy.Type == GetTrophyTypeAtIndex(index));
	}
	
	public void ClearNewTrophiesList()
	{
		_newUnlockedTrophies.Clear();
	}
	
	/// <summary>
	/// Only a LOCKED trophy is changed. It is unlocked, queued for NormalSaving and counted. An
	/// already unlocked trophy returns false and is left unchanged.
	/// </summary>
	private bool UnlockTrophyWithIndex(int index)
	{
		Trophy tmp  = _trophies.Find(obj => obj.Type == GetTrophyTypeAtIndex(index));
		
		if(tmp.State==ITEM_STATE.LOCKED){
			tmp.UnLock();	
			_newUnlockedTrophies.Add(tmp);
			_numberOfUnlocked ++;
			Debug.Log("Trophy - "+tmp.Type+" - has been unlocked for " + _name + " game");
			
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Casting an index outside the enum gives its number as text, which matches no trophy Type.
	/// </summary>
	private string GetTrophyTypeAtIndex(int index)
	{
		string name = string.Empty;
		switch(_name){
			case "Downing":
				name = ((DOWNING_TROPHIES)index).ToString();
				break;
			case "Henderson":
				name = ((HENDERSON_TROPHIES)index).ToString();
				break;
			case "Carragher":
				name = ((CARRAGHER_TROPHIES)index).ToString();
				break;
			case "Gerrard":
				name = ((GERRARD_TROPHIES)index).ToString();
				break;
			default:
				name = ((GENERIC_TROPHY)index).ToString();
				break;
		}
		return name;
	}

	/// <summary>
	/// A locked trophy at index 0 is taken to mean the game has not been played yet.
	/// </summary>
	public bool IsGameFirstTimePlayed()
	{
		Trophy first = GetTrophy(0);
		return first.State == ITEM_STATE.LOCKED;
	}
	
	#endregion
	
	#region save/load
	
	/// <summary>
	/// The presence of SavingKey separates a first save from later ones.
	/// </summary>
	public void	SaveData()
	{
		if(!PlayerPrefs.HasKey(SavingKey)){
			InitialSave();
			return;
		}
		
		NormalSaving();
	}
	
	/// <summary>
	/// Writes every counter unconditionally. Trophies are stored only when unlocked; GetData checks
	/// for the key's presence, not for its string value.
	/// </summary>
	private void	InitialSave()
	{
		PlayerPrefs.SetString(SavingKey,_name);
		
		PlayerPrefs.SetInt(""+_name+HIGHSCORE_KEY,_highScore);
		
		PlayerPrefs.SetInt(""+_name+MEDAL_KEY, (int)_currentMedal);
		
		PlayerPrefs.SetInt(""+_name+TIMES_PLAYED_KEY,_timesPlayed);
		
		PlayerPrefs.SetInt(""+_name+UNLOCKED_NUMBER_KEY,_numberOfUnlocked);
		
		foreach(Trophy trp in _trophies){
			if(trp.State == ITEM_STATE.UNLOCKED)
				PlayerPrefs.SetString(""+_name+ trp.Type+TROPHY_KEY, trp.State.ToString());
		}
	}
	
	/// <summary>
	/// Each counter is written only when it is larger than the stored value, so saved values never
	/// go down. For example, a stored high score of 120 stays 120 when _highScore is 90. Trophies
	/// are written only from _newUnlockedTrophies.
	/// </summary>
	private void	NormalSaving()
	{
		if(_highScore > PlayerPrefs.GetInt(""+_name+HIGHSCORE_KEY))
			PlayerPrefs.SetInt(""+_name+HIGHSCORE_KEY,_highScore);
		
		if((int)_currentMedal > PlayerPrefs.GetInt(string.Empty+_name+MEDAL_KEY))
			PlayerPrefs.SetInt(string.Empty+_name+MEDAL_KEY, (int)_currentMedal);
		
		if(_timesPlayed > PlayerPrefs.GetInt(""+_name+TIMES_PLAYED_KEY))
			PlayerPrefs.SetInt(""+_name+TIMES_PLAYED_KEY,_timesPlayed);
		
		if(_numberOfUnlocked > PlayerPrefs.GetInt(""+_name+UNLOCKED_NUMBER_KEY))
			PlayerPrefs.SetInt(""+_name+UNLOCKED_NUMBER_KEY,_numberOfUnlocked);
		
		if(_newUnlockedTrophies.Count>0){
			foreach(Trophy trp in _newUnlockedTrophies){
				PlayerPrefs.SetString(""+_name+ trp.Type+TROPHY_KEY, trp.State.ToString());
			}
		}
	}
	
	public bool DataExists()
	{
		return PlayerPrefs.HasKey(SavingKey);
	}
	
	/// <summary>
	/// Keys that are absent read as 0. A trophy is unlocked when its key exists, whatever string is
	/// stored under it.
	/// </summary>
	public void	GetData()
	{
		//Get All data
		_highScore = PlayerPrefs.GetInt(""+_name+HIGHSCORE_KEY);
		
		_currentMedal = (MEDAL)PlayerPrefs.GetInt(""+_name+MEDAL_KEY);
		
		_timesPlayed = PlayerPrefs.GetInt(""+_name+TIMES_PLAYED_KEY);
		
		_numberOfUnlocked = PlayerPrefs.GetInt(""+_name+UNLOCKED_NUMBER_KEY);
		
		foreach(Trophy trp in _trophies){
			if(PlayerPrefs.HasKey(""+_name+trp.Type+TROPHY_KEY))
				trp.UnLock();
		}
	}
	
	#endregion
}
