/*
 * Persistent singleton that talks to a web service using the Facebook access token. When a session
 * opens, RefreshData fetches user data and fixture data in parallel. GetWebData parses each reply
 * as JSON and routes it by command to a processor that stores flags and raises WebUserDataReceived
 * or FixtureDataReceived. When earned match fitness changes, PostData refetches a weather key.
 * UpdateMatchFitness then posts the fitness, encrypted with checksums, and discards the key.
 * secretWeatherKey links the reading and posting paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class WebIntegrationManager : MonoSingleton<WebIntegrationManager>
{
    private const string baseLoginUrl = "https://app.sportsclub.example/";
    /// <summary>
    /// Relative command paths appended to baseLoginUrl; GetWebData dispatches replies by these same
    /// strings, so a new command also needs a case there.
    /// </summary>
    private const string userDataUrl = "Server/Commands/User/GetMobileData";
    private const string decryptURL = "Server/Commands/User/Decrypt";
    private const string fixtureDataUrl = "Server/Commands/User/NextFixtureDetails";

    [SerializeField] private RIJNDAEL_encryption encryptionObj = null;
    /// <summary>
    /// Set from the _MobileWeather field of user data and cleared after each post, so a non-null
    /// value means a key is waiting to be used.
    /// </summary>
    private SecretInteger secretWeatherKey = null;
		
    public delegate void HandleWebUserData(int matchFitness, int matchFitnessReq, bool isMatchFitnessDisabled);
    public event HandleWebUserData WebUserDataReceived;

    public delegate void HandleFixtureData(string homeTeamName, string awayTeamName);
    public event HandleFixtureData FixtureDataReceived;

    private string opponentName;
    public string OpponentName
    {
        get { return opponentName; }
    }

    private bool isMatchUnlocked;
    public bool IsMatchUnlocked
    {
        get { return isMatchUnlocked; }
    }

    private bool isWebPlayer;
    public bool IsWebPlayer
    {
        get { return isWebPlayer; }
    }

    private bool isWebUserDataReceived;
    public bool IsWebUserDataReceived
    {
        get { return isWebUserDataReceived; }
    }

    private void Awake() 
    {
        MonoSingleton<WebIntegrationManager>.Instance = this; 
        // Survives scene loads, so its subscriptions and state persist across scenes.
        DontDestroyOnLoad(this);
    }

    private void Start()
    {
        FacebookManager.sessionOpenedEvent += RefreshData;
        // GameData.PlayerStats must already exist here; every change of earned match fitness
        // starts a post.
        GameData.PlayerStats.MatchFitnessEarnedChanged += () => StartCoroutine(PostData()); 
    }

    private IEnumerator GetWebData(string commandUrl)
    {
        WWW www = new WWW(baseLoginUrl + commandUrl + "?AccessToken=" + Facebook.instance.accessToken);
        yield return www;

        // An HTTP error is logged and the reply dropped, with no retry.
        if(www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }

        Dictionary<string, object> jsonData = GetJSONData(www.text);
        if(jsonData != null)
        {
            switch(commandUrl)
            {
                case userDataUrl:
                    ProcessUserData(jsonData);  
                    break;
                case fixtureDataUrl:
                    ProcessFixtureData(jsonData);
                    break;
            }
        }
    }

    /// <summary>
    /// Parses with JsonFx allowing unquoted keys and nullable values, and returns null, logging an
    /// error, unless the root is a JSON object.
    /// </summary>
    private Dictionary<string, object> GetJSONData(string json)
    {
        JsonFx.Json.JsonReaderSettings jsonSetting = new JsonFx.Json.JsonReaderSettings();
        jsonSetting.TypeHintName = "__type";
        jsonSetting.AllowNullValueTypes = true;
        jsonSetting.AllowUnquotedObjectKeys = true;

        JsonFx.Json.JsonReader reader = new JsonFx.Json.JsonReader(json, jsonSetting);
        object output = reader.Deserialize();

        Dictionary<string, object> jsonData = null;
        if(output != null && output is Dictionary<string, object>)
        {
            jsonData = (Dictionary<string, object>)output;
        }
        else
        {
            Debug.LogError("Invalid result json string");
        }

        return jsonData;
    }

    private void ProcessUserData(Dictionary<string, object> userData)
    {
        // The payload sits under Result. If it is absent, the empty dictionary leaves every value
        // at its default, so fitness is 0 and the match stays locked. A Result that is not an
        // object throws on the cast.
        Dictionary<string, object> results = new Dictionary<string, object>();
        foreach(KeyValuePair<string, object> pair in userData)
        {
            if(pair.Key == "Result")
            {
                results = (Dictionary<string, object>)pair.Value;
            }
        }

        int matchFitness = 0;
        int matchFitnessReq = 0;
        bool isMatchFitnessDisabled = false;

        foreach(KeyValuePair<string, object> pair in results)
        {
            if(pair.Key == "MatchFitness")
            {
                matchFitness = System.Convert.ToInt32(pair.Value);
            }

            if(pair.Key == "_MatchFitnessThreshold")
            {
                matchFitnessReq = System.Convert.ToInt32(pair.Value);
            }

            if(pair.Key == "_MobileWeather")
            {
                secretWeatherKey = new SecretInteger(System.Convert.ToInt32(pair.Value));
            }
            if(pair.Key == "_MobileMatchFitnessDisabled")
            {
                // True exactly when the value's text is "0".
                isMatchFitnessDisabled = (pair.Value.ToString() == "0");
            }

            if(pair.Key == "_Week")
            {
                // Any non-zero _Week marks a web player, and the feedback is sent again on every
                // reply that reports it.
                isWebPlayer = !(System.Convert.ToInt32(pair.Value) == 0);
                if(isWebPlayer)
                {
                    PlayerManager.SendFeedback("PlayedWebMatch", string.Empty, string.Empty);
                }
            }
        }

        // Unlocking needs a non-zero fitness at or above the threshold: 5 of 5 unlocks, while 0 of
        // 0 and 4 of 5 do not.
        if(matchFitness != 0 && matchFitness >= matchFitnessReq)
        {
            isMatchUnlocked = true;
        }
        else
        {
            isMatchUnlocked = false;
        }

        // Handlers run before isWebUserDataReceived is set, so on the first reply they still read
        // it as false.
        if(WebUserDataReceived != null)
        {
            WebUserDataReceived(matchFitness, matchFitnessReq, isMatchFitnessDisabled);
        }

        isWebUserDataReceived = true;
    }

    /// <summary>
    /// Repeats the user data request but keeps only _MobileWeather. On an error or a non-object
    /// reply the key stays as it was, which after a previous post is null, so PostData skips
    /// posting.
    /// </summary>
    private IEnumerator RefreshSecretKey()
    {
        WWW www = new WWW(baseLoginUrl + userDataUrl + "?AccessToken=" + Facebook.instance.accessToken);
        yield return www;

        if(www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }

        Dictionary<string, object> userData = GetJSONData(www.text);
        if(userData != null)
        {
            Dictionary<string, object> results = new Dictionary<string, object>();
            foreach(KeyValuePair<string, object> pair in userData)
            {
                if(pair.Key == "Result")
                {
                    results = (Dictionary<string, object>)pair.Value;
                }
            }

            foreach(KeyValuePair<string, object> pair in results)
            {
                if(pair.Key == "_MobileWeather")
                {
                    secretWeatherKey = new SecretInteger(System.Convert.ToInt32(pair.Value));
                }
            }
        }
    }

    private void ProcessFixtureData(Dictionary<string, object> fixtureData)
    {
        // Walks Result, then HomeClub and AwayClub, then ClubName, then UntranslatedText; any
        // missing level leaves an empty dictionary, so that team's name comes out empty.
        Dictionary<string, object> results = new Dictionary<string, object>();
        foreach(KeyValuePair<string, object> pair in fixtureData)
        {
            if(pair.Key == "Result")
            {
                results = (Dictionary<string, object>)pair.Value;
            }
        }

        Dictionary<string, object> homeClub = new Dictionary<string, object>();
        Dictionary<string, object> awayClub = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> pair in results)
        {
            if (pair.Key == "HomeClub")
            {
                homeClub = (Dictionary<string, object>)pair.Value;
            }
            if (pair.Key == "AwayClub")
            {
                awayClub = (Dictionary<string, object>)pair.Value;
            }
        }

        Dictionary<string, object> homeTeam = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> pair in homeClub)
        {
            if (pair.Key == "ClubName")
            {
                homeTeam = (Dictionary<string, object>)pair.Value;
            }
        }

        Dictionary<string, object> awayTeam = new Dictionary<string, object>();
        foreach (KeyValuePair<string, object> pair in awayClub)
        {
            if (pair.Key == "ClubName")
            {
                awayTeam = (Dictionary<string, object>)pair.Value;
            }
        }

        string hometeamname = string.Empty; string awayteamname = string.Empty;
        foreach (KeyValuePair<string, object> pair in homeTeam)
        {
            if (pair.Key == "UntranslatedText")
            {
                hometeamname = pair.Value.ToString();
            }
        }
        foreach (KeyValuePair<string, object> pair in awayTeam)
        {
            if (pair.Key == "UntranslatedText")
            {
                awayteamname = pair.Value.ToString();
            }
        }

        // The opponent is whichever name differs from the club's own. The away side is checked
        // last, so it wins when both differ. An empty name also counts as different.
        if (hometeamname != "River Park FC")
        {
            opponentName = hometeamname;
        }

        if (awayteamname != "River Park FC")
        {
            opponentName = awayteamname;
        }

        if (FixtureDataReceived != null)
        {
            FixtureDataReceived(hometeamname, awayteamname);
        }
    }

    /// <summary>
    /// Expects secretWeatherKey to be set, as PostData checks. The key is first shifted by minus
    /// the earned fitness. The checksum holds four ints: StoreMask, the fitness's first checksum
    /// shifted left 10 bits plus the key's first checksum, then both second checksums.
    /// </summary>
    private IEnumerator UpdateMatchFitness()
    {        
        Dictionary<string, object> jsonDictionary = new Dictionary<string, object>();

        SecretInteger secretMatchFitness = new SecretInteger(GameData.PlayerStats.MatchFitnessEarned);
        jsonDictionary.Add("MatchFitness", secretMatchFitness.GetValue());
        secretWeatherKey.AddValue(-GameData.PlayerStats.MatchFitnessEarned);
        int[] checksumData = new int[] {SecretInteger.StoreMask,
                                (secretMatchFitness.GetChecksum1()  << 10) +
                                secretWeatherKey.GetChecksum1(),
                                    secretMatchFitness.GetChecksum2(),
                                        secretWeatherKey.GetChecksum2()
        };
            
        jsonDictionary.Add("checksum", ConvertArray(checksumData));
        
        string writtenData = JsonFx.Json.JsonWriter.Serialize(jsonDictionary);
        // The JSON text and its length go to encryptionObj, and the result is posted as the data
        // field with Type MobileDrill and the access token.
        string encryptedData = encryptionObj.package_data(writtenData.Length,writtenData);

        WWWForm form = new WWWForm();
        form.AddField("data", encryptedData);
        form.AddField("Type", "MobileDrill");
        form.AddField("AccessToken", Facebook.instance.accessToken);
        // Clearing the key before sending means each key backs at most one post, even if the
        // request fails.
        secretWeatherKey = null;

        WWW www = new WWW(baseLoginUrl + decryptURL, form);
        yield return www;
        
        // Only failures are checked; a successful reply is not read.
        if(www.error != null)
        {
            Debug.LogError(www.error);
            yield break;
        }
    }

    private IEnumerator PostData()
    {
        if(FacebookHandler.IsSessionValid())
        {
            // The key check waits until the refresh coroutine has finished.
            yield return StartCoroutine(RefreshSecretKey());
            if(secretWeatherKey != null)
            {
                StartCoroutine(UpdateMatchFitness());
            }
        }
    }

    public void RefreshData()
    {
        // Does nothing offline or without a valid Facebook session; the two requests run
        // concurrently and may finish in either order.
        if(Application.internetReachability != NetworkReachability.NotReachable && FacebookHandler.IsSessionValid())
        {
            StartCoroutine(GetWebData(userDataUrl));
            StartCoroutine(GetWebData(fixtureDataUrl));
        }
    }

    /// <summary>
    /// Writes each int as four bytes in the order bits 16-23, 8-15, 0-7, 24-31. Each byte is XORed
    /// with the low byte of a mask that grows by a fixed step after every byte and carries over
    /// between ints, then written as two lowercase hex digits. Four ints give 16 bytes, so 32
    /// characters, and the same int at another position encodes differently.
    /// </summary>
    private string ConvertArray(int[] array)
    {
        StringBuilder sb = new StringBuilder();
        int mask = 998527;
        foreach(int num in array)
        {
            sb.Append( (( (num>>16) ^ mask)&0xFF).ToString("x2")); // conversion from int to hex
            mask += 254731;
            sb.Append( (( (num>>8) ^ mask)&0xFF).ToString("x2")); // conversion from int to hex
            mask += 254731;
            sb.Append( (( (num) ^ mask)&0xFF).ToString("x2"));  // conversion from int to hex
            mask += 254731;
            sb.Append( (( (num>>24) ^ mask)&0xFF).ToString("x2")); //conversion from int to hex
            mask += 254731;
        }
        return sb.ToString();
    }
}
