/*
 * Builds the Facebook friends leaderboard. With a valid session at Start, it requests the user's
 * profile, stores the id and name, posts the global score, and then fetches all scores. The
 * completion handler stores the result as a JSON string in GameData.Scores, and FillLeaderInfo
 * parses that string into GameData.m_Leaders and refreshes the view. FetchCurrentPlayerFBPic needs
 * facebook_userID, which is set here.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LeaderBoardManager : MonoSingleton<LeaderBoardManager>
{

	[SerializeField] private LeaderboardView leaderboardView;
	
	void Awake()
	{		
		Instance = this;
	}
	
	// Use this for initialization
	void Start ()
	{		
		if( FacebookHandler.IsSessionValid() )
			GetScoresFromFB();
	}
	
	void GetScoresFromFB()
	{
		Facebook.instance.graphRequest( "me", Prime31.HTTPVerb.GET, (error, obj) =>
		{
			if( error != null )
				return;
			
			var dict = (Hashtable)obj;
			
			// If either key is missing, nothing is stored and no score is posted.
			if( !dict.ContainsKey( "id" ) || !dict.ContainsKey( "name" ) )
				return;				
			
			GameData.facebook_userID = dict["id"].ToString();
			GameData.m_PlayerName = dict["name"].ToString();
			//fire and forget, update the score and then refresh leaderboard
			
			Facebook.instance.postScore( GameData.facebook_userID, GameData.PlayerStats.GlobalScore, ( didSucceed ) =>
			{
				// The callback ignores didSucceed, so the scores are refreshed even when posting
				// fails.
				GetScores();	
			});
		});
	}
	
	public void GetScores()
	{
		Facebook.instance.getAllScores( MonoSingleton<FacebookHandler>.Instance.AppId, GetScoresCompletionHandler );
	}
	
	private void GetScoresCompletionHandler( string error, object result )
	{
		if( error != null )
		{
			Debug.LogError( error );
		}
		else if( result != null )
		{
			// The parsed result is turned back into a string here and parsed again in
			// FillLeaderInfo.
			GameData.Scores = JSON.JsonEncode( result );
			if( GameData.Scores != null )
			{
				FillLeaderInfo();
			}
		}
	}	
	
	public void FillLeaderInfo()
	{
		if( GameData.m_Leaders.Count != 0 )
			GameData.m_Leaders.Clear();
		
        Dictionary<string, object> dict = (Dictionary<string, object>) Json.Deserialize( GameData.Scores );
	 		
        // Each entry in "data" must hold a long "score" and a "user" dictionary with "id" and
        // "name"; any other shape makes these casts throw.
        List<object> dataObj = (List<object>)dict[ "data" ];		
		
        Dictionary<string, object> scoreData = new Dictionary<string, object>();
		Dictionary<string, object> userData = new Dictionary<string, object>();
		
		for( int i = 0, il = dataObj.Count; i < il; ++i )
		{
			scoreData = (Dictionary<string, object>) dataObj[i];
			userData = (Dictionary<string, object>) scoreData["user"];
			
			long score = (long)scoreData[ "score" ];
			string playerName = (string)userData[ "name" ];
			
			// Drops the last word of the name, so "Ann Lee Smith" becomes "Ann Lee". A name with
			// no space, or with only a leading space, is kept whole.
			int lastSpace = playerName.LastIndexOf( ' ' );
			if( lastSpace > 0 )
				playerName = playerName.Substring(0, lastSpace);
			
			int existingLeaderIndex = GameData.isPresentInLeaderBoard( (string)userData[ "id" ] );
			
			// The list was cleared above, so a match can only be an earlier entry with the same id
			// in this same response. Its score is replaced and it is written back at the same
			// index, which keeps its place in the order.
			if( existingLeaderIndex != -1 )
			{
				var leader = GameData.m_Leaders[existingLeaderIndex];
				leader.m_Score = (long)scoreData[ "score" ];
				leader.m_ThumbnailLoaded = false;
				
				GameData.m_Leaders.RemoveAt( existingLeaderIndex );
				GameData.m_Leaders.Insert( existingLeaderIndex, leader );
			}
			else
			{
				GameData.LeaderInfo leaderInfo = new GameData.LeaderInfo();
				leaderInfo.m_Name = playerName;
				leaderInfo.m_Id = (string)userData[ "id" ];
				leaderInfo.m_Score = score;
				GameData.m_Leaders.Add( leaderInfo );	
			}
									
		}
		
		// The view is refilled only when the response held at least one entry.
		if( dataObj.Count != 0 )
		{
			leaderboardView.FillLeaderBoard();
		}
	}
	
	public IEnumerator FetchCurrentPlayerFBPic()
	{
		WWW www = new WWW( "https://graph.facebook.com/" + GameData.facebook_userID + "/picture?type=square" );		
		yield return www;
		
		if( www.error != null )
		{
			Debug.Log( www.error );
		}
		else
		{
			GameData.m_MyPicture = www.texture;
		}
			
	}
}
