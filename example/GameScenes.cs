/*
 * Registers the game's scenes with Host by name and starts the first one. Each scene callback
 * builds its objects in code and wires the component references that the scene scripts read. boot
 * resets the host, registers the module prefabs, adds the scenes and loads the first one. theFirst
 * attaches the start-up singletons, several fed from XML files, and the loading bar. game builds
 * two cameras, audio, fonts, singletons, popups, camera paths, the level, the HUD and the title
 * screen. HUD objects sit far below the 3D world in front of the orthographic HudCam, and BarView
 * prints the bar's fill whenever it changes.
 */
using System;
using System.IO;
using UnityEngine;

// The scenes, put together in code as the editor would have saved them. Art is a blank placeholder.
public static class GameScenes {
	/// <summary>
	/// Player.tap aims through HudCam at objects on this layer and raycasts with mask 1 &lt;&lt;
	/// layer, so every tappable HUD object must carry it; Popups.LAYER repeats the same value 8.
	/// </summary>
	public const int HUD_LAYER = 8;
	// The HUD and popups sit in front of the orthographic HudCam, far below the 3D world.
	public static readonly Vector3 HUD = new Vector3(0, -1000, 0);

	/// <summary>
	/// Modules.register must run before game(), because module() copies Modules' stored obstacle
	/// prefab into every module's obstaclesPrefabs, including the starting module. The XML that
	/// xml() reads comes from the data folder beside the executable, not from dataPath.
	/// </summary>
	public static void boot(string dataPath) {
		Host.reset(dataPath);
		Modules.register();
		Host.addScene("TheZero", () => Build.obj("TheZero", null, Vector3.zero).AddComponent<TheZero>());
		Host.addScene(Scenes.THE_FIRST, theFirst);
		// This scene builds nothing; it only logs its name.
		Host.addScene(Scenes.CHOOSE_HERO, () => Console.WriteLine("[host] scene " + Scenes.CHOOSE_HERO));
		Host.addScene(Scenes.GAME, game);
		Host.loadFirstScene();
	}

	static TextAsset xml(string file) {
		// For example, xml("goals.xml") reads <base>/data/goals.xml. File.ReadAllText throws if
		// the file is missing, which stops theFirst at that component.
		return new TextAsset(File.ReadAllText(System.IO.Path.Combine(AppContext.BaseDirectory, "data", file)));
	}

	// The start-up object with its singletons, and the loading bar.
	static void theFirst() {
		GameObject go = Build.obj("TheFirst", null, Vector3.zero);
		go.AddComponent<GoalsOperations>().xmlData = xml("goals.xml");
		go.AddComponent<Localizer>().enXml = xml("en.xml");
		go.AddComponent<BalanceLoaderOperations>().xmlData = xml("balance.xml");
		go.AddComponent<AdMediationLoader>().xmlData = xml("mediation.xml");
		go.AddComponent<LocalNotificationsOperations>();
		go.AddComponent<CollectData>();
		go.AddComponent<InternetConnectivity>();
		go.AddComponent<FlurryOperations>();
		go.AddComponent<AchievementsAndScoresOperations>();
		go.AddComponent<PurchaseOperations>();
		go.AddComponent<TransactionOperations>();
		go.AddComponent<EtceteraOperations>();
		go.AddComponent<PushNotificationOperations>();
		go.AddComponent<SharingOperations>();
		// The loader is its own root object, apart from TheFirst, and the bar is a child whose x
		// scale shows the fill.
		NextLevelLoader loader = Build.obj("Loader", null, Vector3.zero).AddComponent<NextLevelLoader>();
		loader.bar = Build.obj("Bar", loader.gameObject, Vector3.zero);
		// The bar starts at x scale 0, which matches BarView's initial shown value, so nothing
		// prints until the fill moves.
		loader.bar.transform.localScale = new Vector3(0, 1, 1);
		loader.bar.AddComponent<BarView>();
		// TheFirst is added last, once the loader it points to exists.
		go.AddComponent<TheFirst>().nextLevelLoader = loader;
	}

	static GameObject hud(string name, GameObject parent, Vector3 pos, bool tappable) {
		// Only tappable items get a 1 x 0.6 x 0.2 collider; Player.tap reports nothing to tap for
		// an object without one. The layer is set on this object alone, so children need their
		// own, as hudText does.
		GameObject go = tappable ? Build.box(name, parent, pos, new Vector3(1, 0.6f, 0.2f)) : Build.obj(name, parent, pos);
		go.layer = HUD_LAYER;
		return go;
	}

	static CCText hudText(string name, GameObject parent, Vector3 pos) {
		CCText t = Build.text(name, parent, pos);
		t.gameObject.layer = HUD_LAYER;
		return t;
	}

	static AudioClip clip(string name) {
		return new AudioClip(name, 1f);
	}

