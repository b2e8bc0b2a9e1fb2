/*
 * Builds each popup as a Host prefab from a builder delegate and stores it in its PopupManager
 * field. Each builder makes the common frame, adds the popup component, creates child texts and
 * buttons, and writes them straight into that component's fields. It then moves the whole tree
 * onto layer 8. Player.tap aims through HudCam for that layer, and buttons sit at z 0, their
 * 0.2-deep boxes facing the camera at z -0.1. The backdrop's near face is at z 0.45, so a ray hits
 * a button before the backdrop.
 */
using UnityEngine;

// Builds the popup prefabs in code and hands them to the scene's PopupManager. Layout fits an
// orthographic HudCam of size 2.5 or more (content within x +-3.8, y +-2.4); all on layer 8.
public static class Popups {
	/// <summary>
	/// This must equal GameScenes.HUD_LAYER, or Player.tap would aim at popup buttons through the
	/// main camera.
	/// </summary>
	public const int LAYER = 8;
	/// <summary>
	/// Eight pack ids, laid out by mainMenu as two rows of four.
	/// </summary>
	static readonly string[] PACKS = {"cherries1", "cherries2", "cherries3", "cherries4", "melons1", "melons2", "melons3", "melons4"};

	public static void build(PopupManager manager) {
		manager.messagePopup = Host.makePrefab(() => message("MessagePopup", "OkButton"));
		manager.pausePopup = Host.makePrefab(() => message("PausePopup", "ResumeButton"));
		manager.ratePopup = Host.makePrefab(rate);
		manager.upgradesPopup = Host.makePrefab(upgrades);
		manager.mainMenuPopup = Host.makePrefab(mainMenu);
		manager.freePopup = Host.makePrefab(free);
		manager.endGamePopup = Host.makePrefab(endGame);
	}

	// The common frame: the root, a wide backdrop behind the content that stops taps reaching what
	// lies behind the popup, and the title text. Content sits at local z <= 0 (towards the camera).
	static GameObject frame(string name, out CCText title) {
		GameObject root = Build.obj(name, null, Vector3.zero);
		// The 40 x 40 backdrop is far wider than an orthographic view of size 2.5 to 3 at usual
		// aspects, so taps outside the content land on it. At z 0.5 it lies behind everything
		// else.
		Build.box(name + "Backdrop", root, new Vector3(0, 0, 0.5f), new Vector3(40, 40, 0.1f));
		title = Build.text(name + "Title", root, new Vector3(0, 2.1f, 0));
		return root;
	}

	// Every object of the popup on the HUD layer.
	static GameObject layer(GameObject go) {
		// Recursion reaches every descendant, including button labels, because the Build helpers
		// set no layer.
		go.layer = LAYER;
		foreach (Transform child in go.transform) layer(child.gameObject);
		return go;
	}

	/// <summary>
	/// Serves both the message popup and the pause popup; only the name of the centre button
	/// differs. All three buttons are built, and any choice between them is left to MessagePopup.
	/// </summary>
	static GameObject message(string name, string okName) {
		GameObject root = frame(name, out CCText title);
		MessagePopup p = root.AddComponent<MessagePopup>();
		p.titleText = title;
		p.messageText = Build.text(name + "Text", root, new Vector3(0, 0.6f, 0));
		p.melonIcon = Build.obj("MelonIcon", root, new Vector3(-2.8f, 0.6f, 0));
		// The out arguments write each button's label straight into the popup's text field.
		p.okButton = Build.button(okName, root, new Vector3(0, -1.4f, 0), out p.okText);
		p.yesButton = Build.button("YesButton", root, new Vector3(-1.2f, -1.4f, 0), out p.yesText);
		p.noButton = Build.button("NoButton", root, new Vector3(1.2f, -1.4f, 0), out p.noText);
		return layer(root);
	}

	static GameObject rate() {
		GameObject root = frame("RatePopup", out CCText title);
		RatePopup p = root.AddComponent<RatePopup>();
		p.titleText = title;
		p.messageText = Build.text("RatePopupText", root, new Vector3(0, 0.6f, 0));
		p.rateButton = Build.button("RateButton", root, new Vector3(-1.2f, -1.4f, 0), out p.rateText);
		p.laterButton = Build.button("LaterButton", root, new Vector3(1.2f, -1.4f, 0), out p.laterText);
		return layer(root);
	}

	// One row per upgrade: its info text and a "Buy_<id>" button.
	static GameObject upgrades() {
		GameObject root = frame("UpgradesPopup", out CCText title);
		UpgradesPopup p = root.AddComponent<UpgradesPopup>();
		p.titleText = title;
		p.cherriesText = Build.text("UpgradesCherries", root, new Vector3(0, 1.6f, 0));
		// The close button sits at the top right, at the title's height.
		p.closeButton = Build.button("UpgradesCloseButton", root, new Vector3(3f, 2.1f, 0), out p.closeText);
		// Rows step 0.6 down from y 1, e.g. 1, 0.4, -0.2, -0.8 for four ids. Staying above y -2.4
		// allows at most six rows.
		int n = Upgrades.UPGRADE_IDS.Length;
		p.buyButtons = new GameObject[n];
		p.buyTexts = new CCText[n];
		p.infoTexts = new CCText[n];
		for (int i = 0; i < n; i++) {
			string id = Upgrades.UPGRADE_IDS[i];
			float y = 1f - i * 0.6f;
			p.infoTexts[i] = Build.text("Info_" + id, root, new Vector3(-1f, y, 0));
			p.buyButtons[i] = Build.button("Buy_" + id, root, new Vector3(2.8f, y, 0), out p.buyTexts[i]);
		}
		return layer(root);
	}

