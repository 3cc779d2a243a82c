using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// RPFC member.
/// </summary>
public enum RPFC_MEMBER_ID {
	/// <summary>
	/// DEAN through GARY_MAC index RPC_MEMBER_NAME, which has 4 entries. RANDOM and NUM have no
	/// name there, and RANDOM is turned into a real member before any lookup.
	/// </summary>
	DEAN = 0,
	EXTRA,
	LAIDLOW,
	GARY_MAC,
	RANDOM,
	NUM
};

/// <summary>
/// GARY_MAC animation.
/// </summary>
public enum RPFC_MEMBER_ANIM {
	/// <summary>
	/// The order must match RPC_MEMBER_ANIM_NAME, which is read by index. NUM equals that array's
	/// length, 21.
	/// </summary>
	IDLE = 0,
	PASS,
	GOAL,
	ANNOYED,
	SIGNAL,
	BACK_HEEL,
	JUMP,
	DUCK,
	SHOOT_BK,
	PASS_BK,
	PASS_FW,
	PASS_LEFT,
	IDLE_FWD_1,
	IDLE_FWD_2,
	IDLE_RIGHT,
	IDLE_LEFT,
	FLICKUP,
	RUNUP,
	PASS_FWD,
	COACHING_CLAP_1,
	COACHING_CLAP_2,
	NUM
};

/// <summary>
/// Defender ID difined by kit color.
/// </summary>
public enum DEFENDER_ID {
	BLUE = 0,
	ORANGE,
	RED,
	TURQUOISE,
	NUM
};


/// <summary>
/// Manage loading of all game assets.
/// </summary>
public class AssetsManager : MonoBehaviour {
	
	// per team player data
	private Dictionary<int, GameAsset> m_team_player_data = new Dictionary<int, GameAsset>();
	// per rpfc member data
	private Dictionary<int, GameAsset> m_rpfc_player_data = new Dictionary<int, GameAsset>();

	// bundle asset bundle folder name
	private static readonly string[] ASSET_BUNDLE_FOLDER = 
	{
		"Teams/", 				// TEAM_PLAYERS,
		"GoalKeepers/", 		// GOALKEEPERS,
		"Stadiums/", 			// STADIUMS, 
		"Teams/", 				// TEAM_COLORS,
		"Stadiums/", 			// STADIUM_COLORS,
		"SpecialCharacters/",	// RPFC
		"Videos"				// VIDEOS
	};
	
	// bundle asset bundle file name
	private static readonly string[][] ASSET_BUNDLE_NAME = 
	{
		new string[] { 			// TEAM_PLAYERS,
			 "Birmingham",	
			"Bournemouth",	
			"Bristol",		
			"Cardiff",		
			"Chester",		
			"Hartlepool",	
			"Leeds",			
			"Leicester",		
			"Norwich",		
			"Nottingham",	
			"Oxford",		
			"Plymouth",		
			"RiverPark",		
			"Sheffield",		
			"SouthLondon",
			"York"
			
		},	
		new string[] {			// GOALKEEPERS,
		"GK_1_Blue",			
		"GK_1_Orange",		
		"GK_1_Red",
		"GK_3_Blue",			
		"GK_3_Orange",		
		"GK_3_Red"
		},
		
		new string[] {			// STADIUMS,
		"Stadium_RiverPark",
		"Stadium_Training",
		"Stadium_Oval",
		"Stadium_Away",			
		"Basketball_Court",		
		"Soccer_Academy",
		"Liverpool_Arena"
		},
		new string[] {			// TEAM_COLORS, only river park has home and away
		"RiverPark_Home",		// RiverPark_Home,
		"RiverPark_Away"		// RiverPark_Away,
		},
		new string[] {	    	// STADIUM_COLORS,
		"../Stadium_Away/Away_Colors_",		// RiverPark
		null,								// Training
		"Oval_Colors_",						// Oval
		"Away_Colors_",						// Away
								
		null,
		null,
		null
		},
		new string[] {
		"Gary_Mac_Sprites"
		},
		new string[] {
		"Gary_Mac_Power_Intro",
		"Gary_Mac_Curl_Intro",
		"Gary_Mac_Volley_Intro",
		"Gary_Mac_Deceive_Intro",
		"Gary_Mac_Corner_Intro"
		}
	};
	
