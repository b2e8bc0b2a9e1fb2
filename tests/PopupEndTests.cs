/*
 * Drives whole game runs through GameRun scripts of taps, swipes, keys and waits, then checks the
 * pause popup, the continue and end-of-run popups, the home and try-again paths, upgrades, goals
 * and the popup stack. It reads the scene by object name, the saved Configuration values and the
 * logged analytics events. The helpers chain: startRun sets saved values and goes straight into a
 * run, die steers into an obstacle and waits for the continue popup, and endRun answers no and
 * returns the run's totals. Each fact owns a single GameRun inside a using block.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Pause, end of run, main menu and the popup rules they rest on.
public class PopupEndTests {
	// A swipe into the left lane meets an obstacle (about 6 s later); waits for the continue popup.
	static void die(GameRun run) {
		run.play("swipe left");
		// Polls every 0.5 s, at most 60 times, so it gives the obstacle up to 30 s of game time;
		// if no popup came, the title check below fails.
		for(int i = 0; i < 60 && !shown("MessagePopup(Clone)"); i++) run.play("wait 0.5");
		// A short extra wait after the popup appears, before its title is read.
		run.play("wait 0.1");
		Assert.Equal(Localizer.getString("continue_title"), text("MessagePopupTitle"));
	}

	static string text(string name) {
		// Looks the label up by its object name, so two objects with the same name would make the
		// result depend on which one find returns.
		return GameRun.find<CCText>(name).Text;
	}

	static bool shown(string name) {
		// GameObject.Find only returns active objects, so a hidden popup counts as not shown.
		return GameObject.Find(name) != null;
	}

	static int events(string name) {
		// Counts every logged event with that key, so an event logged twice counts as 2.
		return Prime31.FlurryAnalytics.loggedEvents.Count(e => e.Key == name);
	}

	// Starts straight into a run (as GameRun.startRun) with the saved values set.
	static void startRun(GameRun run, Action set) {
		// tryAgain(true) skips the tap to play and tutorialPassed(true) keeps the tutorial modules
		// out; set runs last, so it can override either flag.
		run.prefs(() => { Configuration.tryAgain(true); Configuration.tutorialPassed(true); set(); });
		// Four seconds covers the camera move into the run; tapToPlayStartsTheRun shows the run
		// unpaused 3.5 s after the tap.
		run.start("wait 4");
		// A music source loops in the scene; GameScenes leaves its loop off, so the 1 s clip ends.
		BackgroundMusic.instance.audio.loop = true;
	}

	[Fact]
	public void pauseButtonFreezesRunAndCloseResumesIt() {
		using(GameRun run = new GameRun()) {
			// One saved lightning gives LightningButton something to use.
			startRun(run, () => Configuration.lightnings(1));
			// The turbo runs for 0.5 s before the pause, so it is active when the pause begins.
			run.play("tap LightningButton", "wait 0.5", "tap PauseButton", "wait 0.1");
			LevelController lc = LevelController.instance;
			float d = lc.distancePassed;
			Assert.True(lc.paused);
			Assert.Equal(0, Time.timeScale);
			Assert.False(BackgroundMusic.instance.audio.isPlaying);
			// The popup shows the distance cut to whole meters, for example 12.8 m shows as
			// "Distance: 12m".
			Assert.Contains("Distance: " + (int)d + "m", text("PausePopupText"));
			Assert.Contains("Turbos used: 1", text("PausePopupText"));
			// Ten seconds while paused must move neither the distance nor the turbo's timer.
			run.play("wait 10");
			Assert.Equal(d, lc.distancePassed);
			Assert.True(LightningController.instance.hasLightning);
			// Three seconds covers the resume countdown; backKeyAndBackgroundPauseTheRun shows its
			// text empty after that time.
			run.play("tap ResumeButton", "wait 3");
			Assert.False(shown("PausePopup(Clone)"));
			Assert.False(lc.paused);
			Assert.Equal(1, Time.timeScale);
			Assert.True(BackgroundMusic.instance.audio.isPlaying);
			Assert.True(lc.distancePassed > d);
			Assert.True(LightningController.instance.hasLightning);
			// The turbo ends within six more seconds of running, so its timer only counts while
			// the run is unpaused.
			run.play("wait 6");
			Assert.False(LightningController.instance.hasLightning);
		}
	}

	[Fact]
	public void backKeyAndBackgroundPauseTheRun() {
		using(GameRun run = new GameRun()) {
			// Five melons pay for the continue that the YES tap asks for.
			startRun(run, () => Configuration.melons(5));
			die(run);
			// Escape one second after the continue pauses the run again.
			run.play("tap YesButton", "wait 1", "key Escape", "wait 0.1");
			LevelController lc = LevelController.instance;
			Assert.True(lc.paused);
			Assert.True(shown("PausePopup(Clone)"));
			// The countdown text taken while paused must still read the same five seconds later.
			string count = text("CountDownText");
			run.play("wait 5");
			Assert.Equal(count, text("CountDownText"));
			run.play("tap ResumeButton", "wait 3");
			Assert.Equal("", text("CountDownText"));
			Assert.False(lc.paused);
			float d = lc.distancePassed;
			// "pause" then "resume" stand for the app going to the background and back; the run
			// comes back paused, not running.
			run.play("pause", "resume", "wait 1");
			Assert.True(lc.paused);
			// Compared to one decimal place, so the distance may drift by less than 0.05 m.
			Assert.Equal(d, lc.distancePassed, 1);
			Assert.Contains("Distance: " + (int)lc.distancePassed + "m", text("PausePopupText"));
		}
	}

	// Ends a run with no on the continue popup; gives the run's meters and cherries.
	static int[] endRun(GameRun run) {
		die(run);
		LevelController lc = LevelController.instance;
		// Taken while the continue popup is up, so these are the run's final meters (cut to whole)
		// and cherries before NO is tapped.
		int[] mc = {(int)lc.distancePassed, lc.cherries};
		run.play("tap NoButton", "wait 0.1");
		return mc;
	}

	[Fact]
	public void endOfRunShowsScoreFruitMultiplierBadgeAndSavesStats() {
		using(GameRun run = new GameRun()) {
			// A highest score of 10 is beaten by any scoring run, and totalGames of 2 must become
			// 3.
			startRun(run, () => { Configuration.cherries(1000); Configuration.highestScore(10); Configuration.totalGames(2); });
			int[] mc = endRun(run);
			int m = mc[0], c = mc[1];
			Assert.True(m > 0 && c > 0);
			// Score is meters plus two per cherry; for example 120 m and 15 cherries give 150.
			Assert.Equal((m + 2 * c).ToString(), text("ScoreText"));
			Assert.Equal(m + "m", text("DistanceText"));
			Assert.Equal(c.ToString(), text("CherriesText"));
			Assert.Equal("x1", text("MultiplierText"));
			Assert.Equal("3", text("UpgradesCountText"));
			Assert.Equal(m + 2 * c, Configuration.highestScore());
			// The run's cherries are added to the bank, 1000 + c.
			Assert.Equal(1000 + c, Configuration.cherries());
			Assert.Equal(3, Configuration.totalGames());
			// The totals start from fresh saved values, so after one run each equals that run's
			// figure.
			Assert.Equal(m, Configuration.totalDistance());
			Assert.Equal(c, Configuration.totalCherries());
			Assert.Equal(m, Configuration.longestRun());
			Assert.False(BackgroundMusic.instance.audio.isPlaying);
		}
	}

	[Fact]
	public void goalPassedByRunRaisesTheNextRunsMultiplier() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => {
				// Three goals already passed, so one more raises the multiplier to 2.
				foreach(string id in new[] {"collect_10_red_cherries", "use_1_flash", "collect_1_magnet"}) Configuration.passedGoal(id, true);
				// With 260 m carried over, a run of 40 m or more reaches the 300 m total goal.
				Configuration.distanceMultipleRuns(260);
			});
			endRun(run);
			Assert.True(Configuration.passedGoal("run_300m_total"));
			Assert.Equal(2, LevelUtils.multiplier());
			Assert.Contains(Prime31.FlurryAnalytics.loggedEvents, e => e.Key == FlurryEvents.LEVEL_REACHED && e.Value[FlurryEvents.LEVEL_REACHED] == "2");
			Assert.Contains(Prime31.FlurryAnalytics.loggedEvents, e => e.Key == FlurryEvents.GOAL_PASSED && e.Value.ContainsKey("run_300m_total"));
			run.play("tap TryAgainButton", "wait 4");
			int[] mc = endRun(run);
			Assert.Equal("x2", text("MultiplierText"));
			// The second run's score is doubled by the new multiplier; for example 100 m and 10
			// cherries give (100 + 20) * 2 = 240.
			Assert.Equal(((mc[0] + 2 * mc[1]) * 2).ToString(), text("ScoreText"));
		}
	}

	[Fact]
	public void homeReloadsTheTitleOnceOnADoubleTap() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => { });
			endRun(run);
			// Two taps on Home in a row must load the scene only once.
			string output = run.play("tap HomeButton", "tap HomeButton", "wait 1");
			// Splitting on the marker gives one more piece than the number of matches, so the
			// count is Length - 1.
			Assert.Equal(1, output.Split("[host] scene Game").Length - 1);
			// The reload must leave exactly one BackgroundMusic in the scene.
			Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(BackgroundMusic)));
			Assert.True(shown("TapToPlay"));
			Assert.False(shown("EndGamePopup(Clone)"));
			Assert.Equal(FlurryEvents.SCREEN_MAIN, Configuration.lastScreen());
			// The title leaves the level paused until TapToPlay.
			Assert.True(LevelController.instance.paused);
		}
	}

	[Fact]
	public void tryAgainStartsARunAndBackOnTheSummaryGoesHome() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => { });
			endRun(run);
			run.play("tap TryAgainButton", "wait 4");
			Assert.False(LevelController.instance.paused);
			Assert.False(shown("TapToPlay"));
			// The try-again flag is cleared once the new run has used it.
			Assert.False(Configuration.tryAgain());
			endRun(run);
			// Escape on the summary acts like Home and goes back to the title.
			run.play("key Escape", "wait 1");
			Assert.True(shown("TapToPlay"));
			Assert.False(shown("EndGamePopup(Clone)"));
		}
	}

	[Fact]
	public void leaderboardShareAndChooseHeroDoTheirPart() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => { });
			endRun(run);
			string output = run.play("tap LeaderboardButton", "tap ShareButton", "wait 1.5");
			// The share image is written into the run's data folder before the share call names
			// it.
			string shot = System.IO.Path.Combine(run.data, "endgameshareshot.png");
			Assert.Contains("[sign-in] leaderboard GPGS_LEADERBOARD_SCORE_ID", output);
			Assert.True(System.IO.File.Exists(shot));
			Assert.Contains("[device] share image " + shot, output);
			Assert.Equal(1, events(FlurryEvents.SHARE_CLICK));
			run.play("tap ChooseHeroButton", "wait 0.1");
			Assert.Equal(Scenes.CHOOSE_HERO, Application.loadedLevelName);
		}
	}

	// EndGamePopup's price rule (level 4 of base 100 costs 2900), the cap of 5 and the required level.
	[Fact]
	public void upgradesFollowPriceCapAndRequiredLevel() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => {
				foreach(string id in new[] {"run_50m", "collect_10_red_cherries", "collect_100_cherries_total"}) Configuration.passedGoal(id, true);
				Configuration.upgrade("magnetDuration", 4);
				Configuration.upgrade("lightningDuration", 5);
			});
			die(run);
			// Sets the bank so that, once the summary adds the run's cherries, it holds exactly
			// 2900; for example with 12 run cherries it is set to 2888, then 2888 + 12 = 2900.
			Configuration.cherries(2900 - LevelController.instance.cherries);
			run.play("tap NoButton", "wait 0.1");
			// The three passed goals give real level 2.
			Assert.Equal(2, LevelUtils.getRealLevel());
			Assert.Equal("4", text("UpgradesCountText"));
			run.play("tap UpgradesButton", "wait 0.1", "tap Buy_magnetDuration", "wait 0.1");
			Assert.Equal(5, Configuration.upgrade("magnetDuration"));
			// The level 4 to 5 magnet upgrade spends all 2900 cherries.
			Assert.Equal(0, Configuration.cherries());
			Assert.Equal(1, events(FlurryEvents.UPGRADES_MADE));
			Assert.Equal(Localizer.getString("upgrades_itemMax", new[] {Localizer.getString("upgrade_magnetDuration"), "5"}), text("Info_magnetDuration"));
			// Each refused buy shows its reason: magnet is at the cap of 5, yellowCherryAmount
			// needs level 3, and saveMeCost needs 250 with an empty bank.
			string[][] refused = {
				new[] {"Buy_magnetDuration", Localizer.getString("upgrades_maxed")},
				new[] {"Buy_yellowCherryAmount", Localizer.getString("upgrades_locked", new[] {"3"})},
				new[] {"Buy_saveMeCost", Localizer.getString("upgrades_notEnoughCherries", new[] {"250"})}};
			foreach(string[] r in refused) {
				run.play("tap " + r[0], "wait 0.1");
				Assert.Equal(r[1], text("MessagePopupText"));
				run.play("tap OkButton", "wait 0.1");
			}
			Assert.Equal(5, Configuration.upgrade("magnetDuration"));
			// A sum of zero shows that none of the refused buys went through.
			Assert.Equal(0, Configuration.upgrade("yellowCherryAmount") + Configuration.upgrade("saveMeCost") + Configuration.cherries());
			run.play("tap UpgradesCloseButton", "wait 0.1");
			Assert.False(shown("UpgradesCount"));
			Assert.Equal(FlurryEvents.SCREEN_SUMMARY, Configuration.lastScreen());
		}
	}

	// Single goals (49.9 m is 49, >= targets, score with the multiplier of the moment) and goals
	// over several runs (totals add up, reset when reached, passed goals are skipped).
	[Fact]
	public void goalRulesOverSingleAndMultipleRuns() {
		using(GameRun run = new GameRun()) {
			startRun(run, () => { Configuration.distanceMultipleRuns(251); Configuration.cherriesMultipleRuns(24); });
			die(run);
			LevelController lc = LevelController.instance;
			// 49.9 m counts as 49, just under the 50 m goal, while 251 + 49 = 300 reaches the 300
			// m total.
			lc.distancePassed = 49.9f;
			// 24 + 75 = 99 stays under the 100 cherry total, so that total is kept rather than
			// reset.
			lc.cherries = 75;
			lc.redCherries = 10;
			lc.usedFlashes = 1;
			lc.usedMelons = 1;
			lc.maxDistanceNoCherries = 100;
			// A copy of every goal id makes all goals current at once, so any of them can pass in
			// this run.
			GoalsData.CURRENT_GOAL_IDS = (string[])GoalsData.GOALS_IDS.Clone();
			run.play("tap NoButton", "wait 0.1");
			string passed = string.Join(",", GoalsData.GOALS_IDS.Where(Configuration.passedGoal));
			Assert.Equal("collect_10_red_cherries,use_1_flash,run_300m_total,use_1_melon,run_100m_no_cherries", passed);
			Assert.Equal(0, Configuration.distanceMultipleRuns());
			Assert.Equal(99, Configuration.cherriesMultipleRuns());
			Assert.Equal(2, events(FlurryEvents.LEVEL_REACHED));
			Assert.Equal(2, LevelUtils.multiplier());
			// Calling onContinueNo directly ends a second run of 100 m and 1 cherry: 100 passes
			// the 50 m goal and 99 + 1 = 100 passes the cherry total.
			lc.distancePassed = 100;
			lc.cherries = 1;
			lc.onContinueNo();
			run.play("wait 0.1");
			passed = string.Join(",", GoalsData.GOALS_IDS.Where(id => !Configuration.passedGoal(id)));
			Assert.Equal("collect_1_magnet", passed);
			// Both multi-run totals are reset when their goals are reached.
			Assert.Equal(0, Configuration.distanceMultipleRuns() + Configuration.cherriesMultipleRuns());
			Assert.Equal(3, LevelUtils.getRealLevel());
		}
	}

	// The stack: a popup opened over another comes nearer the camera; closing the top one leaves the
	// one below; with none left Back opens the exit prompt, and Back again clears it.
	[Fact]
	public void popupStackOpensRemovesAndClears() {
		using(GameRun run = new GameRun()) {
			// Eight seconds lets the title intro finish, so the main menu button is active.
			run.start("wait 8", "tap MainMenuButton", "wait 0.1", "tap FreeButton", "wait 0.1");
			Vector3 cam = PopupManager.instance.hudCam.transform.position;
			// The popup opened second sits nearer the HUD camera than the one below it.
			Assert.True(Vector3.Distance(cam, GameObject.Find("FreePopup(Clone)").transform.position) < Vector3.Distance(cam, GameObject.Find("MainMenuPopup(Clone)").transform.position));
			run.play("tap FreeCloseButton", "wait 0.1");
			Assert.False(shown("FreePopup(Clone)"));
			Assert.True(shown("MainMenuPopup(Clone)"));
			Assert.True(PopupManager.isPopupActive());
			run.play("tap MenuCloseButton", "wait 0.1");
			Assert.False(PopupManager.isPopupActive());
			// With no popup open, Escape opens the exit prompt; the second Escape closes it and
			// the third opens it again.
			run.play("key Escape", "wait 0.1");
			Assert.Equal(Localizer.getString("ExitMessage"), text("MessagePopupText"));
			run.play("key Escape", "wait 0.1");
			Assert.False(PopupManager.isPopupActive());
			Assert.False(shown("MessagePopup(Clone)"));
			run.play("key Escape", "wait 0.1");
			Assert.True(shown("MessagePopup(Clone)"));
		}
	}

	[Fact]
	public void mainMenuBuysUnpaidAndSwitchesReminders() {
		using(GameRun run = new GameRun()) {
			run.start("wait 8", "tap MainMenuButton", "wait 0.1");
			Assert.True(shown("MainMenuPopup(Clone)"));
			int cherries = Configuration.cherries();
			// An unpaid purchase must leave the cherry bank unchanged.
			string output = run.play("tap Pack_cherries1", "wait 0.5");
			Assert.Contains("[billing] purchase of rwsgp_gifts_1 not paid", output);
			Assert.Equal(cherries, Configuration.cherries());
			// A reminder is scheduled under the current notification id.
			int id = Configuration.currentNotifIdAndroid();
			Assert.Contains(EtceteraAndroid.scheduled, n => n.id == id);
			run.play("tap RemindersButton", "wait 0.1");
			Assert.False(Configuration.notifications());
			Assert.DoesNotContain(EtceteraAndroid.scheduled, n => n.id == id);
			Assert.Equal(Localizer.getString("mainMenu_remindersOff"), text("RemindersButtonLabel"));
			run.play("tap RemindersButton", "wait 0.1");
			Assert.True(Configuration.notifications());
			// Turning reminders back on schedules a new reminder under a new id.
			Assert.Contains(EtceteraAndroid.scheduled, n => n.id == Configuration.currentNotifIdAndroid() && n.id != id);
			run.play("tap MenuCloseButton", "wait 0.1");
			Assert.False(shown("MainMenuPopup(Clone)"));
		}
	}
}