	// Two rows of fruit packs ("Pack_<id>", labelled by FruitsBuyQuantity), then free and reminders.
	static GameObject mainMenu() {
		GameObject root = frame("MainMenuPopup", out CCText title);
		MainMenuPopup p = root.AddComponent<MainMenuPopup>();
		p.titleText = title;
		p.fruitsText = Build.text("MainMenuFruits", root, new Vector3(0, 1.6f, 0));
		p.packButtons = new GameObject[PACKS.Length];
		for (int i = 0; i < PACKS.Length; i++) {
			// Column x is -2.7 + (i % 4) * 1.8 and row y is 0.8 - (i / 4) * 1. For example,
			// melons2 at i 5 lands at (-0.9, -0.2).
			p.packButtons[i] = Build.button("Pack_" + PACKS[i], root, new Vector3(-2.7f + (i % 4) * 1.8f, 0.8f - (i / 4) * 1f, 0), out CCText label);
			// The quantity component goes on the pack button itself and gets that button's label
			// to write into.
			FruitsBuyQuantity quantity = p.packButtons[i].AddComponent<FruitsBuyQuantity>();
			quantity.id = PACKS[i];
			quantity.fruitsQuantityText = label;
		}
		p.freeButton = Build.button("FreeButton", root, new Vector3(-1.8f, -1.2f, 0), out p.freeText);
		p.remindersButton = Build.button("RemindersButton", root, new Vector3(1.8f, -1.2f, 0), out p.remindersText);
		p.closeButton = Build.button("MenuCloseButton", root, new Vector3(0, -2.1f, 0), out p.closeText);
		return layer(root);
	}

	static GameObject free() {
		GameObject root = frame("FreePopup", out CCText title);
		FreePopup p = root.AddComponent<FreePopup>();
		p.titleText = title;
		// These three button labels are discarded; the description texts beside them carry the
		// wording.
		p.nativeXButton = Build.button("NativeXButton", root, new Vector3(2.5f, 1f, 0), out _);
		p.tapjoyButton = Build.button("TapjoyButton", root, new Vector3(2.5f, 0f, 0), out _);
		p.vungleButton = Build.button("VungleButton", root, new Vector3(2.5f, -1f, 0), out _);
		p.nativeXDesc = Build.text("NativeXDesc", root, new Vector3(-1f, 1f, 0));
		p.tapJoyDesc = Build.text("TapjoyDesc", root, new Vector3(-1f, 0f, 0));
		p.vungleDesc = Build.text("VungleDesc", root, new Vector3(-1f, -1f, 0));
		p.closeButton = Build.button("FreeCloseButton", root, new Vector3(0, -2.1f, 0), out p.closeText);
		return layer(root);
	}

	static GameObject endGame() {
		GameObject root = frame("EndGamePopup", out CCText title);
		EndGamePopup p = root.AddComponent<EndGamePopup>();
		// The frame's title text serves as the score label.
		p.scoreLabel = title;
		p.scoreText = Build.text("ScoreText", root, new Vector3(0, 1.6f, 0));
		p.distanceLabel = Build.text("DistanceLabel", root, new Vector3(-3f, 1f, 0));
		p.distanceText = Build.text("DistanceText", root, new Vector3(-1.5f, 1f, 0));
		p.cherriesLabel = Build.text("CherriesLabel", root, new Vector3(-3f, 0.5f, 0));
		p.cherriesText = Build.text("CherriesText", root, new Vector3(-1.5f, 0.5f, 0));
		p.multiplierLabel = Build.text("MultiplierLabel", root, new Vector3(-3f, 0f, 0));
		p.multiplierText = Build.text("MultiplierText", root, new Vector3(-1.5f, 0f, 0));
		p.goalsLabel = Build.text("GoalsLabel", root, new Vector3(-2.2f, -0.6f, 0));
		// A plain 1.5 square box with no label; its three bug children start hidden.
		p.chooseHeroButton = Build.box("ChooseHeroButton", root, new Vector3(2.2f, 0.6f, 0), new Vector3(1.5f, 1.5f, 0.2f));
		p.bug1 = Build.obj("Bug1", p.chooseHeroButton, Vector3.zero);
		p.bug2 = Build.obj("Bug2", p.chooseHeroButton, Vector3.zero);
		p.bug3 = Build.obj("Bug3", p.chooseHeroButton, Vector3.zero);
		p.bug1.SetActive(false);
		p.bug2.SetActive(false);
		p.bug3.SetActive(false);
		p.tapToChangeText = Build.text("TapToChangeText", root, new Vector3(2.2f, -0.4f, 0));
		p.upgradesButton = Build.button("UpgradesButton", root, new Vector3(2.2f, -1.1f, 0), out p.upgradesButonLabel);
		// The offset (0.75, 0.3) is half the button's 1.5 x 0.6 size, so the count badge sits on
		// its top-right corner, on the box's front face.
		p.upgradesCount = Build.obj("UpgradesCount", p.upgradesButton, new Vector3(0.75f, 0.3f, -0.1f));
		p.upgradesCountText = Build.text("UpgradesCountText", p.upgradesCount, Vector3.zero);
		// Home, leaderboard and share are unlabelled boxes set 1.2 apart on the bottom row.
		p.homeButton = Build.box("HomeButton", root, new Vector3(-3f, -2f, 0), new Vector3(1f, 0.6f, 0.2f));
		p.leaderboardButton = Build.box("LeaderboardButton", root, new Vector3(-1.8f, -2f, 0), new Vector3(1f, 0.6f, 0.2f));
		p.shareButton = Build.box("ShareButton", root, new Vector3(-0.6f, -2f, 0), new Vector3(1f, 0.6f, 0.2f));
		p.tryAgainButton = Build.button("TryAgainButton", root, new Vector3(2.2f, -2f, 0), out p.tryAgainButtonLabel);
		return layer(root);
	}
}