	// The game scene: title screen, level, HUD and the scene singletons.
	static void game() {
		Console.WriteLine("[host] scene " + Scenes.GAME + " (launch " + Configuration.appLaunchCounter() + ", " + GoalsData.GOALS_IDS.Length + " goals)");
		// This position equals the last node of TitleCameraIntro and the first of
		// IntroToGameCameraPath, so the camera rests where both paths join.
		GameObject cam = Build.obj("Main Camera", null, new Vector3(0.3f, 0.91f, -2.6f));
		// The tag lets Camera.main find this camera, which Player.tap uses for objects off the HUD
		// layer.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>().fieldOfView = 60;
		CameraFlollow follow = cam.AddComponent<CameraFlollow>();
		// HUD + (0, 0, -10) places HudCam at (0, -1000, -10), ten units in front of the HUD root
		// at z 0.
		GameObject hudCamObj = Build.obj("HudCam", null, HUD + new Vector3(0, 0, -10));
		Camera hudCam = hudCamObj.AddComponent<Camera>();
		hudCam.orthographic = true;
		// Orthographic size 3 gives a half-height of 3 units, which meets the 2.5 minimum that the
		// popup layout needs.
		hudCam.orthographicSize = 3;
		hudCamObj.AddComponent<HudCam>();
		GameObject hudRoot = hud("HudRoot", null, HUD, false);

		GameObject musicObj = Build.obj("BackgroundMusic", null, Vector3.zero);
		musicObj.AddComponent<AudioSource>().loop = true;
		BackgroundMusic music = musicObj.AddComponent<BackgroundMusic>();
		music.menuMusic = clip("menuMusic");
		music.playingMusic = clip("playingMusic");
		FontLocalizer fonts = Build.obj("FontLocalizer", null, Vector3.zero).AddComponent<FontLocalizer>();
		fonts.DIMBO = ScriptableObject.CreateInstance<CCFont>();
		fonts.MING_LIU = ScriptableObject.CreateInstance<CCFont>();
		// The four DIMBO material fields share one Material instance, and so do the four MING_LIU
		// ones.
		fonts.DIMBO_OUTLINE_BLACK = fonts.DIMBO_OUTLINE_WHITE = fonts.DIMBO_SHADOW_BLACK = fonts.DIMBO_SMOOTH = new Material("blank");
		fonts.MING_LIU_OUTLINE_BLACK = fonts.MING_LIU_OUTLINE_WHITE = fonts.MING_LIU_SHADOW_BLACK = fonts.MING_LIU_SMOOTH = new Material("blank");
		GameObject sound = Build.obj("SoundManager", null, Vector3.zero);
		sound.AddComponent<AudioSource>();
		SoundManager sm = sound.AddComponent<SoundManager>();
		// Every public AudioClip field gets a clip named after the field. The bugHit and bugHappy
		// arrays are not of type AudioClip, so this loop skips them and the loop below fills them.
		foreach(System.Reflection.FieldInfo f in typeof(SoundManager).GetFields()) {
			if(f.FieldType == typeof(AudioClip)) f.SetValue(sm, clip(f.Name));
		}
		// Writing indexes 0 to 2 needs both arrays to exist already with room for three clips.
		for(int i = 0; i < 3; i++) {
			sm.bugHit[i] = clip("bugHit" + i);
			sm.bugHappy[i] = clip("bugHappy" + i);
		}
		sound.AddComponent<CherrySoundManager>().cherryClips = new AudioClip[] {clip("cherry1"), clip("cherry2"), clip("cherry3")};
		Build.obj("InteractionUtils", null, Vector3.zero).AddComponent<InteractionUtils>();
		Build.obj("SwipeDetect", null, Vector3.zero).AddComponent<SwipeDetect>();
		Build.obj("Prefabs", null, Vector3.zero).AddComponent<Prefabs>();
		Build.obj("ModulePool", null, Vector3.zero).AddComponent<ModulePool>();
		Build.obj("MagnetContoller", null, Vector3.zero).AddComponent<MagnetContoller>();
		GameObject lightning = Build.obj("LightningController", null, Vector3.zero);
		lightning.AddComponent<AudioSource>();
		LightningController lc = lightning.AddComponent<LightningController>();
		lc.flashBeginSound = clip("flashBegin");
		lc.flashLoopSound = clip("flashLoop");
		lc.flashEndSound = clip("flashEnd");
		PopupManager popups = Build.obj("PopupManager", null, Vector3.zero).AddComponent<PopupManager>();
		// PopupManager gets its camera before Popups.build hands it the prefabs.
		popups.hudCam = hudCam;
		Popups.build(popups);

		// Camera paths of the title intro and of the way into the run, and the butterfly's loop.
		path("TitleCameraIntro", new Vector3(-3, 3, -8), new Vector3(-1, 2, -5), new Vector3(0.3f, 0.91f, -2.6f));
		path("IntroToGameCameraPath", new Vector3(0.3f, 0.91f, -2.6f), new Vector3(-1.5f, 1, -1.5f), new Vector3(-1.5f, 0.6f, 1));
		// The butterfly loop starts and ends at the origin so that it closes. ButterflyPath finds
		// it through the pathName set below.
		path("ButterflyPath", new Vector3(0, 0, 0), new Vector3(0.5f, 0.3f, 0.5f), new Vector3(0, 0.5f, 1), new Vector3(-0.5f, 0.3f, 0.5f), new Vector3(0, 0, 0));

		// The level.
		GameObject character = Modules.character();
		LevelController level = Build.obj("GameMainScript", null, Vector3.zero).AddComponent<LevelController>();
		level.cameraScript = follow;
		level.character = character;
		level.startingModule = Modules.startingModule();
		level.loadingScreen = hud("LoadingScreen", hudRoot, Vector3.zero, false);
		// The loading screen hangs under hudRoot and is switched off once its text has been wired.
		level.loadingScreen.AddComponent<MiniLoading>().loadingText = hudText("LoadingText", level.loadingScreen, Vector3.zero);
		level.loadingScreen.SetActive(false);

		GameHud gameHud = hud("GameHud", hudRoot, Vector3.zero, false).AddComponent<GameHud>();
		gameHud.levelController = level;
		gameHud.cherriesLabel = hudText("CherriesLabel", gameHud.gameObject, new Vector3(-4, 2.5f, 0));
		gameHud.metersLabel = hudText("MetersLabel", gameHud.gameObject, new Vector3(0, 2.5f, 0));
		gameHud.currentModuleText = Build.obj("CurrentModuleText", gameHud.gameObject, new Vector3(0, -2.5f, 0)).AddComponent<TextMesh>();
		gameHud.countDownScr = hud("CountDown", gameHud.gameObject, Vector3.zero, false).AddComponent<StartCountDown>();
		gameHud.countDownScr.countDownText = hudText("CountDownText", gameHud.countDownScr.gameObject, Vector3.zero);
		// The two buttons get colliders so they can be tapped; the bolt and magnet icons get none.
		gameHud.pauseButton = hud("PauseButton", gameHud.gameObject, new Vector3(4, 2.5f, 0), true);
		gameHud.lightningButton = hud("LightningButton", gameHud.gameObject, new Vector3(4, -2.3f, 0), true);
		gameHud.boltIcon = hud("BoltIcon", gameHud.gameObject, new Vector3(-4, -2.3f, 0), false);
		gameHud.magnetIcon = hud("MagnetIcon", gameHud.gameObject, new Vector3(-3, -2.3f, 0), false);
		// The HUD is built inactive and handed to the level controller while hidden.
		gameHud.gameObject.SetActive(false);
		level.gameHud = gameHud;

		// The title screen.
		TitleMain title = Build.obj("TitleMainScript", null, Vector3.zero).AddComponent<TitleMain>();
		title.mainCamera = cam.camera;
		title.character = character.GetComponent<Character>();
		title.logo = Build.obj("Logo", null, new Vector3(0.3f, 8.5f, 0));
		// These eyes are a separate object under the character root, apart from the Eyes that
		// Modules.character puts under Model.
		title.eyes = Build.obj("Eyes", character, new Vector3(0, 0.3f, 0.1f)).AddComponent<AnimateTiledTexture>();
		TapToPlay tap = hud("TapToPlay", hudRoot, new Vector3(-12, -1.8f, 0), true).AddComponent<TapToPlay>();
		tap.tapToPlayText = hudText("TapToPlayText", tap.gameObject, Vector3.zero);
		tap.levelController = level;
		tap.titleMainScript = title;
		title.tapToPlayScript = tap;
		// The main menu button starts hidden.
		title.mainMenuButton = hud("MainMenuButton", hudRoot, new Vector3(4, 2.5f, 0), true).AddComponent<MainMenuButton>();
		title.mainMenuButton.gameObject.SetActive(false);
		ButterflyPath butterfly = Build.obj("Butterfly", null, new Vector3(1, 0.5f, 0)).AddComponent<ButterflyPath>();
		butterfly.pathName = "ButterflyPath";
		butterfly.time = 6;
		Build.obj("LeftWing", butterfly.gameObject, Vector3.zero).AddComponent<ButterflyWing>();
		// The right wing gets inverted -1 and the left wing keeps its default.
		Build.obj("RightWing", butterfly.gameObject, Vector3.zero).AddComponent<ButterflyWing>().inverted = -1;
		title.butterFly = butterfly;
		SkyCamera sky = Build.obj("SkyCamera", null, Vector3.zero).AddComponent<SkyCamera>();
		// The sky camera follows the main camera's transform.
		sky.mainCamTransform = cam.transform;
		sky.skymat = new Material("blank");
	}

	static void path(string name, params Vector3[] nodes) {
		// The object name and the pathName are the same string. The nodes are copied into a new
		// list, so the params array and the path share no storage.
		iTweenPath p = Build.obj(name, null, Vector3.zero).AddComponent<iTweenPath>();
		p.pathName = name;
		p.nodes = new System.Collections.Generic.List<Vector3>(nodes);
	}
}

// The renderer's part for the loading bar: shows how far it is filled.
public class BarView : MonoBehaviour {
	/// <summary>
	/// This holds the last x scale printed and starts at 0.
	/// </summary>
	float shown;

	void LateUpdate() {
		// Prints only on a change, e.g. 0 to 0.5 prints once, and later frames at 0.5 print
		// nothing.
		if(transform.localScale.x != shown) {
			shown = transform.localScale.x;
			Console.WriteLine("[screen] loading bar " + shown);
		}
	}
}
