/*
 * Serializable pair of game type and location that identifies a drill, with FileName built from
 * both through GameData.GetGameName; the parameterless constructor leaves both at their enum
 * defaults.
 */
using UnityEngine;

[System.Serializable]
public class DrillID 
{
	[SerializeField]
	private GameData.GAME_TYPE _gameType;

	[SerializeField]
	private GameData.GAME_LOCATION _gameLocation;

	public DrillID()
	{

	}

	public DrillID(GameData.GAME_TYPE type, GameData.GAME_LOCATION location)
	{
		_gameType = type;
		_gameLocation = location;
	}

	public GameData.GAME_TYPE GameType
	{
		get {return _gameType; }
	}

	public GameData.GAME_LOCATION GameLocation
	{
		get {return _gameLocation; }
	}

	public string FileName
	{
		get {return GameData.GetGameName(_gameLocation,_gameType); }
	}
}
