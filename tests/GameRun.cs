using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A start of the game as the example does it, in its own data folder, with what it prints captured.
public class GameRun : IDisposable {
	public readonly string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	// Saved values to have before the start (the folder keeps them across starts).
	public void prefs(Action set) {
		Host.reset(data);
		set();
	}

	// Starts the game the way the example does, then plays the lines; returns what was printed.
	public string start(params string[] lines) {
		Configuration.DID_SHOW_FIRST_AD = Configuration.RATE_POPUP_SHOWN = Configuration.SHOW_HOME_BUTTON_AD = false;
		Prime31.FlurryAnalytics.loggedEvents.Clear();
		return capture(() => GameScenes.boot(data), lines);
	}

	public string play(params string[] lines) {
		return capture(null, lines);
	}

	// Starts and goes straight to a run, past the title and the tutorial.
	public string startRun(params string[] lines) {
		prefs(() => { Configuration.tryAgain(true); Configuration.tutorialPassed(true); });
		return start("wait 4") + play(lines);
	}

	static string capture(Action first, string[] lines) {
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			if(first != null) first();
			foreach(string line in lines) Player.command(line);
		} finally {
			Console.SetOut(console);
		}
		Assert.Equal(0, Host.exceptionCount);
		return output.ToString();
	}

	public static T find<T>(string name) where T : Component {
		return GameObject.Find(name).GetComponent<T>();
	}

	public void Dispose() {
		Host.reset(data);
		Directory.Delete(data, true);
	}
}
