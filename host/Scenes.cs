// The host's scene table: what each scene of the game holds, in the order of the game's SCENES. Each
// object gets its game components and the few values its Inspector would set; the rest is filled as
// the scene would fill it (SceneBuilder.FillReferences).
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

public static class Scenes
{
	public static readonly string[] Names = Enum.GetNames(typeof(SCENES));

	public static void Build(int index)
	{
		SceneBuilder b = new SceneBuilder();
		switch ((SCENES)index)
		{
			case SCENES.LOADING_LEVEL: Boot(b); break;
			case SCENES.MAP: Map(b); break;
			case SCENES.GAME_TYPE_MENU: GameTypeMenu(b); break;
			case SCENES.WAIT_LEVEL: WaitLevel(b); break;
			default: b.FillReferences(); break;
		}
	}

	// The lasting objects, then the boot helper that goes on to the map.
	static void Boot(SceneBuilder b)
	{
		GameObject data = b.Add("GameData", typeof(GameData), typeof(PlayerManager), typeof(GlobalSettings), typeof(AudioManager),
			typeof(RIJNDAEL_encryption), typeof(FacebookHandler), typeof(WebIntegrationManager), typeof(LocalisationManager),
			typeof(InAppPurchasing), typeof(TapjoyManager));
		SceneBuilder.Apply(data.GetComponent<GlobalSettings>(), "Inspector/GlobalSettings.json");
		SceneBuilder.Set(data.GetComponent<LocalisationManager>(), "localistationFile", SceneBuilder.TextFile("Text/Localisation.txt"));
		b.Add("BootHelper", typeof(BootHelper));
		b.FillReferences();
	}

	static readonly string[] LocationNames = { "Training Centre", "Shooting Drills", "Passing Drills", "Tactics Board", "Club House", "VIP Club", "Match Fitness" };

