/*
 * xUnit facts that drive whole runs through GameRun. prefs seeds saved values before the run, and
 * startRun begins a run, optionally with opening steps. play feeds steps such as waits, taps and
 * swipes and returns the text they produce; look adds what the screen shows. Each fact places
 * prefabs in front of the character, then checks LevelController counters, saved Configuration
 * values, the Character's flags and model, and the HUD icons with their iTween blinking. Every run
 * sits in a using block, so it is disposed before the next one starts.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// Pickups, lightning, death and continue. Pickups and hazards are put ahead of the
// character (the seeded modules place theirs at random) and the run carries it into them.
public class PickupDeathTests {
	/// <summary>
	/// These shortcuts read the current level and character at call time, so they follow whichever
	/// run is live.
	/// </summary>
	static LevelController level { get { return LevelController.instance; } }
	static Character hero { get { return level.character.GetComponent<Character>(); } }
	static GameObject stone { get { return (GameObject)Resources.Load("Obstacles/obstacle_stone"); } }

	// side: lanes to the left of the character's lane (the track runs along +x, left is +z).
	static GameObject place(GameObject prefab, float ahead, int side = 0) {
		Vector3 p = level.character.transform.position;
		// The prefab is placed at height 0.25, ahead of the character along x by ahead, and
		// shifted side lanes toward +z.
		return (GameObject)Object.Instantiate(prefab, new Vector3(p.x + ahead, 0.25f, p.z + side), Quaternion.identity);
	}

	static int count(string text, string part) {
		// Split gives one more part than there are matches: "a-a" split on "a" gives three parts,
		// so the count is 2.
		return text.Split(new string[] {part}, System.StringSplitOptions.None).Length - 1;
	}

	// Runs until one of the modules' own gaps is a little ahead, then swipes into its lane.
	static BridgeFall swipeIntoGap(GameRun run) {
		// Makes up to 200 tries of 0.25 s each, about 50 s of running, before giving up and
		// returning null.
		for(int i = 0; i < 200; i++) {
			foreach(BridgeFall gap in Object.FindObjectsOfType(typeof(BridgeFall))) {
				Vector3 ahead = gap.transform.position - level.character.transform.position;
				// Only active gaps 8 to 12 units ahead and no more than 1 unit above the character
				// are used.
				if(!gap.gameObject.activeInHierarchy || ahead.x < 8 || ahead.x > 12 || ahead.y > 1) continue;
				// The lane comes from z: z 1 gives lane 0, z 0 gives lane 1 and z -1 gives lane 2.
				// A current lane higher than the target means swiping left.
				int lane = (int)System.Math.Round(1 - gap.transform.position.z);
				// Two swipes at most reach any of the three lanes; the 2 s wait then carries the
				// character into the gap.
				for(int k = 0; k < 2 && LevelController.getCurrentPath() != lane; k++) run.play(LevelController.getCurrentPath() > lane ? "swipe left" : "swipe right");
				run.play("wait 2");
				return gap;
			}
			run.play("wait 0.25");
		}
		return null;
	}

	[Fact]
	public void cherriesGrowTheHud() {
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.upgrade("yellowCherryAmount", 2));
			run.startRun();
			place(Prefabs.instance.redCherryPrefab, 1);
			place(Prefabs.instance.yellowCherryPrefab, 2);
			run.play("wait 0.5");
			// Upgrade level 2 makes a yellow cherry worth 1 + 2 × UPDATE_YELLOW_CHERRY_AMOUNT; the
			// red cherry adds 1, and both count in redCherries.
			int yellow = 1 + 2 * PowerUp.UPDATE_YELLOW_CHERRY_AMOUNT;
			Assert.Equal(1 + yellow, level.redCherries);
			place(Prefabs.instance.greenCherryPrefab, 1);
			string seen = run.play("wait 0.5", "look");
			// A green cherry adds BASE_GREEN_CHERRY_AMOUNT to the total and 1 to greenCherries.
			Assert.Equal(1 + yellow + PowerUp.BASE_GREEN_CHERRY_AMOUNT, level.cherries);
			Assert.Equal(1, level.greenCherries);
			Assert.Contains("CherriesLabel: " + level.cherries, seen);
		}
	}

	[Fact]
	public void melonAndFlashAreSaved() {
		using(GameRun run = new GameRun()) {
			run.startRun();
			place(Prefabs.instance.melonPrefab, 1);
			place(Prefabs.instance.flashPrefab, 2);
			string seen = run.play("wait 0.5");
			Assert.Equal(1, Configuration.melons());
			Assert.Equal(1, Configuration.lightnings());
			Assert.Contains("got flash", seen);
			// Picking up a flash only stores it; lightning does not start.
			Assert.False(hero.gotLightning);
		}
	}

	[Fact]
	public void magnetShowsPullsBlinksAndEnds() {
		using(GameRun run = new GameRun()) {
			run.startRun();
			GameObject icon = level.gameHud.magnetIcon;
			place(Prefabs.instance.magnetPrefab, 1);
			run.play("wait 0.3");
			Assert.True(icon.activeSelf && hero.gotMagnet);
			// The cherry is one lane to the side, so only the magnet's pull can collect it.
			place(Prefabs.instance.redCherryPrefab, 3, 1);
			run.play("wait 1");
			Assert.Equal(1, level.cherries);
			// Timeline from the pickup: no blink at 5.3 s, blinking by 6.8 s, and both icon and
			// flag gone by 8.8 s.
			run.play("wait 4");
			Assert.Null(icon.GetComponent<iTween>());
			run.play("wait 1.5");
			Assert.NotNull(icon.GetComponent<iTween>());
			Assert.True(icon.activeSelf);
			run.play("wait 2");
			Assert.False(icon.activeSelf || hero.gotMagnet);
		}
	}

	[Fact]
	public void lightningSpendsSpeedsBlinksAndEnds() {
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.lightnings(1));
			run.startRun("tap LightningButton");
			GameObject bolt = level.gameHud.boltIcon;
			// The tap spends the saved lightning at once and counts it in usedFlashes.
			Assert.Equal(0, Configuration.lightnings());
			Assert.Equal(1, level.usedFlashes);
			Assert.True(bolt.activeSelf && hero.gotLightning);
			run.play("wait 0.5");
			// The boost widens the camera to 90 and it returns to 60 afterwards; distance per
			// second goes from about 11 to about 8.
			Assert.Equal(90, Camera.main.fieldOfView);
			float from = level.distancePassed;
			run.play("wait 1");
			Assert.InRange(level.distancePassed - from, 10.5f, 11.5f);
			// Blinking begins between 5.5 s and 7 s after the tap, and everything is off by 8.5 s.
			run.play("wait 4");
			Assert.Null(bolt.GetComponent<iTween>());
			run.play("wait 1.5");
			Assert.NotNull(bolt.GetComponent<iTween>());
			run.play("wait 1.5");
			Assert.False(bolt.activeSelf || hero.gotLightning);
			Assert.Equal(60, Camera.main.fieldOfView);
			from = level.distancePassed;
			run.play("wait 1");
			Assert.InRange(level.distancePassed - from, 7.5f, 8.5f);
		}
	}

	[Fact]
	public void obstacleAndGapKillWithTheirDeathType() {
		using(GameRun run = new GameRun()) {
			run.startRun();
			place(stone, 1.5f);
			run.play("wait 0.5");
			Assert.True(hero.dead);
			// A stone kills with the collide type, so playDieAnim squashes the model to 0.6 high.
			Assert.Equal(0.6f, hero.model.transform.localScale.y, 3);
		}
		using(GameRun run = new GameRun()) {
			run.startRun();
			Vector3 p = level.character.transform.position;
			// Takes the first gap of module_4 and uses it as a prefab to place on its own.
			GameObject gap = ((GameObject)Resources.Load("Modules/module_4")).GetComponent<Module>().bridgeFall[0].gameObject;
			Assert.Equal(DeathType.FallRight, place(gap, 4).GetComponent<BridgeFall>().deathType);
			run.play("wait 1.5");
			Assert.True(hero.dead);
			// A falling death leaves the scale at 1; the character drops more than 1.5 and moves
			// toward -z, the right side.
			Assert.Equal(1, hero.model.transform.localScale.y);
			Vector3 fell = level.character.transform.position - p;
			Assert.True(fell.y < -1.5f && fell.z < -0.3f);
		}
	}

	[Fact]
	public void gapsAreReArmedWhenTheirModuleComesBack() {
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.melons(1));
			run.startRun();
			BridgeFall gap = swipeIntoGap(run);
			Assert.True(hero.dead);
			// Continuing with the one melon revives the runner. Meeting the same BridgeFall object
			// again shows the module is reused with its gap still able to kill.
			run.play("wait 1", "tap YesButton");
			Assert.False(hero.dead);
			Assert.Same(gap, swipeIntoGap(run));
			Assert.True(hero.dead);
		}
	}

	[Fact]
	public void continueYesGoesOnFromTheRestartModuleAfterTheCount() {
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.melons(1));
			run.startRun("wait 4.5");
			place(stone, 1.5f);
			// The two stones are close together, so the runner hits twice, but only one continue
			// prompt may appear.
			place(stone, 1.6f);
			string seen = run.play("wait 1.5", "look");
			Assert.Equal(1, count(seen, "Keep rolling for 1 melons?"));
			// Splitting on the look command puts the text before the first look at [0], then one
			// chunk per look.
			string[] looks = run.play("tap YesButton", "look", "wait 1", "look", "wait 1", "look", "wait 1.1", "look").Split("> look");
			Assert.Equal(0, Configuration.melons());
			Assert.False(hero.dead || level.paused);
			Assert.Equal(1, level.saveMeUsed);
			// The countdown shows 3, 2 and 1 a second apart and is gone after 3.1 s, and the run
			// goes on from moduleRestart.
			Assert.Contains("CountDownText: 3", looks[1]);
			Assert.Contains("CountDownText: 2", looks[2]);
			Assert.Contains("CountDownText: 1", looks[3]);
			Assert.DoesNotContain("CountDownText", looks[4]);
			Assert.DoesNotContain("Keep rolling", looks[4]);
			Assert.NotNull(GameObject.Find("moduleRestart"));
		}
	}

	[Fact]
	public void continueNeedsTheMelonsAndNoEndsTheRun() {
		using(GameRun run = new GameRun()) {
			run.startRun("wait 4.5");
			place(stone, 1.5f);
			// With no melons, yes only shows the not-enough message and the runner stays dead.
			string seen = run.play("wait 1.5", "tap YesButton", "look");
			Assert.True(hero.dead);
			Assert.Equal(0, level.saveMeUsed);
			Assert.Contains(Localizer.getString("continue_notEnoughMelons"), seen);
			// Ok dismisses the message, then No ends the run: one game is counted and the end game
			// popup opens.
			seen = run.play("tap OkButton", "tap NoButton", "look");
			Assert.Equal(1, Configuration.totalGames());
			Assert.Contains("EndGamePopupTitle", seen);
			Assert.DoesNotContain("Keep rolling", seen);
		}
	}

	// Price shown = deaths + 1 less saveMeCost * UPDATE_SAVE_ME_COST, never below 1; yes spends it.
	[Fact]
	public void continuePriceGrowsWithDeathsLessTheDiscount() {
		using(GameRun run = new GameRun()) {
			// Ten melons cover all three continues, and discount level 1 is the saveMeCost used in
			// the rule above.
			run.prefs(() => { Configuration.melons(10); Configuration.upgrade("saveMeCost", 1); });
			run.startRun("wait 4.5");
			foreach(int price in new int[] {1, 1, 2}) {
				int melons = Configuration.melons();
				place(stone, 1.5f);
				Assert.Contains("Keep rolling for " + price + " melons?", run.play("wait 1.5", "look"));
				// Each yes spends exactly the price shown; the 4.5 s wait lets the countdown
				// finish before the next stone.
				run.play("tap YesButton", "wait 4.5");
				Assert.Equal(melons - price, Configuration.melons());
			}
		}
	}

	// Cherries under 0.3 s apart count a streak (every 10th in a row is meant to play the happy
	// sound; the AudioSource stand-in keeps no trace of one-shots, so only the count is checked).
	[Fact]
	public void cherriesCloseTogetherMakeAStreak() {
		using(GameRun run = new GameRun()) {
			run.startRun();
			FieldInfo streak = typeof(LevelController).GetField("cherriesInARow", BindingFlags.NonPublic | BindingFlags.Instance);
			// At about 8 units a second, cherries 0.8 apart arrive about 0.1 s apart, well inside
			// 0.3 s; 11 cherries make 10 steps.
			for(int i = 0; i < 11; i++) place(Prefabs.instance.redCherryPrefab, 1 + 0.8f * i);
			run.play("wait 1.2");
			Assert.Equal(11, level.cherries);
			Assert.Equal(10, streak.GetValue(level));
			// The 10th in a row plays the bug's happy sound; each streak step plays a higher cherry clip.
			Assert.Equal(new string[] {"cherry1", "cherry2", "cherry3", "bugHappy0"}, SoundManager.instance.audio.oneShots.Select(c => c.name).Distinct());
			Assert.Single(SoundManager.instance.audio.oneShots, c => c.name == "bugHappy0");
			place(Prefabs.instance.yellowCherryPrefab, 0.8f);
			run.play("wait 0.2");
			// A yellow cherry extends the same streak.
			Assert.Equal(11, streak.GetValue(level));
			// A cherry 3.5 ahead, reached after the 0.2 s wait, comes well over 0.3 s after the
			// last one, so the streak goes back to 0.
			place(Prefabs.instance.redCherryPrefab, 3.5f);
			run.play("wait 0.6");
			Assert.Equal(0, streak.GetValue(level));
		}
	}

	[Fact]
	public void magnetAndLightningExcludeEachOther() {
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.lightnings(2));
			// Lightning comes first here: a magnet picked up during it is counted in magnets but
			// gives no magnet, and the second tap spends nothing.
			run.startRun("tap LightningButton");
			place(Prefabs.instance.magnetPrefab, 1.5f);
			run.play("wait 0.5", "tap LightningButton");
			Assert.Equal(1, level.magnets);
			Assert.False(hero.gotMagnet || MagnetContoller.instance.hasMagnet || level.gameHud.magnetIcon.activeSelf);
			Assert.Equal(1, Configuration.lightnings());
		}
		using(GameRun run = new GameRun()) {
			run.prefs(() => Configuration.lightnings(1));
			// Magnet comes first here: the tap neither starts lightning nor spends one.
			run.startRun();
			place(Prefabs.instance.magnetPrefab, 1);
			run.play("wait 0.3", "tap LightningButton");
			Assert.True(hero.gotMagnet);
			Assert.False(hero.gotLightning);
			Assert.Equal(1, Configuration.lightnings());
		}
		using(GameRun run = new GameRun()) {
			// With no lightnings saved, the tap does nothing.
			run.startRun("tap LightningButton");
			Assert.False(hero.gotLightning || level.gameHud.boltIcon.activeSelf);
			Assert.Equal(0, Configuration.lightnings());
		}
		using(GameRun run = new GameRun()) {
			run.prefs(() => { Configuration.tryAgain(true); Configuration.lightnings(1); });
			// Uses start rather than startRun, with tryAgain set: the tutorial is still not
			// passed, and the tap neither starts lightning nor spends one.
			run.start("wait 4", "tap LightningButton");
			Assert.False(Configuration.tutorialPassed() || hero.gotLightning);
			Assert.Equal(1, Configuration.lightnings());
		}
	}
}
