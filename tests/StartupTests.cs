/*
 * Tests run a GameRun through startup and text rendering, checking its combined console output and
 * scene state. startUp checks the order of log lines, the loading bar's scale steps and the launch
 * counter across two starts. texts checks localized strings, missing-key logging and vertical
 * colouring of a text mesh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class StartupTests {
	/// <summary>
	/// Returns the first index of line in output and fails the test if it is absent, so callers can
	/// compare positions to assert an order.
	/// </summary>
	static int at(string output, string line) {
		int i = output.IndexOf(line);
		Assert.True(i >= 0, "missing: " + line);
		return i;
	}

	[Fact]
	public void startUp() {
		using(GameRun run = new GameRun()) {
			// Emptying the goal IDs first means the later count of 9 shows that startup filled
			// them.
			GoalsData.GOALS_IDS = new string[0];
			string output = run.start();
			List<float> bar = new List<float>();
			// Steps roughly one 60 fps frame at a time, keeping each new bar scale until the game
			// scene loads or one second of game time passes.
			while(Application.loadedLevelName != Scenes.GAME && Time.time < 1) {
				output += run.play("wait 0.0167");
				GameObject b = GameObject.Find("Bar");
				if(b && (bar.Count == 0 || bar[bar.Count - 1] != b.transform.localScale.x)) bar.Add(b.transform.localScale.x);
			}
			output += run.play("wait 3", "quit");
			Assert.Equal(1, Configuration.appLaunchCounter());
			Assert.Equal(9, GoalsData.GOALS_IDS.Length);
			Assert.True(at(output, "1 0.1") < at(output, "scheduled in 86399 s: Runner - Your bug misses you!"));
			Assert.True(at(output, "Your bug misses you!") < at(output, "loading local balance XML"));
			Assert.True(at(output, "loading local balance XML") < at(output, "mediation networks: heyzap, chartboost, vungle"));
			Assert.True(at(output, "mediation networks") < at(output, "\n2 0.1"));
			// This only asserts that the text is present, since at fails when it is missing.
			at(output, "ERROR remote balance: ");
			Assert.Equal(new float[] {0, 0.25f, 0.5f, 0.75f, 0.9f}, bar);
			Assert.NotNull(LevelController.instance);
			Assert.Null(GameObject.Find("Loader"));
			Assert.NotNull(GameObject.Find("TheFirst"));
			// A second start on the same run must raise the launch counter to 2.
			run.start("wait 3");
			Assert.Equal(2, Configuration.appLaunchCounter());
		}
	}

	[Fact]
	public void texts() {
		using(GameRun run = new GameRun()) {
			run.start("wait 3", "key Escape", "wait 0.1");
			CCText message = GameRun.find<CCText>("MessagePopupText");
			Assert.Equal("Do you really want to quit?", message.Text);
			Assert.Same(FontLocalizer.instance.DIMBO, message.Font);
			Assert.Equal("Keep rolling for 3 melons?", Localizer.getString("continue_message", new string[] {"3"}));
			Assert.Equal("Magnet - level {1}/5 - {2} cherries", Localizer.getString("upgrades_item", new string[] {"Magnet"}));
			TextWriter console = Console.Out;
			StringWriter log = new StringWriter();
			// Console output is redirected only around the lookup and restored before the asserts
			// run.
			Console.SetOut(log);
			string missing = Localizer.getString("noSuchKey");
			Console.SetOut(console);
			Assert.Equal("", missing);
			Assert.Contains("STRING DOESN'T EXIST: ( noSuchKey )", log.ToString());

			// Bottom of the lowest glyph in the bottom colour, top of the highest in the top colour;
			// the space has no quad, so "b" keeps its own colours.
			CCTextVerticalColorer colorer = ScriptableObject.CreateInstance<CCTextVerticalColorer>();
			colorer.topColor = new Color(0, 0, 1);
			message.modifiers = new CCTextModifier[] {colorer};
			message.Text = "a b\nc";
			Color[] colors = message.mesh.colors;
			// Three visible glyphs with four vertices each give 12 colours.
			Assert.Equal(12, colors.Length);
			Assert.Equal(new Color(0.5f, 0, 0.5f), colors[0]);
			Assert.Equal(new Color(0, 0, 1), colors[3]);
			Assert.Equal(new Color(0.5f, 0, 0.5f), colors[5]);
			Assert.Equal(new Color(0, 0, 1), colors[6]);
			Assert.Equal(Color.red, colors[8]);
			Assert.Equal(new Color(0.5f, 0, 0.5f), colors[10]);
		}
	}
}