	static void Map(SceneBuilder b)
	{
		b.Add("UIManager", typeof(UIManager));
		GameObject mapCamera = b.Add("MapCamera", typeof(Camera), typeof(Animation), typeof(CameraScrollController));
		mapCamera.transform.position = new Vector3(0f, 40f, -60f);
		Animation intro = mapCamera.GetComponent<Animation>();
		intro.clip = new AnimationClip { name = "MapIntro", length = 3f };
		SceneBuilder.Set(mapCamera.GetComponent<CameraScrollController>(), "cameraAnim", intro);
		GameObject navBar = b.Add("NavBarCamera", typeof(Camera));
		navBar.GetComponent<Camera>().orthographic = true;
		GameObject orientator = b.Add("NavBar", typeof(ObjectOrientator));
		SceneBuilder.Set(orientator.GetComponent<ObjectOrientator>(), "camera", navBar.GetComponent<Camera>());

		List<MapLocation> locations = new List<MapLocation>();
		Type[] kinds = { typeof(MapLocation), typeof(MapLocation), typeof(PassingDrillsLocation), typeof(MapLocation),
			typeof(ClubHouseLocation), typeof(VIPClubLocation), typeof(MatchFitnessLocation) };
		for (int i = 0; i < kinds.Length; i++)
		{
			GameData.GAME_LOCATION where = (GameData.GAME_LOCATION)i;
			GameObject go = b.Add(where.ToString(), kinds[i]);
			go.transform.position = new Vector3(-30f + 10f * i, 0f, 10f * (i % 3));
			MapLocation location = go.GetComponent<MapLocation>();
			SceneBuilder.Set(location, "gameLocation", where);
			SceneBuilder.Set(location, "isLocked", where == GameData.GAME_LOCATION.TacticsBoard);
			GameObject ticker = b.Add("alertTickerTapeText", go, typeof(TickerTapeText));
			SceneBuilder.Set(ticker.GetComponent<TickerTapeText>(), "sceneItems", new[] { b.Add("alertTicker", ticker, typeof(SpriteText)) });
			SceneBuilder.Set(location, "alertTickerTapeText", ticker.GetComponent<TickerTapeText>());
			locations.Add(location);
		}
		GameObject controller = b.Add("MapController", typeof(MapController));
		SceneBuilder.Set(controller.GetComponent<MapController>(), "mapLocations", locations);
		SceneBuilder.Set(controller.GetComponent<MapController>(), "mapCamera", mapCamera.GetComponent<Camera>());
		SceneBuilder.Set(controller.GetComponent<MapController>(), "navBarCamera", navBar.GetComponent<Camera>());

		GameObject introView = b.Add("IntroView", typeof(IntroView));
		GameObject welcome = b.Add("WelcomePanel", introView, typeof(UIPanel));
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "panel", welcome.GetComponent<UIPanel>());
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "hideAtStart", true);
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "fbButton", b.Add("FacebookButton", welcome, typeof(GenericButton)).GetComponent<GenericButton>());
		SceneBuilder.Set(introView.GetComponent<IntroView>(), "skipSignInButton", b.Add("SkipButton", welcome, typeof(GenericButton)).GetComponent<GenericButton>());
		foreach (string field in new[] { "topBarTitle", "headerTitle", "bodyText" })
			SceneBuilder.Set(introView.GetComponent<IntroView>(), field, b.Add(field, welcome, typeof(SpriteText)).GetComponent<SpriteText>());

		GameObject panels = b.Add("PanelManager", typeof(PanelManager));
		SceneBuilder.Set(panels.GetComponent<PanelManager>(), "views", new View[] { introView.GetComponent<IntroView>() });

		GameObject ferrisWheel = b.Add("FerrisWheel", typeof(FerrisWheel), typeof(Animation));
		SceneBuilder.Set(ferrisWheel.GetComponent<FerrisWheel>(), "ferrisWheelAnim", ferrisWheel.GetComponent<Animation>());
		SceneBuilder.Set(ferrisWheel.GetComponent<FerrisWheel>(), "ferrisWheelButton", b.Add("FerrisWheelButton", ferrisWheel, typeof(UIButton3D)).GetComponent<UIButton3D>());

		b.FillReferences();
		foreach (View popup in UnityEngine.Object.FindObjectsOfType<View>())
			SceneBuilder.Set(popup, "hideAtStart", true);

		IntroView view = introView.GetComponent<IntroView>();
		SceneBuilder.Text(view, "tapToStartText", "TAP TO START");
		SceneBuilder.Text(view, "bodyText", "Log in with Facebook to compete with your friends, or skip for now.");
		SceneBuilder.Get<GenericButton>(view, "fbButton").Text = "LOG IN";
		SceneBuilder.Get<GenericButton>(view, "skipSignInButton").Text = "SKIP";
		for (int i = 0; i < locations.Count; i++)
			SceneBuilder.Text(locations[i], "labelTitle", LocationNames[i]);
	}

	// The modes of the chosen location, each with its appointment timer, and the mode's details with Play.
	static void GameTypeMenu(SceneBuilder b)
	{
		b.Add("UIManager", typeof(UIManager));
		GameObject menuCamera = b.Add("MenuCamera", typeof(Camera));
		GameObject bgCamera = b.Add("BackgroundCamera", typeof(Camera));
		b.Add("NavBar", typeof(ObjectOrientator));
		b.Add("Coins", typeof(CoinsView));

		GameObject panel = b.Add("GameTypePanel", typeof(GameTypePanel));
		List<GameTypeMenuView> views = new List<GameTypeMenuView>();
		foreach (GameData.GAME_TYPE type in new[] { GameData.GAME_TYPE.Countdown, GameData.GAME_TYPE.Knockout, GameData.GAME_TYPE.Lifeline, GameData.GAME_TYPE.Rush })
		{
			GameObject go = b.Add(type.ToString(), panel, typeof(GameTypeMenuView), typeof(UIButton), typeof(Appointment));
			GameTypeMenuView view = go.GetComponent<GameTypeMenuView>();
			SceneBuilder.Set(view, "gameType", type);
			SceneBuilder.Set(view, "button", go.GetComponent<UIButton>());
			SceneBuilder.Set(view, "appointment", go.GetComponent<Appointment>());
			go.GetComponent<UIButton>().Text = type.ToString().ToUpper();
			GameObject next = b.Add(type + "NextGame", go, typeof(NextGameView));
			SceneBuilder.Set(next.GetComponent<NextGameView>(), "appointment", go.GetComponent<Appointment>());
			SceneBuilder.Set(next.GetComponent<NextGameView>(), "payButton", b.Add(type + "PayButton", next, typeof(UIButton)).GetComponent<UIButton>());
			SceneBuilder.Set(go.GetComponent<Appointment>(), "nextGameView", next.GetComponent<NextGameView>());
			views.Add(view);
		}
		SceneBuilder.Set(panel.GetComponent<GameTypePanel>(), "gameTypeViews", views);

		GameObject details = b.Add("GameDetailsView", typeof(GameDetailsView));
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
		GameObject panels = b.Add("PanelManager", typeof(PanelManager));
		SceneBuilder.Set(panels.GetComponent<PanelManager>(), "views", new View[] { buyCoins.GetComponent<BuyCoinsView>() });

		b.FillReferences();
		foreach (GameTypeMenuView view in views)
		{
			SceneBuilder.Set(SceneBuilder.Get<CountdownTimer>(view.Appointment, "timer"), "minutes", 30);
			SceneBuilder.Set(view.Appointment.NextGameView, "hideAtStart", true);
		}
		SceneBuilder.Get<UIButton>(details.GetComponent<GameDetailsView>(), "playButton").Text = "PLAY";
	}

	// A drill's medal thresholds, each with its bar and trophy.
	static void DrillProgress(SceneBuilder b, DrillProgressView view)
	{
		b.Elements<UIProgressBar>(view, "progressBars", "BronzeBar", "SilverBar", "GoldBar");
		b.Elements<SpriteText>(view, "thresholdTexts", "BronzeScore", "SilverScore", "GoldScore");
		b.Elements<PackedSprite>(view, "trophies", "BronzeTrophy", "SilverTrophy", "GoldTrophy");
	}

	// The loading screen: the tips of the drill's kind, then the drill.
	static void WaitLevel(SceneBuilder b)
	{
		GameObject wait = b.Add("WaitLevel", typeof(WaitLevelManager));
		WaitLevelManager manager = wait.GetComponent<WaitLevelManager>();
		int i = 0;
		foreach (JToken tip in JArray.Parse(System.IO.File.ReadAllText(System.IO.Path.Combine(Application.dataPath, "Inspector/Tips.json"))))
		{
			GameObject go = b.Add("Tip" + i++, wait, typeof(GameTip), typeof(UIPanel));
			GameTip gameTip = go.GetComponent<GameTip>();
			gameTip.type = (MINIGAME_TYPE)Enum.Parse(typeof(MINIGAME_TYPE), (string)tip["type"]);
			gameTip.genericType = (bool)tip["genericType"];
			gameTip.m_tipPanel = go.GetComponent<UIPanel>();
			gameTip.m_tipPanel.startHidden = true;
			gameTip.m_tipTitle = b.Add("TipTitle", go, typeof(SpriteText)).GetComponent<SpriteText>();
			gameTip.m_tipTitle.Text = (string)tip["title"];
			gameTip.m_tipDescription = b.Add("TipText", go, typeof(SpriteText)).GetComponent<SpriteText>();
			gameTip.m_tipDescription.Text = (string)tip["description"];
			manager.gameTips.Add(gameTip);
		}
		GameObject intro = b.Add("CustomIntro", wait, typeof(GameTip), typeof(UIPanel));
		intro.GetComponent<UIPanel>().startHidden = true;
		manager.customIntro = intro.GetComponent<GameTip>();
		manager.customIntro.m_tipPanel = intro.GetComponent<UIPanel>();
		b.FillReferences();
	}
}
