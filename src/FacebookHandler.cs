/*
 * Persistent singleton around the Android Facebook plugin. It starts the SDK once its encryption
 * tool signals readiness and records a first login in player preferences. It fills in the player's
 * name and id from the Graph "me" request, and posts scores, achievements and feed messages only
 * when a session is valid. When the high score changes it posts the score, fetches all scores,
 * rebuilds the leaderboard list in GameData and stores the player's one-based rank.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using JsonFx.Json;
using Prime31;

public class FacebookHandler : MonoSingleton<FacebookHandler>
{
    public string AppId{ get{return m_AppId;}}

    public string AppSecret{
        // Decrypted anew on each read; encryptedAppSecret is assigned only in
        // HandleEncryptionToolInitialised.
        get{return encryptionTool.byte_array_to_string(encryptionTool.decrypt(encryptedAppSecret));}
    }

    const string m_AppId = "YOUR_FACEBOOK_APP_ID";

    [SerializeField] RIJNDAEL_encryption encryptionTool = null;

    byte[] encryptedAppSecret;

    public static event HandleFacebookLoggedOut FacebookLoggedOut;
    public delegate void HandleFacebookLoggedOut();

    public bool HasLoggedIntoFBBefore{
        // Only the key's presence counts; it is written whenever a valid session is found or
        // opened.
        get{ return PlayerPrefs.HasKey("HasLoggedIntoFBBefore");}
    }
    #region init & delegates

    void Awake()
    {
        MonoSingleton<FacebookHandler>.Instance = this;
        // Kept across scene loads so the session and its event handlers survive scene changes.
        DontDestroyOnLoad(this);
    }

    /// <summary>
    /// Stores the secret encrypted, unsubscribes itself so it runs only once, then starts Facebook,
    /// so SDK start-up always waits for the encryption tool.
    /// </summary>
    void HandleEncryptionToolInitialised()
    {
        string secretPart1 =
            "YOUR_APP_" + "SECRET_";
        string secretPart2 =
            "PART_" + "TWO";

        //Set the encrypted app secret
        encryptedAppSecret = encryptionTool.encrypt(encryptionTool.string_to_byte_array(secretPart1 + secretPart2), true);

        encryptionTool.EncryptionToolInitialised -= HandleEncryptionToolInitialised;

        InitFacebook();
    }

    void InitFacebook()
    {
        FacebookAndroid.init(true);

        // A session already valid at start-up counts as a previous login, and the player's name is
        // fetched.
        if(IsSessionValid()){
            PlayerPrefs.SetInt("HasLoggedIntoFBBefore", 1);
            StartCoroutine(SetMyName());         
        }
    }

    void HandleSessionOpenedEvent(){
        PlayerPrefs.SetInt("HasLoggedIntoFBBefore", 1);
        StartCoroutine(SetMyName());
    }

    #endregion


    #region loops

    void OnEnable()
    {
        // Facebook start-up is driven by the encryption tool's ready event subscribed here.
        encryptionTool.EncryptionToolInitialised += HandleEncryptionToolInitialised;
        FacebookManager.sessionOpenedEvent += HandleSessionOpenedEvent;
        PlayerManager.HighscoreChanged += HandleHighscoreChanged;
    }

    void OnDisable()
    {
        PlayerManager.HighscoreChanged -= HandleHighscoreChanged;
        FacebookManager.sessionOpenedEvent -= HandleSessionOpenedEvent;
    }

    #endregion


    #region posting

    public void LoginFacebook()
    {
        // Login is attempted only when initialised, without a session and online; the outcome
        // arrives through the FacebookManager events.
        if(IsInitialized && !IsSessionValid() && Application.internetReachability != NetworkReachability.NotReachable)
        {
            string[] permissions = { "email" };
            FacebookAndroid.loginWithReadPermissions(permissions);
        }
    }
    
    public void LogoutFacebook()
    {
        FacebookAndroid.logout();

        // Listeners are told of the logout after the plugin call.
        if(FacebookLoggedOut != null){
            FacebookLoggedOut();
        }
    }

    public static bool IsSessionValid(){
        return FacebookAndroid.isSessionValid();
    }

    public static void AddFriends()
    {
        // Opens the app-request dialog with a filter that lists only friends who are not yet
        // users.
        var parameters = new Dictionary<string,string>()
        {
            { "message", "I'm playing Soccer Playr on iOS. Join me and see if you can beat my score" },
            { "title", "Invite Friends" },
            { "filters", "['app_non_users']" }
        };
        FacebookAndroid.showDialog( "apprequests", parameters );
    }


    public static void SendMessage(string id, string message, string title, string data)
    {
        var parameters = new Dictionary<string,string>()
        {
            { "to", id },
            { "message", message },
            { "data", data },
            { "title", title }
        };
        FacebookAndroid.showDialog( "apprequests", parameters );
    }

    #endregion

    void PostFriendsBeatenHandler(string error, object result){
    }

    /// <summary>
    /// Returns at once if a name is already known. Otherwise it issues a "me" request and polls up
    /// to 10 times at 0.5 s, about 5 seconds, then carries on whether or not the name arrived.
    /// </summary>
    public IEnumerator SetMyName(){

        if(GameData.m_PlayerName.Length > 0){
            yield break;
        }

        bool bGotName = false;

        Facebook.instance.graphRequest("me", HTTPVerb.GET, (string error, object obj) => {
            // Set before the error check, so a failed request also ends the wait.
            bGotName = true;
            if(error != null) { return; }
            
            Hashtable result = obj as Hashtable;

            GameData.facebook_userID = result["id"].ToString();
            GameData.m_PlayerName = result["name"].ToString();
        });

        int tries = 0;
        while(!bGotName && tries < 10){
            tries++;
            yield return new WaitForSeconds(0.5f);
        }

        yield return null;
    }

    public IEnumerator PostFriendsBeaten()
    {
        if(IsSessionValid()){
            // Waiting for SetMyName lets the message include the player's name when it arrived in
            // time.
            yield return StartCoroutine(SetMyName());
            Facebook.instance.postMessageWithLinkAndLinkToImage(GameData.m_PlayerName + " has just outscored one of their friends in Soccer Playr. Can you beat them?", "http://www.facebook.com/appcenter/iamplayr", "Friend beaten", "https://assets.example/mobile/resources/images/soccerplayr.png", "Soccer Playr",PostFriendsBeatenHandler);
        }

        yield return null;
    }

    void PostAchievementHandler(string error, object result){
    }

    public IEnumerator PostAchievement(string achievement, string title, string imageurlname){
        if(IsSessionValid()){
            yield return StartCoroutine(SetMyName());
            // The "<player>" token in the text is replaced with the player's name.
            achievement = achievement.Replace("<player>", GameData.m_PlayerName);

            imageurlname = imageurlname.ToLower();
            Dictionary<string,object> achievementParams = new Dictionary<string, object>()
            {
                { "type", "iamplayr:medal" },
                { "url", "http://www.facebook.com/appcenter/iamplayr/objects/medals/" + title.Replace(" ", string.Empty) },
                { "title", title},
                { "message", achievement},
                { "image", "https://assets.example/mobile/resources/images/" + imageurlname + ".png"}
            };

            Facebook.instance.graphRequest("me/iamplayr:earn", HTTPVerb.POST, achievementParams, HandlePostAchievement);
        }

        yield return null;
    }

    void HandlePostAchievement(string feedbackMessage, object result)
    {
        print("feedbackMessage = " + feedbackMessage + " Result  =" + result);
    }

    #region highscores

    void PostNewHighScoreHandler(string error, object result){
    }

    public IEnumerator PostNewHighScore()
    {
        if(IsSessionValid()){
            yield return StartCoroutine(SetMyName());
            string highscoretext = GameData.m_PlayerName + " just scored " + GameData.PlayerStats.GlobalScore.ToString("#,##0") + " in Soccer Playr. Can you beat it?";
            Facebook.instance.postMessageWithLinkAndLinkToImage(highscoretext, "http://www.facebook.com/appcenter/iamplayr", "New Highscore", "https://assets.example/mobile/resources/images/soccerplayr.png", "Soccer Playr",PostNewHighScoreHandler);
        }

        yield return null;
    }

    void HandleHighscoreChanged(int newHighscore){

        // Does nothing offline or without a valid session.
        if(Application.internetReachability == NetworkReachability.NotReachable){
            return;
        }

        if(IsSessionValid() && Facebook.instance != null){
            Facebook.instance.postScore(GameData.facebook_userID, newHighscore, (bool didSucceed) => {
                if(didSucceed){
                    // All scores are fetched only after the post reports success.
                    Facebook.instance.getAllScores(AppId,getScoresCompletionHandler);
                }
            });
        }
    }

	void getScoresCompletionHandler( string error, object result )
	{
		if( error != null )
			Debug.LogError( error );
		else
		{
			// The result is re-encoded to a JSON string in GameData.Scores, which FillLeaderInfo
			// then parses back.
			GameData.Scores = JSON.JsonEncode(result);

			FillLeaderInfo();
			for(int i = 0; i < GameData.m_Leaders.Count; i++)
			{
				GameData.LeaderInfo inf = GameData.m_Leaders[i];
				if(inf.m_Id.Equals(GameData.facebook_userID))
				{
					// The rank is the player's list index plus one, so the third entry gives
					// position 3.
					GameData.SetPosition(i + 1);
				}
			}
		}
	}

	void FillLeaderInfo()
	{
		// The list is cleared first, then rebuilt from each entry under "data".
		GameData.m_Leaders.Clear();
		Dictionary<string, object> json = (Dictionary<string, object>)Json.Deserialize(GameData.Scores);
		List<object> data = (List<object>)json["data"];
		
		for(int i = 0; i < data.Count; i++)	{
			Dictionary<string, object> scoreData = (Dictionary<string, object>)data[i];
			Dictionary<string, object> user = (Dictionary<string, object>)scoreData["user"];
			
			// The cast needs the parsed score to be a long.
			long score = (long)scoreData["score"];
			
			string name = (string)user["name"];
			// The name is cut before its last space, so "A B C" becomes "A B"; a name without a
			// space is kept whole.
			int lastSpace = name.LastIndexOf(' ');
			if(lastSpace >= 0)
				name = name.Substring(0, lastSpace);
			
			int pos = GameData.isPresentInLeaderBoard((string)user["id"]);
			// An id that is already listed gets its score updated and its thumbnail flag reset,
			// and the entry is written back at the same index.
			if(pos != -1)
			{
				GameData.LeaderInfo inf = GameData.m_Leaders[pos];
				inf.m_Score = (long)scoreData["score"];
				inf.m_ThumbnailLoaded = false;
				GameData.m_Leaders.RemoveAt(pos);
				GameData.m_Leaders.Insert(pos, inf);
			}
			else
			{
				GameData.LeaderInfo info = new GameData.LeaderInfo();
				info.m_Name = name;
				info.m_Id = (string)user["id"];
				info.m_Score = score;
				GameData.m_Leaders.Add(info);
			}
		}
	}
	
    #endregion
}
