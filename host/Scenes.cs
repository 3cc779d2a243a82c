// The host's scene table: what each scene of the game holds, in the order of the game's SCENES. Each
// object gets its game components and the few values its Inspector would set; the rest is filled as
// the scene would fill it (SceneBuilder.FillReferences).
using System;
using System.Collections.Generic;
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
}