	// RPC member name
	static string[] RPC_MEMBER_NAME = { "Dean", "Extra", "Laidlow", "Gary Mac" };
	// RPC member animation name
	public static string[] RPC_MEMBER_ANIM_NAME = 
	{ 
	"idle", "pass", "goal", "annoyed", "signal",
	"bkheel", "jump", "duck", "shoot_bk",
	"pass_bk", "pass_fw", "pass_left", 
	"idle_forward_arms_behind", "idle_forward_crossed_arms",
	"idle_right_look_camera", "idle_left", "flickup_fwd",
	"runup", "pass_fwd", "coaching_clap_1", "coaching_clap_2"
	};
	
    /// <summary>
    /// Outstanding load count. Each Load* call raises it before starting its coroutine, the request
    /// coroutines lower it when a load finishes or fails, and Reset sets it back to zero.
    /// </summary>
    private int m_asset_request;

	// convert anim RPFC_MEMBER_ANIM to the RPC member ID
	public static RPFC_MEMBER_ID RPFC_MEMBER_ANIM_2_ID( RPFC_MEMBER_ANIM anim )
	{
		// IDLE is shared by several members, so it maps to RANDOM. Every other listed animation
		// belongs to exactly one member, and anything unlisted, NUM included, also gives RANDOM.
		switch (anim) 
		{
			// Dean
		case RPFC_MEMBER_ANIM.IDLE :		return RPFC_MEMBER_ID.RANDOM;
		case RPFC_MEMBER_ANIM.PASS :		return RPFC_MEMBER_ID.DEAN;
		case RPFC_MEMBER_ANIM.GOAL :		return RPFC_MEMBER_ID.DEAN;
		case RPFC_MEMBER_ANIM.ANNOYED :		return RPFC_MEMBER_ID.DEAN;
		case RPFC_MEMBER_ANIM.SIGNAL :		return RPFC_MEMBER_ID.EXTRA;
		case RPFC_MEMBER_ANIM.BACK_HEEL :	return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.JUMP :		return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.DUCK :		return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.SHOOT_BK :	return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.PASS_BK :		return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.PASS_FW :		return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.PASS_LEFT :	return RPFC_MEMBER_ID.LAIDLOW;
		case RPFC_MEMBER_ANIM.IDLE_FWD_1 :	return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.IDLE_FWD_2 :	return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.IDLE_RIGHT :	return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.IDLE_LEFT :	return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.FLICKUP :		return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.RUNUP :		return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.PASS_FWD :	return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.COACHING_CLAP_1 :		return RPFC_MEMBER_ID.GARY_MAC;
		case RPFC_MEMBER_ANIM.COACHING_CLAP_2 :		return RPFC_MEMBER_ID.GARY_MAC;
		default :			return RPFC_MEMBER_ID.RANDOM;
		}
	}

	/// <summary>
	/// The singleton of the asset manager.
	/// </summary>
	private static AssetsManager m_Instance = null;
	/// <summary>
	/// Null until Initialize runs. The static helpers below dereference it without a check.
	/// </summary>
	public static AssetsManager Instance { get { return m_Instance; } }

	/// <summary>
	/// The number of active requests.
	/// </summary>
	public static int Requests { get { return Instance.m_asset_request; } }


	/// <summary>
	///  simulate stadium asset bundle issue
	/// </summary>
	public const bool STADIUM_ASSET_BUNDLE_ISSUE = true;
	
	
	// prefix of per team per country color crowd
	private const string COLOR_CROWD_PREFIX = "crowd_";
	// prefix of per team per country color crowd (flat)
	private const string COLOR_CROWD_FLAT_PREFIX = "crowd_flat_";


	// bundle add and no content unload prefab downloaded from www
	// create corresponding prefabs on success
	class GameAsset
	{
		/// <summary>
		/// obj stays null when the bundle or the asset fails to load. bReady is set in both cases,
		/// so a waiter must test obj after bReady.
		/// </summary>
		public UnityEngine.Object obj;
		public bool bReady;
	};


	// some special bundles needs cache enabled

	// get bundle cache policy
	static bool CheckBundleCache( ASSET_BUNDLE_ID id )
	{
		// Only these bundle IDs ask AssetBundleManager.Load for caching; the result is passed as
		// its last argument.
		return 
			id == ASSET_BUNDLE_ID.GK ||
			id == ASSET_BUNDLE_ID.STADIUM ||
			id == ASSET_BUNDLE_ID.RPFC;
	}

