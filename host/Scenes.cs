// The host's scene table: what each scene of the game holds, in the order of the game's SCENES. Each
// object gets its game components and the few values its Inspector would set; the rest is filled as
// the scene would fill it (SceneBuilder.FillReferences).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// Every builder works the same way: it adds objects through one SceneBuilder, sets private fields
/// by name with Set, and calls FillReferences once the objects exist. Steps that come after
/// FillReferences (in Map, GameTypeMenu and GameLevel) read fields with Get, so they depend on
/// FillReferences having filled those fields.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// Enum.GetNames returns the names sorted by their underlying values. So Names[i] names the
	/// scene that Build(i) builds only while the SCENES values run 0, 1, 2 and so on without gaps.
	/// Program copies this array into Application.LevelNames before each load.
	/// </summary>
	public static readonly string[] Names = Enum.GetNames(typeof(SCENES));

	/// <summary>
	/// The index is cast straight to SCENES. An index with no case of its own falls to default,
	/// which adds no objects and only runs FillReferences.
	/// </summary>
	public static void Build(int index)
	{
		// Each load gets a new builder. Program.LoadScene unloads the previous scene before
		// calling here, so nothing from that scene's builder carries over.
		SceneBuilder b = new SceneBuilder();
		switch ((SCENES)index)
		{
			case SCENES.LOADING_LEVEL: Boot(b); break;
			case SCENES.MAP: Map(b); break;
			case SCENES.GAME_TYPE_MENU: GameTypeMenu(b); break;
			// where a quit tutorial goes: the menu it is played from
			case SCENES.Tutorial: GameTypeMenu(b); break;
			case SCENES.WAIT_LEVEL: WaitLevel(b); break;
			case SCENES.GAME_LEVEL: GameLevel(b); break;
			// The video scene holds a single object, PlayVideo.
			case SCENES.VIDEO_LEVEL: b.Add("PlayVideo", typeof(PlayVideoLevel)); b.FillReferences(); break;
			default: b.FillReferences(); break;
		}
	}

	// The lasting objects, then the boot helper that goes on to the map.
	static void Boot(SceneBuilder b)
	{
		// All of these components sit on the one GameData object. Add gives them default values,
		// so the two lines below set what the Inspector would set: Apply takes GlobalSettings'
		// values from the JSON file, and the localisation field gets the text asset.
		GameObject data = b.Add("GameData", typeof(GameData), typeof(PlayerManager), typeof(GlobalSettings), typeof(AudioManager),
			typeof(RIJNDAEL_encryption), typeof(FacebookHandler), typeof(WebIntegrationManager), typeof(LocalisationManager),
			typeof(InAppPurchasing), typeof(TapjoyManager), typeof(DatedEventsController));
		SceneBuilder.Apply(data.GetComponent<GlobalSettings>(), "Inspector/GlobalSettings.json");
		SceneBuilder.Set(data.GetComponent<LocalisationManager>(), "localistationFile", SceneBuilder.TextFile("Text/Localisation.txt"));
		// BootHelper is added after GameData, and FillReferences runs after both so that it can
		// see every object of this scene.
		b.Add("BootHelper", typeof(BootHelper));
		b.FillReferences();
	}

	/// <summary>
	/// The names are indexed by the location's position in the kinds array in Map. Both arrays hold
	/// seven entries, and the labelTitle loop at the end of Map runs over locations.Count, so the
	/// two arrays must stay the same length.
	/// </summary>
	static readonly string[] LocationNames = { "Training Centre", "Shooting Drills", "Passing Drills", "Tactics Board", "Club House", "VIP Club", "Match Fitness" };

	// the close buttons that the scene leaves to be filled get names that tell them apart, as the nav views' have
	static readonly Dictionary<string, string> CloseButtons = new Dictionary<string, string> {
		{ "IntroView", "IntroCloseButton" }, { "matchfitnessView", "MatchFitnessMapCloseButton" }, { "matchFitnessViewExpaned", "MatchFitnessCloseButton" },
		{ "vipClubView", "VIPClubCloseButton" }, { "newWebPlayerView", "NewWebPlayerCloseButton" }, { "genericNotification", "NotificationCloseButton" } };

	/// <summary>
	/// Only locations 0 to 3 get an upgrade path, because the loop checks i &lt;
	/// UpgradeLevels.Length. For example, location 0 upgrades at level 1 and location 3 at level
	/// 15.
	/// </summary>
	static readonly int[] UpgradeLevels = { 1, 11, 13, 15 };

	/// <summary>
	/// Map builds the cameras, the seven locations, MapController, the intro view, the four nav
	/// views with their swap buttons, the Match Fitness views and the ferris wheel. After
	/// FillReferences it hides every View, renames some close buttons and fills PanelManager's
	/// list. The object names it chooses are the names that the host's press command looks up.
	/// </summary>
	static void Map(SceneBuilder b)
	{
		b.Add("UIManager", typeof(UIManager));
		// The camera's Animation plays a 3-second clip named MapIntro, and CameraScrollController
		// drives that same Animation. While the clip plays, the screen command lists the camera as
		// "MapCamera: playing MapIntro".
		GameObject mapCamera = b.Add("MapCamera", typeof(Camera), typeof(Animation), typeof(CameraScrollController));
		mapCamera.transform.position = new Vector3(0f, 40f, -60f);
		Animation intro = mapCamera.GetComponent<Animation>();
		intro.clip = new AnimationClip { name = "MapIntro", length = 3f };
		SceneBuilder.Set(mapCamera.GetComponent<CameraScrollController>(), "cameraAnim", intro);
		GameObject navBar = b.Add("NavBarCamera", typeof(Camera));
		// The nav bar gets its own orthographic camera, which the ObjectOrientator on NavBar is
		// given.
		navBar.GetComponent<Camera>().orthographic = true;
		GameObject orientator = b.Add("NavBar", typeof(ObjectOrientator));
		SceneBuilder.Set(orientator.GetComponent<ObjectOrientator>(), "camera", navBar.GetComponent<Camera>());

		List<MapLocation> locations = new List<MapLocation>();
		// Entry i is the component type for GAME_LOCATION value i, so this order must follow the
		// enum. Each type must be MapLocation or derive from it; otherwise
		// GetComponent<MapLocation> below returns null.
		Type[] kinds = { typeof(MapLocation), typeof(MapLocation), typeof(PassingDrillsLocation), typeof(MapLocation),
			typeof(ClubHouseLocation), typeof(VIPClubLocation), typeof(MatchFitnessLocation) };
		for (int i = 0; i < kinds.Length; i++)
		{
			// The cast assumes GAME_LOCATION values run 0 to 6 in this order. The object takes the
			// enum's name, and later lookups such as
			// locations[(int)GameData.GAME_LOCATION.MatchFitness] rely on the list keeping this
			// order.
			GameData.GAME_LOCATION where = (GameData.GAME_LOCATION)i;
			GameObject go = b.Add(where.ToString(), kinds[i]);
			// The locations are spread in a row of three depths. x steps 10 from -30, and z cycles
			// 0, 10, 20; for i = 4 this gives (10, 0, 10).
			go.transform.position = new Vector3(-30f + 10f * i, 0f, 10f * (i % 3));
			MapLocation location = go.GetComponent<MapLocation>();
			SceneBuilder.Set(location, "gameLocation", where);
			// the Match Fitness location opens its views in place of a drill menu
			SceneBuilder.Set(location, "isLocked", where == GameData.GAME_LOCATION.MatchFitness);
			// a drill location's upgrade path: a level where no mode unlocks, and its blank mesh
			if (i < UpgradeLevels.Length)
			{
				// UpgradePath is created with new rather than added as a component. It holds the
				// level and a single child MeshRenderer named UpgradeMesh under the location.
				UpgradePath path = new UpgradePath();
				SceneBuilder.Set(path, "levelToUpgradeAt", UpgradeLevels[i]);
				SceneBuilder.Set(path, "upgradeMeshs", new[] { b.Add("UpgradeMesh", go, typeof(MeshRenderer)).GetComponent<MeshRenderer>() });
				SceneBuilder.Set(location, "upgradePaths", new[] { path });
			}
			// Each location gets a ticker child, which holds one SpriteText child named
			// alertTicker as its only scene item.
			GameObject ticker = b.Add("alertTickerTapeText", go, typeof(TickerTapeText));
			SceneBuilder.Set(ticker.GetComponent<TickerTapeText>(), "sceneItems", new[] { b.Add("alertTicker", ticker, typeof(SpriteText)) });
			SceneBuilder.Set(location, "alertTickerTapeText", ticker.GetComponent<TickerTapeText>());
			locations.Add(location);
		}
		GameObject controller = b.Add("MapController", typeof(MapController));
		// MapController's list keeps the GAME_LOCATION order, so index i is location i.
		SceneBuilder.Set(controller.GetComponent<MapController>(), "mapLocations", locations);
		SceneBuilder.Set(controller.GetComponent<MapController>(), "mapCamera", mapCamera.GetComponent<Camera>());
		SceneBuilder.Set(controller.GetComponent<MapController>(), "navBarCamera", navBar.GetComponent<Camera>());

		// WelcomePanel is a child panel that holds the Facebook and skip buttons and the three
		// text fields. Their object names, FacebookButton and SkipButton, are what press uses.
		GameObject introView = b.Add("IntroView", typeof(IntroView));
		GameObject welcome = b.Add("WelcomePanel", introView, typeof(UIPanel));
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "panel", welcome.GetComponent<UIPanel>());
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "hideAtStart", true);
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "fbButton", b.Add("FacebookButton", welcome, typeof(GenericButton)).GetComponent<GenericButton>());
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "skipSignInButton", b.Add("SkipButton", welcome, typeof(GenericButton)).GetComponent<GenericButton>());
		foreach (string field in new[] { "topBarTitle", "headerTitle", "bodyText" })
			SceneBuilder.Set(introView.GetComponent<IntroView>(), field, b.Add(field, welcome, typeof(SpriteText)).GetComponent<SpriteText>());

		// the nav bar's buttons swap it for their view, whose close button swaps it back
		UIPanel navBarPanel = orientator.AddComponent<UIPanel>();
		// The list starts with the intro view. Each nav view is added as it is built, three more
		// views are added after FillReferences, and the result becomes PanelManager's views.
		List<View> views = new List<View> { introView.GetComponent<IntroView>() };
		foreach (Type kind in new[] { typeof(SettingsView), typeof(InviteFriendsView), typeof(AppSupportView), typeof(PlayerStatsView) })
		{
			// Stripping "View" gives names such as Settings, InviteFriends, AppSupport and
			// PlayerStats. From these come the objects SettingsButton, SettingsOpen, SettingsClose
			// and SettingsCloseButton, and NavViewControls later finds Settings and InviteFriends
			// by these names.
			string name = kind.Name.Replace("View", "");
			View navView = b.Add(name, kind).GetComponent<View>();
			UIPanel viewPanel = navView.gameObject.AddComponent<UIPanel>();
			SceneBuilder.Set(navView, "panel", viewPanel);
			// The open SwapPanels sits under NavBar. Its UIButton child, for example SettingsOpen
			// labelled SETTINGS, calls SwapPanel, which brings in the view's panel and dismisses
			// the nav bar's.
			SwapPanels open = b.Add(name + "Button", orientator, typeof(SwapPanels)).GetComponent<SwapPanels>();
			SceneBuilder.Set(open, "_bringInPanel", viewPanel);
			SceneBuilder.Set(open, "_dismissPanel", navBarPanel);
			Button(b, name + "Open", open.gameObject, open, "SwapPanel", name.ToUpper());
			// The close side swaps the same two panels in reverse. Its button, for example
			// SettingsCloseButton labelled CLOSE, becomes the view's closeButton.
			SwapPanels close = b.Add(name + "Close", navView.gameObject, typeof(SwapPanels)).GetComponent<SwapPanels>();
			SceneBuilder.Set(close, "_bringInPanel", navBarPanel);
			SceneBuilder.Set(close, "_dismissPanel", viewPanel);
			SceneBuilder.Set(navView, "closeButton", Button(b, name + "CloseButton", close.gameObject, close, "SwapPanel", "CLOSE"));
			views.Add(navView);
		}
		GameObject panels = b.Add("PanelManager", typeof(PanelManager));
		// the Match Fitness location's views: the map's, and the expanded one that holds the next fixture
		MapLocation matchFitness = locations[(int)GameData.GAME_LOCATION.MatchFitness];
		foreach (string field in new[] { "matchfitnessView", "matchFitnessViewExpaned" })
			SceneBuilder.Set(matchFitness, field, b.Add(field, matchFitness.gameObject, typeof(MatchFitnessView)).GetComponent<MatchFitnessView>());
		// Get reads back the view that the loop above stored under that field name.
		MatchFitnessView expanded = SceneBuilder.Get<MatchFitnessView>(matchFitness, "matchFitnessViewExpaned");
		SceneBuilder.Set(expanded, "isExpandedView", true);
		b.Add("Fixture", expanded.gameObject, typeof(FixtureView));

		// The wheel's Animation holds a looping 20-second clip. Because it loops, screen keeps
		// listing the wheel as playing FerrisWheelTurn while the clip plays.
		GameObject ferrisWheel = b.Add("FerrisWheel", typeof(FerrisWheel), typeof(Animation));
		SceneBuilder.Set(ferrisWheel.GetComponent<FerrisWheel>(), "ferrisWheelAnim", ferrisWheel.GetComponent<Animation>());
		ferrisWheel.GetComponent<Animation>().clip = new AnimationClip { name = "FerrisWheelTurn", length = 20f, wrapMode = WrapMode.Loop };
		SceneBuilder.Set(ferrisWheel.GetComponent<FerrisWheel>(), "ferrisWheelButton", b.Add("FerrisWheelButton", ferrisWheel, typeof(UIButton3D)).GetComponent<UIButton3D>());

		// The steps below need the fields that FillReferences filled, such as the popups' close
		// buttons, vipClubView, newWebPlayerView, genericNotification and the intro view's title
		// texts.
		b.FillReferences();
		// This loop covers every View found at this point, including the ones FillReferences
		// filled in. The CloseButtons keys must equal the popup objects' names exactly for a close
		// button to be renamed.
		foreach (View popup in UnityEngine.Object.FindObjectsOfType<View>())
		{
			SceneBuilder.Set(popup, "hideAtStart", true);
			if (CloseButtons.ContainsKey(popup.name))
				SceneBuilder.Get<UIButton>(popup, "closeButton").name = CloseButtons[popup.name];
		}
		// the views that the game toggles (it shows the expanded Match Fitness view itself, over the map)
		views.Add(SceneBuilder.Get<View>(locations[(int)GameData.GAME_LOCATION.VIPClub], "vipClubView"));
		views.Add(SceneBuilder.Get<View>(matchFitness, "newWebPlayerView"));
		views.Add(SceneBuilder.Get<View>(panels.GetComponent<PanelManager>(), "genericNotification"));
		SceneBuilder.Set(panels.GetComponent<PanelManager>(), "views", views.ToArray());
		// GameObject.Find uses the names given to the nav views in the loop above.
		NavViewControls(GameObject.Find("Settings").GetComponent<SettingsView>(), GameObject.Find("InviteFriends").GetComponent<InviteFriendsView>());

		// The title logo and the tap-to-start objects have their renderers disabled, so
		// Controls.Seen fails for them and screen leaves out their text, even though
		// tapToStartText has its words set.
		IntroView view = introView.GetComponent<IntroView>();
		SceneBuilder.Text(view, "tapToStartText", "TAP TO START");
		foreach (string title in new[] { "titleLogo", "tapToStartTextBG", "tapToStartText" })
			SceneBuilder.Get<Component>(view, title).renderer.enabled = false;
		SceneBuilder.Text(view, "bodyText", "Log in with Facebook to compete with your friends, or skip for now.");
		SceneBuilder.Get<GenericButton>(view, "fbButton").Text = "LOG IN";
		SceneBuilder.Get<GenericButton>(view, "skipSignInButton").Text = "SKIP";
		// Location i gets LocationNames[i] as its label title, so the two orders must agree.
		for (int i = 0; i < locations.Count; i++)
			SceneBuilder.Text(locations[i], "labelTitle", LocationNames[i]);
	}

	// The modes of the chosen location, each with its appointment timer, and the mode's details with Play.
	static void GameTypeMenu(SceneBuilder b)
	{
		// GameTypeMenu also builds the scene that SCENES.Tutorial loads. It adds five mode entries
		// under GameTypePanel, the details view with Play and drill progress, the menu manager
		// with home and buy-coins controls, and the leaderboard.
		b.Add("UIManager", typeof(UIManager));
		GameObject menuCamera = b.Add("MenuCamera", typeof(Camera));
		GameObject bgCamera = b.Add("BackgroundCamera", typeof(Camera));
		b.Add("NavBar", typeof(ObjectOrientator));
		b.Add("Coins", typeof(CoinsView));

		GameObject panel = b.Add("GameTypePanel", typeof(GameTypePanel));
		List<GameTypeMenuView> views = new List<GameTypeMenuView>();
		foreach (GameData.GAME_TYPE type in new[] { GameData.GAME_TYPE.Countdown, GameData.GAME_TYPE.Knockout, GameData.GAME_TYPE.Lifeline, GameData.GAME_TYPE.Rush, GameData.GAME_TYPE.Tutorial })
		{
			// Each mode object takes the GAME_TYPE name and carries its view, button and
			// appointment. Its button label is the upper-case name, so Knockout shows as
			// "Knockout: [KNOCKOUT]" on screen, because the button has no spriteText.
			GameObject go = b.Add(type.ToString(), panel, typeof(GameTypeMenuView), typeof(UIButton), typeof(Appointment));
			GameTypeMenuView view = go.GetComponent<GameTypeMenuView>();
			SceneBuilder.Set(view, "gameType", type);
			SceneBuilder.Set(view, "button", go.GetComponent<UIButton>());
			SceneBuilder.Set(view, "appointment", go.GetComponent<Appointment>());
			go.GetComponent<UIButton>().Text = type.ToString().ToUpper();
			// The NextGameView child, for example CountdownNextGame with its CountdownPayButton,
			// and the Appointment refer to each other. Each one is set on the other.
			GameObject next = b.Add(type + "NextGame", go, typeof(NextGameView));
			SceneBuilder.Set(next.GetComponent<NextGameView>(), "appointment", go.GetComponent<Appointment>());
			SceneBuilder.Set(next.GetComponent<NextGameView>(), "payButton", b.Add(type + "PayButton", next, typeof(UIButton)).GetComponent<UIButton>());
			SceneBuilder.Set(go.GetComponent<Appointment>(), "nextGameView", next.GetComponent<NextGameView>());
			views.Add(view);
		}
		SceneBuilder.Set(panel.GetComponent<GameTypePanel>(), "gameTypeViews", views);

		GameObject details = b.Add("GameDetailsView", typeof(GameDetailsView));
		// The details view starts hidden. Its PlayButton gets the label PLAY only after
		// FillReferences.
		SceneBuilder.Set(details.GetComponent<GameDetailsView>(), "hideAtStart", true);
		SceneBuilder.Set(details.GetComponent<GameDetailsView>(), "playButton", b.Add("PlayButton", details, typeof(UIButton)).GetComponent<UIButton>());
		GameObject progress = b.Add("DrillProgress", details, typeof(DrillProgressView));
		SceneBuilder.Set(details.GetComponent<GameDetailsView>(), "drillProgressView", progress.GetComponent<DrillProgressView>());
		DrillProgress(b, progress.GetComponent<DrillProgressView>());

		GameObject manager = b.Add("GameTypeMenuManager", typeof(GameTypeMenuManager));
		SceneBuilder.Set(manager.GetComponent<GameTypeMenuManager>(), "mainCamera", menuCamera.GetComponent<Camera>());
		SceneBuilder.Set(manager.GetComponent<GameTypeMenuManager>(), "bgCamera", bgCamera.GetComponent<Camera>());
		SceneBuilder.Set(manager.GetComponent<GameTypeMenuManager>(), "homeButton", b.Add("HomeButton", manager, typeof(UIButton)).GetComponent<UIButton>());
		GameObject buyCoins = b.Add("BuyCoinsView", manager, typeof(BuyCoinsView));
		SceneBuilder.Set(buyCoins.GetComponent<BuyCoinsView>(), "hideAtStart", true);
		SceneBuilder.Set(buyCoins.GetComponent<BuyCoinsView>(), "buyButton", b.Add("BuyCoinsButton", buyCoins, typeof(UIButton)).GetComponent<UIButton>());
		SceneBuilder.Set(manager.GetComponent<GameTypeMenuManager>(), "buyCoinsView", buyCoins.GetComponent<BuyCoinsView>());
		// In this scene PanelManager manages only the buy-coins view.
		GameObject panels = b.Add("PanelManager", typeof(PanelManager));
		SceneBuilder.Set(panels.GetComponent<PanelManager>(), "views", new View[] { buyCoins.GetComponent<BuyCoinsView>() });

		// the Club House's friends leaderboard
		GameObject board = b.Add("Leaderboard", typeof(LeaderboardView), typeof(LeaderBoardManager));
		SceneBuilder.Set(board.GetComponent<LeaderBoardManager>(), "leaderboardView", board.GetComponent<LeaderboardView>());
		// The row is built as a scene object and turned into an asset by PlayerLoop.MakeAsset
		// before the leaderboard takes it as its item prefab.
		GameObject row = b.Add("LeaderboardRow", typeof(HighScoreListItem), typeof(PlayerInfo));
		SceneBuilder.Set(row.GetComponent<HighScoreListItem>(), "_playerInfo", row.GetComponent<PlayerInfo>());
		PlayerLoop.MakeAsset(row);
		SceneBuilder.Set(board.GetComponent<LeaderboardView>(), "m_PrefabLeaderBoardItem", row);

		b.FillReferences();
		// The timer is read from each appointment after FillReferences. Every mode gets 30 minutes
		// except the tutorial, and each mode's next-game view starts hidden.
		foreach (GameTypeMenuView view in views)
		{
			// the tutorial is a mode with no wait
			SceneBuilder.Set(SceneBuilder.Get<CountdownTimer>(view.Appointment, "timer"), "minutes", view.GameType == GameData.GAME_TYPE.Tutorial ? 0 : 30);
			SceneBuilder.Set(view.Appointment.NextGameView, "hideAtStart", true);
		}
		SceneBuilder.Get<UIButton>(details.GetComponent<GameDetailsView>(), "playButton").Text = "PLAY";
		// The leaderboard's intro view comes from FillReferences, and its panel is set to slide in
		// from the right.
		SceneBuilder.Get<View>(board.GetComponent<LeaderboardView>(), "leaderboardIntroView").Panel.bringInMode = UIPanelManager.SHOW_MODE.BRING_IN_FROM_RIGHT;
	}

	// A drill's medal thresholds, each with its bar and trophy.
	static void DrillProgress(SceneBuilder b, DrillProgressView view)
	{
		// Each call fills one field of the view with three named elements listed in the order
		// bronze, silver, gold. The three calls use the same order for a medal's bar, score text
		// and trophy.
		b.Elements<UIProgressBar>(view, "progressBars", "BronzeBar", "SilverBar", "GoldBar");
		b.Elements<SpriteText>(view, "thresholdTexts", "BronzeScore", "SilverScore", "GoldScore");
		b.Elements<PackedSprite>(view, "trophies", "BronzeTrophy", "SilverTrophy", "GoldTrophy");
	}

	// The loading screen: the tips of the drill's kind, then the drill.
	static void WaitLevel(SceneBuilder b)
	{
		// The tips come from Inspector/Tips.json under Application.dataPath. This is an array
		// whose entries give type, genericType, title and description.
		GameObject wait = b.Add("WaitLevel", typeof(WaitLevelManager));
		WaitLevelManager manager = wait.GetComponent<WaitLevelManager>();
		int i = 0;
		// The objects are named Tip0, Tip1 and so on, because i is read before it is incremented.
		// An empty array gives the manager no tips.
		foreach (JToken tip in JArray.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.dataPath, "Inspector/Tips.json"))))
		{
			GameObject go = b.Add("Tip" + i++, wait, typeof(GameTip), typeof(UIPanel));
			GameTip gameTip = go.GetComponent<GameTip>();
			// The type must be the exact name of a MINIGAME_TYPE member; any other string makes
			// Enum.Parse throw and stops the scene load.
			gameTip.type = (MINIGAME_TYPE)Enum.Parse(typeof(MINIGAME_TYPE), (string)tip["type"]);
			gameTip.genericType = (bool)tip["genericType"];
			gameTip.m_tipPanel = go.GetComponent<UIPanel>();
			// Every tip panel starts hidden.
			gameTip.m_tipPanel.startHidden = true;
			gameTip.m_tipTitle = b.Add("TipTitle", go, typeof(SpriteText)).GetComponent<SpriteText>();
			gameTip.m_tipTitle.Text = (string)tip["title"];
			gameTip.m_tipDescription = b.Add("TipText", go, typeof(SpriteText)).GetComponent<SpriteText>();
			gameTip.m_tipDescription.Text = (string)tip["description"];
			manager.gameTips.Add(gameTip);
		}
		// The custom intro is a GameTip whose hidden panel is its only field set here.
		GameObject intro = b.Add("CustomIntro", wait, typeof(GameTip), typeof(UIPanel));
		intro.GetComponent<UIPanel>().startHidden = true;
		manager.customIntro = intro.GetComponent<GameTip>();
		manager.customIntro.m_tipPanel = intro.GetComponent<UIPanel>();
		b.FillReferences();
	}

	// A control that calls a method of the scene when tapped, as its Inspector names it.
	static UIButton Button(SceneBuilder b, string name, GameObject parent, MonoBehaviour script, string method, string text = "")
	{
		// The button's label is a child SpriteText named after it plus "Text". Because it is the
		// button's spriteText, Controls.Texts reports it under the button's name; for example,
		// StartButton shows as "StartButton: START". An empty text, the default, is not listed.
		UIButton button = b.Add(name, parent, typeof(UIButton)).GetComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		button.spriteText = b.Add(name + "Text", button.gameObject, typeof(SpriteText)).GetComponent<SpriteText>();
		button.Text = text;
		return button;
	}

	// The drill: the ball, the player and his controls, the camera, the stadium, the HUD, the power-up
	// panel, pause and quit, the end screen, and the wall, targets and posts as blank prefabs.
	static void GameLevel(SceneBuilder b)
	{
		// GameLevel builds the drill scene. It adds the cameras and ball, the player and control
		// systems, gesture paths, stadium, ground and goal, and the Minigame with its prefabs. It
		// then adds the HUD, pause and quit, power-ups, store and end screen, and after
		// FillReferences it hides every panel, reparents HUD texts and wires the pause buttons.
		b.Add("UIManager", typeof(UIManager));
		b.Add("TouchManager", typeof(CR_TouchManager));
		GameObject camera = b.Add("MainCamera", typeof(Camera), typeof(GameCamera), typeof(DollyEffect));
		// The camera stands 3 units behind the origin at height 1.6 and looks along +x, the
		// direction in which the goal and wall lie.
		camera.transform.position = new Vector3(-3f, 1.6f, 0f);
		camera.transform.rotation = Quaternion.LookRotation(Vector3.right);
		b.Add("GUICamera", typeof(Camera)).GetComponent<Camera>().orthographic = true;

		// The ball's tag, collider, physics material and mass are set here because the Inspector
		// would set them. Its trail and particle effects are named children.
		GameObject ball = b.Add("Ball", typeof(MeshRenderer), typeof(Rigidbody), typeof(SphereCollider), typeof(ConstantForce), typeof(SoccerBall));
		ball.tag = "ball";
		ball.GetComponent<SphereCollider>().radius = 0.11f;
		ball.GetComponent<SphereCollider>().material = new PhysicMaterial("Ball") { bounciness = 0.5f };
		ball.GetComponent<Rigidbody>().mass = 0.45f;
		b.Elements<TrailRenderer>(ball.GetComponent<SoccerBall>(), "_trailEffects", "Trail", "FireTrail");
		b.Elements<ParticleSystem>(ball.GetComponent<SoccerBall>(), "_particleEffects", "Flames");
		b.Add("Player", typeof(SoccerPlayer));
		GameObject control = b.Add("PlayerControl", typeof(PlayerControlSystem));
		PlayerControlSystem controls = control.GetComponent<PlayerControlSystem>();
		// The shoot system is added first and the flick system second; FLICK_SHOOT is selected as
		// the current system.
		controls.controlSystems.Add(b.Add("ShootControl", control, typeof(ShootControlSystem)).GetComponent<ShootControlSystem>());
		controls.controlSystems.Add(b.Add("FlickControl", control, typeof(FlickShootSystem)).GetComponent<FlickShootSystem>());
		controls.currentSystem = CONTROL_SYSTEM.FLICK_SHOOT;
		GameObject paths = b.Add("Paths", typeof(PathsController));
		paths.GetComponent<PathsController>().targetObject = b.Add("GestureTrail", paths, typeof(TrailRenderer));
		// the tutorial's gestures, one path each
		foreach (JProperty gesture in JObject.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.dataPath, "Inspector/GesturePaths.json"))).Properties())
		{
			iTweenPath path = b.Add(gesture.Name, paths, typeof(iTweenPath)).GetComponent<iTweenPath>();
			path.pathName = gesture.Name;
			foreach (JToken node in gesture.Value)
				path.nodes.Add(new Vector3((float)node[0], (float)node[1], (float)node[2]));
		}

		GameObject stadium = b.Add("Stadium", typeof(StadiumHandler), typeof(StadiumManager));
		foreach (string arena in new[] { "LiverpoolArena", "TrainingGround" })
			stadium.GetComponent<StadiumManager>().stadiumPrefabs.Add(b.Prefab(arena, typeof(StadiumSettings)));
		// A box 1 unit high centred at y -0.5 puts the ground's top face at y 0.
		b.Add("Ground", typeof(BoxCollider)).GetComponent<BoxCollider>().size = new Vector3(200f, 1f, 200f);
		GameObject.Find("Ground").transform.position = new Vector3(0f, -0.5f, 0f);

		GameObject game = b.Add("Minigame", typeof(Minigame));
		Minigame minigame = game.GetComponent<Minigame>();
		minigame.gamesSourceFiles = new GamesSourceFiles { gameTextFiles = new List<TextAsset>() };
		// Every .txt file in the GameSourceFiles folder under dataPath is loaded through
		// SceneBuilder.TextFile by its path relative to that folder.
		foreach (string file in System.IO.Directory.GetFiles(System.IO.Path.Combine(Application.dataPath, "GameSourceFiles"), "*.txt"))
			minigame.gamesSourceFiles.gameTextFiles.Add(SceneBuilder.TextFile("GameSourceFiles/" + System.IO.Path.GetFileName(file)));
		// Each of the three drill kinds gets its own data, and its prefabs are built in the
		// helpers below.
		minigame.m_minigames_data = new MinigameData { m_wall_data = new WallMinigameData(), m_bucketData = new BucketMinigameData(), m_shootingData = new ShootingMinigameData() };
		minigame.m_minigames_data.m_wall_data.wallPrefab = WallPrefab(b);
		minigame.m_minigames_data.m_wall_data.postPrefab = b.Prefab("Post", typeof(BoundingPost));
		PassingPrefabs(b, minigame.m_minigames_data.m_bucketData);
		ShootingPrefabs(b, minigame.m_minigames_data.m_shootingData);
		b.Add("Weather", typeof(WeatherManager));
		GameObject obstacles = b.Add("Obstacles", typeof(ObstacleManager));
		List<ObstacleTarget> walls = new List<ObstacleTarget>();
		foreach (ObstacleTarget.ID id in new[] { ObstacleTarget.ID.WALL_2, ObstacleTarget.ID.WALL_3, ObstacleTarget.ID.WALL_5 })
		{
			GameObject wall = b.Add("DefensiveWall" + id, typeof(BoxCollider), typeof(ObstacleTarget));
			// The wall's width grows with its ID's numeric value n as 0.5n + 0.5, so n = 2 gives
			// 1.5. A height of 1.8 with the centre at 0.9 keeps the bottom on the object's origin.
			wall.GetComponent<BoxCollider>().size = new Vector3(0.5f * (int)id + 0.5f, 1.8f, 0.4f);
			wall.GetComponent<BoxCollider>().center = new Vector3(0f, 0.9f, 0f);
			SceneBuilder.Set(wall.GetComponent<ObstacleTarget>(), "_id", id);
			SceneBuilder.Set(wall.GetComponent<ObstacleTarget>(), "_type", ObstacleTarget.TYPE.BOUNCE_OFF);
			// Each wall is made an asset and listed as an obstacle prefab.
			PlayerLoop.MakeAsset(wall);
			walls.Add(wall.GetComponent<ObstacleTarget>());
		}
		SceneBuilder.Set(obstacles.GetComponent<ObstacleManager>(), "_obstaclePrefabs", walls);
		b.Add("Accuracy", typeof(AccuracyView), typeof(UIPanel));
		GameObject goal = b.Add("Goal", typeof(BoxCollider), typeof(GoalTrigger));
		// the goal's inside, from its mouth back to the net
		goal.transform.position = new Vector3(MinigameShooting.MIDPOINT_TO_TARGET + 1f, 1.2f, 0f);
		goal.GetComponent<BoxCollider>().isTrigger = true;
		goal.GetComponent<BoxCollider>().size = new Vector3(2f, 2.44f, 7.32f);
		// The net's box is 1 deep at MIDPOINT_TO_TARGET + 2.5, so it spans x from
		// MIDPOINT_TO_TARGET + 2 to + 3, straight behind the goal box. It is 3 high around y 1.2,
		// which spans -0.3 to 2.7.
		b.Add("Net", typeof(BoxCollider)).transform.position = new Vector3(MinigameShooting.MIDPOINT_TO_TARGET + 2.5f, 1.2f, 0f);
		GameObject.Find("Net").GetComponent<BoxCollider>().size = new Vector3(1f, 3f, 9f);

		GameObject hud = b.Add("HUD", typeof(MinigameGUI));
		minigame.minigameGUI = hud.GetComponent<MinigameGUI>();
		GameObject pause = b.Add("Pause", typeof(PauseGame));
		// Pause and Resume both carry PauseGame, and only Pause sets pause to true. The HUD's
		// pause and resume buttons below call PauseEvent on them.
		pause.GetComponent<PauseGame>().pause = true;
		GameObject resume = b.Add("Resume", typeof(PauseGame));
		GameObject quit = b.Add("Quit", typeof(QuitGame));
		// Quitting the drill loads the map.
		quit.GetComponent<QuitGame>().sceneToCall = SCENES.MAP;

		// the displays that listen to the drill: super control when bought, the blast bar, the shields, the rush notice
		GameObject superControl = b.Add("SuperControl", typeof(SuperControlTrigger), typeof(UIPanel));
		SceneBuilder.Set(superControl.GetComponent<SuperControlTrigger>(), "_controlPannel", superControl.GetComponent<UIPanel>());
		SceneBuilder.Set(superControl.GetComponent<SuperControlTrigger>(), "_controlButton", Button(b, "SuperControlButton", superControl, superControl.GetComponent<SuperControlTrigger>(), "SuperControl", "NORMAL Control"));
		GameObject blast = b.Add("BlastPhaseBar", typeof(BlastPhaseBar), typeof(MeshRenderer));
		// The blast bar's PackedSprite is named BlastBar. Whenever it has a truncatedRight value,
		// screen lists that value with three decimals.
		SceneBuilder.Set(blast.GetComponent<BlastPhaseBar>(), "_barSprite", b.Add("BlastBar", blast, typeof(PackedSprite)).GetComponent<PackedSprite>());
		GameObject shields = b.Add("Shields", typeof(ShieldController), typeof(UIPanel));
		SceneBuilder.Set(shields.GetComponent<ShieldController>(), "_controllerPanel", shields.GetComponent<UIPanel>());
		b.Elements<ActiveSprite>(shields.GetComponent<ShieldController>(), "_shieldSprites", "Shield1", "Shield2", "Shield3");
		GameObject rush = b.Add("RushNotification", typeof(RushNotification), typeof(UIPanel));
		SceneBuilder.Set(rush.GetComponent<RushNotification>(), "_rushPanel", rush.GetComponent<UIPanel>());

		GameObject powerUps = b.Add("PowerUps", typeof(PowerUpManager), typeof(UIPanel));
		PowerUpManager manager = powerUps.GetComponent<PowerUpManager>();
		SceneBuilder.Set(manager, "_panel", powerUps.GetComponent<UIPanel>());
		List<PowerUpCell> cells = new List<PowerUpCell>();
		// The power-up cells are numbered 1 to 3. Each cell has a radio button, PowerUpNButton,
		// that calls AddPowerUp on the cell, and a "?" button, PowerUpNInfo, that calls ShowInfo.
		for (int i = 1; i <= 3; i++)
		{
			PowerUpCell cell = b.Add("PowerUp" + i, powerUps, typeof(PowerUpCell)).GetComponent<PowerUpCell>();
			UIRadioBtn add = b.Add("PowerUp" + i + "Button", cell.gameObject, typeof(UIRadioBtn)).GetComponent<UIRadioBtn>();
			add.scriptWithMethodToInvoke = cell;
			add.methodToInvoke = "AddPowerUp";
			SceneBuilder.Set(cell, "_addButton", add);
			Button(b, "PowerUp" + i + "Info", cell.gameObject, cell, "ShowInfo", "?");
			cells.Add(cell);
		}
		SceneBuilder.Set(manager, "_cells", cells);
		// START calls PlayGame on the PowerUpManager.
		Button(b, "StartButton", powerUps, manager, "PlayGame", "START");
		GameObject info = b.Add("InfoView", typeof(InfoView), typeof(UIPanel));
		SceneBuilder.Set(info.GetComponent<InfoView>(), "_infoPanel", info.GetComponent<UIPanel>());
		SceneBuilder.Set(info.GetComponent<InfoView>(), "_button", Button(b, "InfoButton", info, info.GetComponent<InfoView>(), "Dismiss"));
		SceneBuilder.Set(manager, "_infoView", info.GetComponent<InfoView>());
		// The power-up manager and the HUD share one InfoView.
		SceneBuilder.Set(hud.GetComponent<MinigameGUI>(), "_infoView", info.GetComponent<InfoView>());
		GameObject cards = b.Add("TutorialView", typeof(TutorialView), typeof(UIPanel));
		SceneBuilder.Set(cards.GetComponent<TutorialView>(), "_infoPanel", cards.GetComponent<UIPanel>());
		SceneBuilder.Set(cards.GetComponent<TutorialView>(), "_button", Button(b, "TutorialButton", cards, cards.GetComponent<TutorialView>(), "HideView"));
		// The TutorialView's values are applied from the JSON file after its panel and button have
		// been set.
		SceneBuilder.Apply(cards.GetComponent<TutorialView>(), "Inspector/TutorialView.json");

		GameObject store = b.Add("CoinStore", typeof(BuyController), typeof(UIPanel));
		SceneBuilder.Set(store.GetComponent<BuyController>(), "_storePanel", store.GetComponent<UIPanel>());
		// Both store buttons call methods on the BuyController, BuyCoins and Close.
		Button(b, "BuyCoinsButton", store, store.GetComponent<BuyController>(), "BuyCoins", "BUY 1,000 COINS");
		Button(b, "CloseStoreButton", store, store.GetComponent<BuyController>(), "Close", "CLOSE");

		GameObject endScreen = b.Add("EndScreen", typeof(EndScreenManager), typeof(PlayAgainHandler), typeof(UIPanel));
		EndScreenManager end = endScreen.GetComponent<EndScreenManager>();
		SceneBuilder.Set(end, "_endScreenPanel", endScreen.GetComponent<UIPanel>());
		SceneBuilder.Set(end, "_quitGameEvent", quit.GetComponent<QuitGame>());
		// Play again and quit both go through the EndScreenManager. Its quit event is the Quit
		// object, so the end screen's QUIT also leads to the map.
		SceneBuilder.Set(end, "_playAgainButton", Button(b, "PlayAgainButton", endScreen, end, "PlayAgain", "PLAY AGAIN"));
		Button(b, "EndQuitButton", endScreen, end, "QuitGame", "QUIT");
		GameObject progress = b.Add("DrillProgress", endScreen, typeof(DrillProgressView));
		SceneBuilder.Set(end, "drillProgressView", progress.GetComponent<DrillProgressView>());
		DrillProgress(b, progress.GetComponent<DrillProgressView>());
		GameObject highscore = b.Add("HighscorePopup", endScreen, typeof(FBHighscorePopup), typeof(UIPanel));
		GameObject beaten = b.Add("BeatenFriendPopup", endScreen, typeof(BeatenFriendPopup), typeof(UIPanel));
		GameObject matchUnlocked = b.Add("MatchUnlockedPopup", endScreen, typeof(MatchUnlockedPopup), typeof(UIPanel));
		foreach (GameObject popup in new[] { highscore, beaten, matchUnlocked })
		{
			// GetComponent<ScreenPopup> finds the popup component only while these three popup
			// types derive from ScreenPopup.
			ScreenPopup screenPopup = popup.GetComponent<ScreenPopup>();
			SceneBuilder.Set(screenPopup, "_panel", popup.GetComponent<UIPanel>());
			// The highscore popup's share button reads CONNECT and the other two read SHARE. The
			// buttons are named after the popup, for example HighscorePopupShare and
			// HighscorePopupClose.
			SceneBuilder.Set(screenPopup, "_shareButton", Button(b, popup.name + "Share", popup, screenPopup, "Share", popup == highscore ? "CONNECT" : "SHARE"));
			Button(b, popup.name + "Close", popup, screenPopup, "Dismiss", "NOT NOW");
		}
		// the level-up popup, closed by its own button
		GameObject levelUp = b.Add("NewGamePopup", endScreen, typeof(NewGamePopup), typeof(UIPanel));
		SceneBuilder.Set(levelUp.GetComponent<NewGamePopup>(), "_panel", levelUp.GetComponent<UIPanel>());
		SceneBuilder.Set(levelUp.GetComponent<NewGamePopup>(), "closeButton", Button(b, "NewGamePopupClose", levelUp, null, "", "CLOSE"));
		// The end screen's popup list holds the three share popups followed by the level-up popup,
		// in that order.
		SceneBuilder.Set(end, "_screenPopups", new List<ScreenPopup> { highscore.GetComponent<ScreenPopup>(), beaten.GetComponent<ScreenPopup>(), matchUnlocked.GetComponent<ScreenPopup>(), levelUp.GetComponent<ScreenPopup>() });
		GameObject icons = b.Add("Achievements", endScreen, typeof(AchievementIconListView));
		// Each achievement icon is made from a prefab that carries both UIListItem and
		// AchievementIconView.
		SceneBuilder.Set(icons.GetComponent<AchievementIconListView>(), "achievementIconPrefab", b.Prefab("Achievement", typeof(UIListItem), typeof(AchievementIconView)));
		SceneBuilder.Set(end, "achievementIconListView", icons.GetComponent<AchievementIconListView>());

		// After FillReferences, every UIPanel found, including those FillReferences filled in, is
		// set to start hidden.
		b.FillReferences();
		foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
			panel.startHidden = true;
		NeonGUIStyle neon = hud.GetComponent<MinigameGUI>().neonStyle;
		HUDElements hudElements = neon.standardHUDElements;
		// each text of the HUD stands in its panel
		foreach (string[] pair in new[] {
			new[] { "scoreText", "rightPanelScore" }, new[] { "timerText", "timerPanel" }, new[] { "shotsText", "leftPanelShots" },
			new[] { "rushScore", "leftPanelRush" }, new[] { "addTimeText", "addTimeAnimation" }, new[] { "introText", "introTextPanel" },
			new[] { "introCountText", "introTextPanel" }, new[] { "curlBonusText", "curlBonusPanel" }, new[] { "streakBonusText", "streakBonusPanel" },
			new[] { "streakBonusTitle", "streakBonusPanel" }, new[] { "notificationText", "notificationPanel" }, new[] { "stampTextMessage", "stampText" } })
			SceneBuilder.Get<SpriteText>(hudElements, pair[0]).transform.parent = SceneBuilder.Get<UIPanel>(hudElements, pair[1]).transform;
		// These pairs name fields on the neon style itself, while the pairs above name fields on
		// its standard HUD elements.
		foreach (string[] pair in new[] {
			new[] { "instructionsTitle", "instructionsPanel" }, new[] { "instructionsContent", "instructionsPanel" }, new[] { "scoreNotification", "scoreNotificationPanel" },
			new[] { "comboBonusText", "comboBonusPanel" }, new[] { "tutorialMessage", "tutorialMessagePanel" }, new[] { "tutorialResult", "tutorialResultPanel" },
			new[] { "medalScore", "medalPanel" } })
			SceneBuilder.Get<SpriteText>(neon, pair[0]).transform.parent = SceneBuilder.Get<UIPanel>(neon, pair[1]).transform;
		// a tutorial message stays while its panel comes in
		foreach (UIPanel tutorialPanel in new[] { neon.tutorialMessagePanel, neon.tutorialResultPanel })
			tutorialPanel.GetTransition(UIPanelManager.SHOW_MODE.BRING_IN).duration = 2f;
		// The fade plane gets a MeshRenderer, added after FillReferences.
		hudElements.fadePlane.gameObject.AddComponent<MeshRenderer>();
		// There is one heart per MinigameChallenge.MAX_LIVES, named Heart1 up to HeartN, under the
		// lives panel.
		hudElements.heartsSprites = new PackedSprite[MinigameChallenge.MAX_LIVES];
		for (int i = 0; i < hudElements.heartsSprites.Length; i++)
			hudElements.heartsSprites[i] = b.Add("Heart" + (i + 1), hudElements.leftPanelLives.gameObject, typeof(PackedSprite)).GetComponent<PackedSprite>();
		// The HUD's buttons come from FillReferences. They are wired here and renamed PauseButton,
		// ResumeButton and QuitButton so that press can reach them by name.
		hudElements.pauseButton.scriptWithMethodToInvoke = pause.GetComponent<PauseGame>();
		hudElements.pauseButton.methodToInvoke = "PauseEvent";
		hudElements.pauseButton.name = "PauseButton";
		hudElements.resumePause.scriptWithMethodToInvoke = resume.GetComponent<PauseGame>();
		hudElements.resumePause.methodToInvoke = "PauseEvent";
		hudElements.resumePause.name = "ResumeButton";
		hudElements.quitPause.scriptWithMethodToInvoke = quit.GetComponent<QuitGame>();
		hudElements.quitPause.methodToInvoke = "GoToScene";
		hudElements.quitPause.name = "QuitButton";
		// Resume, quit and try again are moved under the pause panel, so they are shown and hidden
		// with it.
		foreach (UIButton pauseButton in new[] { hudElements.resumePause, hudElements.quitPause, hudElements.tryAgainPause })
			pauseButton.transform.parent = hudElements.pausePanel.transform;
		hudElements.resumePause.Text = "RESUME";
		hudElements.quitPause.Text = "QUIT";
	}

	// The wall: its face meets the ball; its targets are prefabs by how they score, each with its trigger.
	static GameObject WallPrefab(SceneBuilder b)
	{
		// The wall box is 0.5 deep and centred at WALL_POSITION + 0.25, so its front face stands
		// at WALL_POSITION. It is 5 high centred at 2.5, so it spans y 0 to 5, and it is 24 wide.
		GameObject wall = b.Add("Wall", typeof(BoxCollider), typeof(WallDisplay));
		wall.tag = "wall_trigger";
		wall.transform.position = new Vector3(MinigameWall.WALL_POSITION + 0.25f, 2.5f, 0f);
		wall.GetComponent<BoxCollider>().size = new Vector3(0.5f, 5f, 24f);
		List<MinigameTarget> targets = new List<MinigameTarget>();
		// There is one target prefab for each SCORE_TYPE value, named Target plus the value's
		// name. Each has a child trigger named Trigger.
		foreach (SCORE_TYPE type in Enum.GetValues(typeof(SCORE_TYPE)))
		{
			GameObject target = b.Add("Target" + type, typeof(MinigameTarget), typeof(PackedSprite));
			SceneBuilder.Set(target.GetComponent<MinigameTarget>(), "_scoreType", type);
			GameObject trigger = b.Add("Trigger", target, typeof(BoxCollider), typeof(WallTargetTrigger));
			trigger.GetComponent<BoxCollider>().isTrigger = true;
			trigger.GetComponent<BoxCollider>().size = new Vector3(0.6f, 1.2f, 1.2f);
			PlayerLoop.MakeAsset(target);
			targets.Add(target.GetComponent<MinigameTarget>());
		}
		SceneBuilder.Set(wall.GetComponent<WallDisplay>(), "_targetPrefabs", targets);
		// The wall is made an asset only after its target prefabs have been built and set.
		PlayerLoop.MakeAsset(wall);
		return wall;
	}

	// The passing drill's targets lie flat on the pitch, each scoring by where the ball lands in it; its
	// power-ups float between the player and the targets.
	static void PassingPrefabs(SceneBuilder b, BucketMinigameData data)
	{
		GameObject target = b.Add("PassingTarget", typeof(PackedSprite), typeof(BoxCollider), typeof(PassingTarget));
		// Rotating the target 90 degrees about x lays its 6 by 6 face flat on the pitch. Its
		// radius of 3 is half that width.
		target.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		target.GetComponent<BoxCollider>().isTrigger = true;
		target.GetComponent<BoxCollider>().size = new Vector3(6f, 6f, 0.6f);
		SceneBuilder.Set(target.GetComponent<PassingTarget>(), "_radius", 3f);
		SceneBuilder.Set(target.GetComponent<PassingTarget>(), "_hitMark", b.Add("HitMark", target, typeof(MeshRenderer)));
		SceneBuilder.Set(target.GetComponent<PassingTarget>(), "_nukePrefab", b.Prefab("Nuke", typeof(ParticleSystem)));
		PlayerLoop.MakeAsset(target);
		data.targetPrefab = target.GetComponent<PassingTarget>();
		// Each power-up prefab is a flying target built by FlyingPrefab with its own score type.
		data.multiplierHoopPrefab = FlyingPrefab(b, "MultiplierHoop", SCORE_TYPE.MULTIPLIER);
		data.timerPrefab = FlyingPrefab(b, "TimerPowerUp", SCORE_TYPE.SECONDS);
		data.heartPrefab = FlyingPrefab(b, "HeartPowerUp", SCORE_TYPE.LIVES);
		data.shieldPrefab = FlyingPrefab(b, "ShieldPowerUp", SCORE_TYPE.SHIELD);
		data.bucketPrefab = b.Prefab("Bucket", typeof(MeshRenderer), typeof(Bucket)).GetComponent<Bucket>();
	}

	static FlyingTarget FlyingPrefab(SceneBuilder b, string name, SCORE_TYPE type)
	{
		// it floats at the height a pass flies half way to the targets
		GameObject power = b.Add(name, typeof(SphereCollider), typeof(FlyingTarget));
		// The prefab sits at y 4.5 with a trigger sphere of radius 1.5, so it catches a ball
		// passing between y 3 and 6 above its spot.
		power.transform.position = new Vector3(0f, 4.5f, 0f);
		power.GetComponent<SphereCollider>().isTrigger = true;
		power.GetComponent<SphereCollider>().radius = 1.5f;
		SceneBuilder.Set(power.GetComponent<FlyingTarget>(), "_scoreType", type);
		SceneBuilder.Set(power.GetComponent<FlyingTarget>(), "_targetSprite", b.Add("Sprite", power, typeof(PackedSprite)).GetComponent<PackedSprite>());
		PlayerLoop.MakeAsset(power);
		return power.GetComponent<FlyingTarget>();
	}

	// The shooting drill's targets stand in the goal mouth, facing the player, one prefab by what they do.
	static void ShootingPrefabs(SceneBuilder b, ShootingMinigameData data)
	{
		// There is one prefab per ShootingTarget.ID value, turned to the same direction as the
		// camera. The box is 1.2 square with a radius of 0.6, half its width.
		foreach (ShootingTarget.ID id in Enum.GetValues(typeof(ShootingTarget.ID)))
		{
			GameObject target = b.Add("ShootingTarget" + id, typeof(PackedSprite), typeof(MeshFilter), typeof(BoxCollider), typeof(ShootingTarget));
			target.transform.rotation = Quaternion.LookRotation(Vector3.right);
			target.GetComponent<BoxCollider>().isTrigger = true;
			target.GetComponent<BoxCollider>().size = new Vector3(1.2f, 1.2f, 0.6f);
			SceneBuilder.Set(target.GetComponent<ShootingTarget>(), "_id", id);
			SceneBuilder.Set(target.GetComponent<ShootingTarget>(), "_radius", 0.6f);
			// MULTIPLIER, HEART, SHIELD and TIMER map to their own score types; every other ID
			// scores POINTS.
			SceneBuilder.Set(target.GetComponent<ShootingTarget>(), "_scoreType", id == ShootingTarget.ID.MULTIPLIER ? SCORE_TYPE.MULTIPLIER
				: id == ShootingTarget.ID.HEART ? SCORE_TYPE.LIVES : id == ShootingTarget.ID.SHIELD ? SCORE_TYPE.SHIELD
				: id == ShootingTarget.ID.TIMER ? SCORE_TYPE.SECONDS : SCORE_TYPE.POINTS);
			PlayerLoop.MakeAsset(target);
			data.targetPrefabs.Add(target.GetComponent<ShootingTarget>());
		}
		// The 3D text is built as a scene object and turned into an asset, like the target
		// prefabs.
		GameObject text = b.Add("Text3D", typeof(Shooting3DText));
		PlayerLoop.MakeAsset(text);
		data.Text3DPrefab = text.GetComponent<Shooting3DText>();
	}

	// The settings' controls by their names, and the labels of the settings' and invites' buttons.
	static void NavViewControls(SettingsView settings, InviteFriendsView invite)
	{
		// This runs after FillReferences, which fills these fields. Each control is renamed from
		// its field with the first letter upper-cased, so musicSlider becomes MusicSlider for
		// press.
		foreach (string field in new[] { "musicSlider", "soundFXSlider", "notificationToggle", "fbLoginButton", "fbLogoutButton", "restorePurchasesButton" })
			SceneBuilder.Get<Component>(settings, field).name = char.ToUpper(field[0]) + field.Substring(1);
		SceneBuilder.Get<UIButton>(settings, "fbLoginButton").Text = "LOG IN";
		SceneBuilder.Get<UIButton>(settings, "fbLogoutButton").Text = "LOG OUT";
		SceneBuilder.Get<UIButton>(settings, "restorePurchasesButton").Text = "RESTORE PURCHASES";
		SceneBuilder.Get<UIButton>(invite, "textFriendButton").Text = "TEXT A FRIEND";
		SceneBuilder.Get<UIButton>(invite, "emailFriendButton").Text = "EMAIL A FRIEND";
	}
}
