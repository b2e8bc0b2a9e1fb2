/*
 * Drives the title screen, tap to play, running and the tutorial through GameRun scripts, and
 * checks the lane rules, the module handover and the daily bonus. It reads LevelController's
 * private fields (lane, current and next module, speed) by reflection. runOn keeps a run going by
 * tapping YES on any popup, so facts that set many melons can run past obstacles for a long time.
 * The bonus facts set saved timestamps hours in the past and read the bonus state or the launch
 * popup that follows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Title screen, tap to play, running, tutorial; and the lane, module handover and daily bonus rules.
public class TitleRunTests {
	static object level(string field) {
		// Reflection on a private instance field; a renamed field makes GetField return null and
		// this call throw.
		return typeof(LevelController).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(LevelController.instance);
	}

	/// <summary>
	/// Lanes run 0 to 2, with 1 in the middle; a left swipe lowers the number.
	/// </summary>
	static int lane() { return (int)level("currentPath"); }
	static Module module(string field) { return (Module)level(field); }
	static Transform character() { return LevelController.instance.character.transform; }
	/// <summary>
	/// The body's local height rises during a jump, which the jump checks test above 0.6.
	/// </summary>
	static float bodyY() { return character().GetComponent<Character>().body.transform.localPosition.y; }
	/// <summary>
	/// Current time as an int timestamp in seconds, which the bonus facts shift by whole hours.
	/// </summary>
	static int now() { return (int)Utils.getTimeStamp(DateTime.Now); }

	static bool near(Vector3 a, Vector3 b) { return Vector3.Distance(a, b) < 0.01f; }

	// Plays on for the given seconds, paying for a continue whenever the run dies.
	static void runOn(GameRun run, float seconds, Action each = null) {
		// Steps of 0.1 s, so 60 seconds is about 600 steps of play.
		for(float t = 0; t < seconds; t += 0.1f) {
			run.play("wait 0.1");
			// Any popup is taken to be the continue prompt and answered yes.
			if(PopupManager.isPopupActive()) run.play("tap YesButton");
			if(each != null) each();
		}
	}

	[Fact]
	public void titleScreenOnFirstLaunch() {
		using(GameRun run = new GameRun()) {
			run.start("wait 1");
			TitleMain title = GameRun.find<TitleMain>("TitleMainScript");
			Transform cam = title.mainCamera.transform;
			Vector3 early = cam.position;
			Assert.Equal("menuMusic", GameObject.Find("BackgroundMusic").audio.clip.name);
			Assert.False(PopupManager.isPopupActive());
			// The logo starts high at 8.5 and ends at 1.5 once the eight-second intro is over.
			Assert.Equal(8.5f, title.logo.transform.position.y, 2);
			run.play("wait 2");
			Assert.True(Vector3.Distance(early, cam.position) > 1);
			// The main menu button stays hidden while the intro plays.
			Assert.False(title.mainMenuButton.gameObject.activeSelf);
			run.play("wait 6");
			Assert.True(near(new Vector3(0.3f, 0.91f, -2.6f), cam.position));
			Assert.Equal(1.5f, title.logo.transform.position.y, 2);
			Transform tap = title.tapToPlayScript.transform;
			Assert.Equal(0, tap.position.x, 2);
			Assert.True(title.mainMenuButton.gameObject.activeSelf);
			Vector3 butterfly = title.butterFly.transform.position;
			HashSet<float> scales = new HashSet<float>();
			int blinking = 0;
			for(int i = 0; i < 50; i++) {
				run.play("wait 0.1");
				// Scales rounded to 0.1 show the pulsing as more than two distinct values over
				// five seconds.
				scales.Add((float)Math.Round(tap.localScale.x, 1));
				if(title.eyes.isPlaying) blinking++;
			}
			Assert.True(scales.Count > 2);
			// The eyes play in between 2 and 30 of the 50 samples, so they blink but not all the
			// time.
			Assert.InRange(blinking, 2, 30);
			Assert.False(near(butterfly, title.butterFly.transform.position));
			Assert.False(PopupManager.isPopupActive());

			Assert.Contains("Do you really want to quit?", run.play("key Escape", "wait 0.1", "look"));
			run.play("tap NoButton", "wait 1.5");
			Assert.False(PopupManager.isPopupActive());
			run.play("key Escape", "wait 0.1", "key Escape", "wait 0.1");
			Assert.False(PopupManager.isPopupActive());
			// After YES on the quit prompt, the quit comes between 0.9 and 1.1 s later.
			run.play("key Escape", "wait 0.1", "tap YesButton", "wait 0.9");
			Assert.False(Host.quitRequested);
			run.play("wait 0.2");
			Assert.True(Host.quitRequested);
		}
	}

	[Fact]
	public void bonusAndRateOnLaterLaunches() {
		using(GameRun run = new GameRun()) {
			// Fourth launch, a streak of 3 and a last bonus 25 hours ago, so this launch pays a
			// streak of 4.
			run.prefs(() => { Configuration.appLaunchCounter(4); Configuration.lastBonus(3); Configuration.bonusTimestamp(now() - 25 * 3600); });
			string output = run.start("wait 1.5", "look");
			TitleMain title = GameRun.find<TitleMain>("TitleMainScript");
			Assert.Contains("You got 4 melons!", output);
			Assert.Equal(4, Configuration.melons());
			Assert.Equal(8.5f, title.logo.transform.position.y, 2);
			output = run.play("tap OkButton", "wait 8", "look");
			Assert.Equal(1.5f, title.logo.transform.position.y, 2);
			// The rate prompt follows once the bonus popup is closed.
			Assert.Contains("Enjoying the game?", output);
			Assert.DoesNotContain("Daily bonus", output);
			run.play("tap LaterButton", "wait 0.5");
			Assert.False(PopupManager.isPopupActive());

			// A later visit without a quit between (as home from a run): the end pose at once; the 10th launch asks to rate there too.
			run.prefs(() => Configuration.appLaunchCounter(9));
			output = run.start("wait 1", "look");
			title = GameRun.find<TitleMain>("TitleMainScript");
			Assert.True(near(new Vector3(0.3f, 0.91f, -2.6f), title.mainCamera.transform.position));
			Assert.Equal(1.5f, title.logo.transform.position.y, 2);
			Assert.True(title.mainMenuButton.gameObject.activeSelf);
			Assert.Contains("Enjoying the game?", output);
			Assert.DoesNotContain("Daily bonus", output);
		}
	}

	[Fact]
	public void tapToPlayStartsTheRun() {
		using(GameRun run = new GameRun()) {
			// Nine seconds puts the tap after the intro has finished.
			run.start("wait 9");
			TitleMain title = GameRun.find<TitleMain>("TitleMainScript");
			Assert.Contains("Tap to play pressed", run.play("tap TapToPlay", "wait 0.5"));
			Assert.Equal("playingMusic", GameObject.Find("BackgroundMusic").audio.clip.name);
			Assert.False(title.logo.activeSelf);
			Assert.False(title.tapToPlayScript.gameObject.activeSelf);
			Assert.False(title.mainMenuButton.gameObject.activeSelf);
			Assert.Contains(Prime31.FlurryAnalytics.loggedEvents, e => e.Key == FlurryEvents.SOUND_ENABLED);
			Assert.NotNull(GameObject.Find("CameraChair"));
			// For the first seconds after the tap, the run stays paused with the HUD hidden while
			// the camera chair is in the scene.
			Assert.True(LevelController.instance.paused);
			Assert.False(LevelController.instance.gameHud.gameObject.activeSelf);
			run.play("wait 3");
			Assert.Null(GameObject.Find("CameraChair"));
			Assert.True(LevelController.instance.gameHud.gameObject.activeSelf);
			Assert.False(LevelController.instance.paused);
			// Once unpaused, the character has run forward past x = 1.
			Assert.True(character().position.x > 1);

			// Try again goes straight into the run, without a tap.
			run.prefs(() => Configuration.tryAgain(true));
			Assert.Contains("Tap to play pressed", run.start("wait 4"));
			Assert.False(Configuration.tryAgain());
			Assert.False(LevelController.instance.paused);
		}
	}

	[Fact]
	public void runningChainsModules() {
		using(GameRun run = new GameRun()) {
			run.startRun("wait 0.5", "swipe left", "wait 0.3");
			Assert.Equal(0, lane());
			// Lane 0 lies at z close to 1.
			Assert.Equal(1, character().position.z, 1);
			run.play("swipe up", "wait 0.2");
			Assert.True(bodyY() > 0.6f);
			// Space also jumps.
			run.play("wait 1", "key Space", "wait 0.2");
			Assert.True(bodyY() > 0.6f);
			// Melons pay for every continue in the long run below.
			Configuration.melons(1000);
			Module current = null;
			int handovers = 0;
			runOn(run, 60, () => { if(module("currentModule") != current) { current = module("currentModule"); handovers++; } });
			// At least 12 module changes in 60 s, and more than 300 m, which is ten modules of 30.
			Assert.True(handovers >= 12);
			float distance = LevelController.instance.distancePassed;
			Assert.True(distance > 300);
			Assert.Contains("MetersLabel: " + (int)distance + "m", run.play("look"));
		}
	}

	[Fact]
	public void tutorialOnFirstLaunch() {
		using(GameRun run = new GameRun()) {
			run.start("wait 9", "tap TapToPlay", "wait 3.5");
			// The tutorial runs at its own start speed.
			Assert.Equal(Configuration.MIN_START_SPEED_TUTORIAL, (float)level("speed"));
			// From the starting module every next module is the first tutorial one.
			Assert.All(GameRun.find<Module>("StartingModule").possibleNextModules, n => Assert.Equal("moduleTutorial_1", n));
			List<string> modules = new List<string>();
			// Adds a name only when it differs from the last one, so the list records each module
			// once per visit.
			Action track = () => { string n = module("currentModule").name; if(modules[modules.Count - 1] != n) modules.Add(n); };
			modules.Add(module("currentModule").name);
			// At most 14 s of play, stopping as soon as the character dies.
			for(int i = 0; i < 140 && !character().GetComponent<Character>().dead; i++) { run.play("wait 0.1"); track(); }
			// No dodge: the tutorial's obstacle kills, and the tutorial restarts at once, without a continue popup.
			Assert.Equal(new[] {"StartingModule", "moduleTutorial_1", "moduleTutorial_2"}, modules);
			run.play("wait 1.1");
			Assert.False(PopupManager.isPopupActive());
			Assert.False(LevelController.instance.paused);
			Assert.Equal("moduleRestart", module("currentModule").name);
			Assert.False(Configuration.tutorialPassed());
			Assert.Equal(0, LevelController.instance.distancePassed);
			// Dodging it ends the tutorial; from then on the distance counts.
			for(int i = 0; i < 75; i++) { run.play("wait 0.1"); track(); }
			// Entries 3 and 4 are the modules that follow the first three.
			Assert.Equal(new[] {"moduleRestart", "moduleTutorial_2"}, modules.GetRange(3, 2));
			string output = run.play("swipe left");
			// Up to three seconds for the tutorial to be marked as passed.
			for(int i = 0; i < 30 && !Configuration.tutorialPassed(); i++) output += run.play("wait 0.1");
			Assert.Contains("tutorial: ENDING", output);
			Assert.True(Configuration.tutorialPassed());
			// Distance counts from 0 when the tutorial ends.
			Assert.InRange(LevelController.instance.distancePassed, 0, 0.7f);
			run.play("wait 1");
			Assert.True(LevelController.instance.distancePassed > 3);
		}
	}

	[Fact]
	public void laneRules() {
		using(GameRun run = new GameRun()) {
			run.startRun("wait 0.5");
			// Tilt steers only in the editor (Application.isEditor, false on the device).
			Host.acceleration = new Vector3(-1, 0, 0);
			run.play("wait 0.5");
			Assert.Equal(1, lane());
			// In the editor tilt slides as far as the lanes allow, the dead zone keeps the lane, and swipes do nothing.
			Host.editor = true;
			run.play("wait 0.2");
			Assert.Equal(0, lane());
			// A tilt of 0.16 lies in the dead zone, so the lane is kept and the right swipe is
			// ignored.
			Host.acceleration = new Vector3(0.16f, 0, 0);
			run.play("wait 0.2", "swipe right");
			Assert.Equal(0, lane());
			Host.acceleration = Vector3.zero;
			run.play("wait 0.2");
			// With no tilt the editor steers back to the middle lane.
			Assert.Equal(1, lane());
			Host.acceleration = new Vector3(1, 0, 0);
			run.play("wait 0.2", "swipe left");
			Assert.Equal(2, lane());
			Host.acceleration = Vector3.zero;
			Host.editor = false;
			run.play("swipe left");
			Assert.Equal(1, lane());
			run.play("swipe left", "swipe left");
			Assert.Equal(0, lane());
			// Right swipes stop at lane 2, and a down swipe does not change the lane.
			run.play("swipe right", "swipe right", "swipe right", "swipe down");
			Assert.Equal(2, lane());
			run.play("swipe left");
			Assert.Equal(1, lane());
			// Paused, a swipe does nothing.
			run.play("pause", "swipe right", "swipe left");
			Assert.True(PopupManager.isPopupActive());
			Assert.Equal(1, lane());
			run.play("tap ResumeButton");
			// A swipe into a lane with a gap ahead is refused, on either side.
			Configuration.melons(1000);
			HashSet<string> refused = new HashSet<string>();
			Module last = null;
			// Steps of 0.05 s, up to 100 s in all, until a swipe has been refused on both sides.
			for(int i = 0; i < 2000 && refused.Count < 2; i++) {
				run.play("wait 0.05");
				if(PopupManager.isPopupActive()) run.play("tap YesButton");
				Module m = module("currentModule");
				float x = m.transform.InverseTransformPoint(character().position).x;
				// Tries a swipe only once per module, only in modules with a gap, only while the
				// character is between 15.5 and 18 along the module, and only from the middle
				// lane.
				if(m == last || m.bridgeFall.Length == 0 || x < 15.5f || x > 18 || lane() != 1) continue;
				last = m;
				// A gap at positive local z lies on the left, the same side as lane 0.
				string side = m.bridgeFall[0].transform.localPosition.z > 0 ? "left" : "right";
				run.play("swipe " + side);
				Assert.Equal(1, lane());
				refused.Add(side);
			}
			Assert.Equal(2, refused.Count);
		}
	}

	[Fact]
	public void moduleHandover() {
		using(GameRun run = new GameRun()) {
			run.startRun("wait 0.5");
			Configuration.melons(1000);
			float max = Configuration.MAX_SPEED;
			// Capping the speed 0.3 above the start speed lets the second step up reach the cap.
			Configuration.MAX_SPEED = Configuration.MIN_START_SPEED + 0.3f;
			List<float> transitions = new List<float>();
			HashSet<float> speeds = new HashSet<float>();
			Module next = null;
			try {
				runOn(run, 58, () => {
					Module n = module("nextModule");
					if(n == next || n == null) return;
					next = n;
					Module current = module("currentModule");
					// Each next module is placed at the current module's nextModulePosition.
					Assert.True(near(current.nextModulePosition.transform.position, n.transform.position));
					if(n.name == "moduleTransition") transitions.Add(LevelController.instance.distancePassed);
					// Records the speed above the start speed each time a new next module appears.
					speeds.Add((float)level("speed") - Configuration.MIN_START_SPEED);
				});
			} finally {
				// The static cap is restored even when an assertion fails inside the loop.
				Configuration.MAX_SPEED = max;
			}
			// One transition module a MODULE_TYPE_CHANGE_DISTANCE, made within a module's length (30) after it; each steps the speed up to the cap.
			Assert.Equal(2, transitions.Count);
			for(int k = 0; k < 2; k++) Assert.InRange(transitions[k], (k + 1) * Configuration.MODULE_TYPE_CHANGE_DISTANCE, (k + 1) * Configuration.MODULE_TYPE_CHANGE_DISTANCE + 31);
			// Steps of 0.2, with the second one capped at 0.3.
			Assert.Equal(new[] {0, 0.2f, 0.3f}, speeds.Select(v => (float)Math.Round(v, 2)).OrderBy(v => v));
			// Less than three change distances, so only two transitions can occur.
			Assert.True(LevelController.instance.distancePassed < 3 * Configuration.MODULE_TYPE_CHANGE_DISTANCE);
		}
	}

	[Fact]
	public void dailyBonusStates() {
		using(GameRun run = new GameRun()) {
			// Fresh saved values stamp the bonus time as now.
			run.prefs(() => { });
			Assert.Equal(BonusState.NO_MELONS_YET, BonusSystem.bonusState);
			Assert.InRange(Configuration.bonusTimestamp(), now() - 1, now());
			int[] hours = {23, 24, 47, 48};
			// Under 24 hours gives nothing yet, 24 to 47 hours gives melons, and 48 hours or more
			// resets the streak.
			BonusState[] states = {BonusState.NO_MELONS_YET, BonusState.GET_MELONS, BonusState.GET_MELONS, BonusState.RESET};
			for(int i = 0; i < hours.Length; i++) {
				Configuration.bonusTimestamp(now() - hours[i] * 3600);
				Assert.Equal(states[i], BonusSystem.bonusState);
			}
			// Setting the state to no melons yet stamps the time again as now.
			BonusSystem.bonusState = BonusState.NO_MELONS_YET;
			Assert.InRange(Configuration.bonusTimestamp(), now() - 1, now());

			// The streak grows by one a day up to 7; a missed day starts it again at 1.
			run.prefs(() => { Configuration.lastBonus(7); Configuration.bonusTimestamp(now() - 30 * 3600); });
			Assert.Contains("You got 7 melons!", run.start("wait 1.5", "look"));
			Assert.Equal(7, Configuration.lastBonus());
			Assert.InRange(Configuration.bonusTimestamp(), now() - 2, now());
			// After 50 hours the streak starts again at 1.
			run.prefs(() => { Configuration.lastBonus(5); Configuration.bonusTimestamp(now() - 50 * 3600); });
			Assert.Contains("You got 1 melons!", run.start("wait 1.5", "look"));
			Assert.Equal(1, Configuration.lastBonus());
			// Melons gained over both launches: 7 + 1 = 8.
			Assert.Equal(8, Configuration.melons());
		}
	}
}