	const string ASSETS_PREFIX_DEFENDER	= "DEF_";
	const string ASSETS_PREFIX_GOALIE	= "GK_";
	
	
	/// <summary>
	///  initialize singleton isntance.
	/// </summary>
	public void Initialize()
	{
		// A second instance removes only this component and leaves the existing singleton in
		// place.
		if ( m_Instance != null ) 
		{
			Debug.LogError("AssetsManager can be instantiated only once");
			Destroy(this);
		}
		else
		{
			// Every Load, IsLoaded and Unload call addresses a bundle slot by ASSET_BUNDLE_ID cast
			// to int, so the bundle manager gets one slot per enum value.
			m_Instance = this;

			// add bundle manager
			gameObject.AddComponent<AssetBundleManager>().Initialize((int)ASSET_BUNDLE_ID.NUM);
		}
	}

	/// <summary>
	/// Gets the name of the team.
	/// </summary>
	/// <returns>
	/// The team name.
	/// </returns>
	/// <param name='team_id'>
	/// Team identifier.
	/// </param>
	public static string GetTeamName( int team_id )
	{
		// The team ID indexes the TEAMS row directly, so row order is ID order; team_id 12 gives
		// "RiverPark".
		return ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.TEAMS][team_id];
	}
	
	
	// clear all old player data
	public static void Reset()
	{
		// Drops the cached per-ID results, so the next request for an ID loads again.
		Instance.m_team_player_data.Clear();
		Instance.m_rpfc_player_data.Clear();
		Instance.m_asset_request = 0;
	}
	
	// when log out unload all bundles
	public static void ReleaseBundles()
	{
		AssetBundleManager.Unload(-1, true);
	}
	
	public static void SetData( string json_string )
	{
		AssetBundleManager.SetData(json_string);	
	}

	public static void LoadRPFCMember( RPFC_MEMBER_ID member_id, SoccerPlayer_Sprite obj_ref )
	{
		// Counted before the coroutine starts, so Requests is already nonzero when this call
		// returns.
		Instance.m_asset_request++;
		Instance.StartCoroutine(Instance.RequestRPFCMember(member_id, obj_ref));
	}

	public static void LoadDefender( DEFENDER_ID defender_id, SoccerPlayer_Sprite obj_ref, bool bUnique )
	{
		Instance.m_asset_request++;
		Instance.StartCoroutine(Instance.RequestDefender(defender_id, obj_ref, bUnique));
	}
			
	public static void LoadGoalKeeper( SoccerPlayer_Sprite obj_ref )
	{
		Instance.m_asset_request++;
		Instance.StartCoroutine(Instance.RequestGoalKeeper(obj_ref));
	}
	
	public static void LoadStadium()
	{
		Debug.Log("load stadium");
		
		// get stadium objet ....
		Instance.m_asset_request++;

		// check whether color assets are available
		if ( ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.STADIUM_COLORS][GameData.StadiumID] != null )
		{
			// Only stadiums with a STADIUM_COLORS entry reach here (RiverPark, Oval, Away). They
			// hold two counts, one for each coroutine.
			Debug.Log("load stadium colors");
			// add count for color asset loading
			Instance.m_asset_request++;
			// request stadium colors
			Instance.StartCoroutine(Instance.RequestStadiumColor());
		}

		// LoadAsset gives up when the bundle is neither loading nor loaded, so the bundle load is
		// started before RequestStadium runs.
		LoadBundle(ASSET_BUNDLE_ID.STADIUM, GameData.StadiumID);

		Instance.StartCoroutine(Instance.RequestStadium(GameData.StadiumID));
	}

	public static void LoadBundle( ASSET_BUNDLE_ID bundle_id, int asset_id )
	{
		switch (bundle_id)
		{
			// Path is folder + stadium name + "/" + color prefix + team name. Stadium 2 with team
			// 12 gives "Stadiums/Stadium_Oval/Oval_Colors_RiverPark". A null prefix or a negative
			// team skips the load without a message.
			case ASSET_BUNDLE_ID.STADIUM_COLORS:

				// get name of stadium color asset bundle
				string asset_name = ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.STADIUM_COLORS][GameData.StadiumID];

				// request color asset
				if ( asset_name != null && asset_id >= 0 )
				{
					AssetBundleManager.Load(
						(int)bundle_id, 
						ASSET_BUNDLE_FOLDER[(int)bundle_id] + 
						ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.STADIUM][GameData.StadiumID] +
						"/" + 
						asset_name + 
						ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.TEAMS][asset_id],
						CheckBundleCache(bundle_id));
				}

				break;

			// The goalkeeper path is the folder plus GameData.GoalkeeperID; asset_id is not used.
			case ASSET_BUNDLE_ID.GK:

				AssetBundleManager.Load(
					(int)bundle_id,
					ASSET_BUNDLE_FOLDER[(int)bundle_id] +
					GameData.GoalkeeperID,
					CheckBundleCache(bundle_id));

				break;
			// Folder plus the row entry for asset_id. STADIUM with 1 gives
			// "Stadiums/Stadium_Training".
			default:

				AssetBundleManager.Load(
					(int)bundle_id, 
					ASSET_BUNDLE_FOLDER[(int)bundle_id] + ASSET_BUNDLE_NAME[(int)bundle_id][asset_id],
					CheckBundleCache(bundle_id));
				break;
		}
	}
	
	
    /// <summary>
    /// Waits for the bundle, then loads one named asset into the GameAsset. A failed bundle still
    /// marks the asset ready with a null obj, which releases anyone waiting on it.
    /// </summary>
    private System.Collections.IEnumerator LoadAsset(
		ASSET_BUNDLE_ID bundle_id, 
		string name, 
		System.Type type, 
		GameAsset asset )
	{
		Debug.Log("LoadAsset (" + name + ")");
		
        // Polled once per frame until the bundle manager finishes this slot.
        while  ( AssetBundleManager.IsLoading((int)bundle_id) )
			yield return false;
			
		// check asset bundle load status
		if ( AssetBundleManager.IsLoaded((int)bundle_id) == false )
		{
			// asset bundle loading failed :(
			// abort asset loading process
			Debug.LogError("LoadAsset: asset bundle load failed (" + bundle_id + "), aborting = " + name);
			asset.obj = null;
			asset.bReady = true;
			yield break;
		}
			
		AssetBundleRequest request = AssetBundleManager.GetBundle((int)bundle_id).LoadAsync(name, type);

		// Resumes when the async load completes; request.asset is null if no asset of that name
		// and type exists.
		yield return request;

		asset.obj = request.asset;
		asset.bReady = true;

        yield return true;
    }


    /// <summary>
    /// Each caller gets its own instance, so one cached prefab can back several sprites.
    /// </summary>
    void InstantiateSuperSprite(GameObject obj_player, SoccerPlayer_Sprite obj_ref)
	{
        GameObject obj = (GameObject)(Object.Instantiate(obj_player));
        obj_ref.SetSuperSprite(obj.GetComponent<SuperSprite>());
    }

	/// <summary>
	/// Used when a request for the same ID is still in flight; it shares that result instead of
	/// loading again.
	/// </summary>
	private System.Collections.IEnumerator WaitSuperSprite(GameAsset asset_data, SoccerPlayer_Sprite obj_ref)
	{
		while  ( asset_data.bReady == false )
			yield return false;

		if ( asset_data.obj != null )
		{
			InstantiateSuperSprite(
				(GameObject)asset_data.obj, 
				obj_ref);
		}

        m_asset_request--;

		yield return true;
	}

    /// <summary>
    /// Loads into a local GameAsset and copies the result into asset_data before anything else, so
    /// waiting requests wake on failure too.
    /// </summary>
    System.Collections.IEnumerator RequestSuperSprite(
		ASSET_BUNDLE_ID bundle_id, 
		string name, 
		SoccerPlayer_Sprite obj_ref,
		GameAsset asset_data )
    {
		GameAsset asset = new GameAsset();
		
		yield return StartCoroutine(LoadAsset(
			bundle_id, 
			name, 
			typeof(GameObject), 
			asset));

		if ( asset_data != null )
		{
			asset_data.obj = asset.obj;
			asset_data.bReady = true;
		}

        if ( asset.obj == null )
        {
            // A missing asset hides the sprite and still releases its count.
            Debug.LogError("RequestSuperSprite (" + obj_ref.gameObject.name + ") : request asset not found = " + name);

            // hide this sprite
            obj_ref.gameObject.active = false;
            m_asset_request--;
            yield break;
        }
        
        InstantiateSuperSprite((GameObject)asset.obj, obj_ref);
        
        m_asset_request--;
        
				yield return true;
    }
		
	/// <summary>
	/// Caches by id within the given list. The first request adds an entry and loads; later ones
	/// reuse a finished result or wait on it.
	/// </summary>
	private void LoadSuperSprite(
		Dictionary<int, GameAsset> data_list,
		SoccerPlayer_Sprite obj_ref,
		ASSET_BUNDLE_ID bundle_id,
		int id,
		string asset_name)
	{
		GameAsset asset_data;
        
        // check whether requested data exists
		if ( data_list.TryGetValue(id, out asset_data ) )
		{
			// A cached failure hides this sprite as well, matching the first request.
			if ( asset_data.bReady )
			{
				// no unloaded asset available, but still bundle asset
				if ( asset_data.obj != null )
				{
					InstantiateSuperSprite(
						(GameObject)asset_data.obj, 
						obj_ref);
				}
				else
				{
					// hide this sprite
					obj_ref.gameObject.active = false;
				}

				m_asset_request--;
			}
			else
			{
				StartCoroutine(WaitSuperSprite(asset_data, obj_ref));
			}
		}
		else
		{
        	// Added before the coroutine starts, so a second call in the same frame finds the
        	// entry and waits instead of loading twice.
        	asset_data = new GameAsset();
        	data_list.Add(id, asset_data);

			StartCoroutine(RequestSuperSprite(
				bundle_id, 
				asset_name,
				obj_ref, 
				asset_data));
		}
	}

    System.Collections.IEnumerator RequestRPFCMember(RPFC_MEMBER_ID member_id, SoccerPlayer_Sprite obj_ref)
    {
        // Held until GameData.GoalkeeperID is set, the same gate RequestGoalKeeper uses.
        while (GameData.GoalkeeperID == string.Empty)
        {
            yield return false;
        }

		// get random number for random selection
        int id = (member_id == RPFC_MEMBER_ID.RANDOM) ? Random.Range(0, (int)RPFC_MEMBER_ID.GARY_MAC) : (int)member_id;

		// Integer Random.Range excludes its upper bound, so RANDOM picks 0 to 2, never GARY_MAC.
		// Members below GARY_MAC use the kit name plus "_Laidlow" etc. from TEAM_COLORS; GARY_MAC
		// uses "Gary Mac" from RPFC. The cache key is the resolved id.
		string asset_name = (id < (int)RPFC_MEMBER_ID.GARY_MAC) ? GameData.RpfcKitAssetName + "_" + RPC_MEMBER_NAME[id] : RPC_MEMBER_NAME[id];
		ASSET_BUNDLE_ID bundle_id =  (id < (int)RPFC_MEMBER_ID.GARY_MAC) ? ASSET_BUNDLE_ID.TEAM_COLORS : ASSET_BUNDLE_ID.RPFC;
		
		// Dean, Extra, Laidlow has kit asset bundle
		LoadSuperSprite(
			m_rpfc_player_data,
			obj_ref,
			bundle_id,
			id,
			asset_name);
    }

    // load team player 
    System.Collections.IEnumerator RequestDefender(DEFENDER_ID defender_id, SoccerPlayer_Sprite obj_ref, bool bUnique)
    {
        yield return true;
    }
	
    System.Collections.IEnumerator RequestGoalKeeper(SoccerPlayer_Sprite obj_ref)
	{
        while (GameData.GoalkeeperID == string.Empty)
        {
            yield return false;
        }

        // A null asset_data means goalkeepers are not cached; every call loads again.
        StartCoroutine( RequestSuperSprite(ASSET_BUNDLE_ID.GK, GameData.GoalkeeperID, obj_ref, null));
	}
	
	
    /// <summary>
    /// Instantiates the stadium once GameData.Stadium exists. The bundle is unloaded only after
    /// that, since the prefab comes from it.
    /// </summary>
    System.Collections.IEnumerator RequestStadium( int stadium_id )
    {
		Debug.Log("request stadium");
		
		GameAsset asset = new GameAsset();
		
		yield return StartCoroutine(LoadAsset(
			ASSET_BUNDLE_ID.STADIUM, 
			ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.STADIUM][stadium_id],
			typeof(GameObject), 
			asset));
		if ( asset.obj == null )
		{
			Debug.LogError("RequestStadium (" + stadium_id + ") [ " + ASSET_BUNDLE_NAME[(int)ASSET_BUNDLE_ID.STADIUM][stadium_id] + " ] : stadium not found");

			// abort locking
			m_asset_request--;

			yield break;
		}

		
		// wait until game object exists
		while (GameData.Stadium == null)
			yield return false;

		GameData.Stadium.SetStadium((GameObject)Instantiate(asset.obj));
		
		if ( GameData.Ball != null )
		{
			// The ball is switched to physics only once the stadium is in place, and woken so it
			// does not stay asleep.
			Rigidbody ball_rb = GameData.Ball.rigidbody;
			ball_rb.isKinematic = false;
			ball_rb.WakeUp();
		}

		AssetBundleManager.Unload((int)ASSET_BUNDLE_ID.STADIUM, false);

		// finish locking
        m_asset_request--;

        yield return true;
    }

    System.Collections.IEnumerator RequestStadiumColor()
    {
		yield return true;
    }
	
}
