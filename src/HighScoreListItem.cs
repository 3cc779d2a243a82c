/*
 * Holds one leaderboard entry's fields and pushes them to its PlayerInfo display; every property
 * setter redraws the whole row.
 */
using UnityEngine;

/// <summary>
/// One row of the friends leaderboard: the player's position, name, score and picture.
/// </summary>
public class HighScoreListItem : MonoBehaviour
{
	#region Members
	[SerializeField]
	private PlayerInfo _playerInfo;

	private string _playerName = string.Empty;
	private long _score;
	private string _id = string.Empty;
	private int _position;
	#endregion

	#region Properties
	public string PlayerName
	{
		get { return _playerName; }
		// Each setter redraws all four fields, so filling a row makes four SetInfo calls, the
		// earlier ones with fields not yet set.
		set { _playerName = value; Refresh(); }
	}

	public long Score
	{
		get { return _score; }
		set { _score = value; Refresh(); }
	}

	public string Id
	{
		get { return _id; }
		set { _id = value; Refresh(); }
	}

	// From 0 at the top of the list.
	public int Position
	{
		get { return _position; }
		set { _position = value; Refresh(); }
	}
	#endregion

	#region Functions
	private void Refresh()
	{
		// The position is shown from 1, so position 0 reads as 1, and the long score is narrowed
		// to int for display.
		_playerInfo.SetInfo(_id, _position + 1, _playerName, (int)_score);
	}

	public void SetCurrentPlayer()
	{
		_playerInfo.m_PlayerName.SetColor(Color.yellow);
		_playerInfo.m_PlayerScore.SetColor(Color.yellow);
	}

	public void ProcessPlayerImage()
	{
		// With no thumbnail for this id, the picture already on the row stays.
		Texture thumbnail = GameData.getThumbnail(_id);
		if (thumbnail != null)
			_playerInfo.m_PlayerThumbnail.SetTexture(thumbnail);
	}
	#endregion
}
