/*
 * Data holder for one leaderboard row: the id and name are fixed at construction, while the score
 * (default 0) and position (default 1) can be changed later.
 */
using UnityEngine;
using JsonFx.Json;
using Prime31;

public class FacebookPlayer {

	int _score = 0;
	int _position = 0; 
	string _playerId = string.Empty;
	string _name = "Sam T";

	public FacebookPlayer(string playerId, string name, int score = 0, int position = 1){
		_playerId = playerId;
		_name = name;
		_score = score;
		_position = position;
	}

	public string PlayerId{
		get{ return _playerId;}
	}

	public string Name{
		get{
			return _name;
		}
	}

	public int Score{
		get {
			return _score;
		}
		set {
			_score = value;
		}
	}

	public int Position{
		get {
			return _position;
		}
		set {
			_position = value;
		}
	}
}
