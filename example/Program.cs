using System;
using System.IO;
using UnityEngine;

// The start: does the host's part (Unity is the host) and no more. It builds the scenes in code,
// runs frames on the simulated clock and reads the player's input as lines from standard input.
public static class Program {
	public static int Main(string[] args) {
		if(args.Length > 0 && args[0] == "server") {
			StudioServer.run(args);
			return 0;
		}
		string data = args.Length > 1 && args[0] == "--data" ? args[1] : "gamedata";
		GameScenes.boot(data);
		Player.play(Console.In);
		return 0;
	}
}

// Reads input lines: wait SECONDS, tap OBJECT, swipe left|right|up|down, key Escape|Space,
// pause, resume, quit, push TOKEN, review rate|later|never, look. '#' starts a comment.
public static class Player {
	public static void play(TextReader input) {
		string line;
		while(!Host.quitRequested && (line = input.ReadLine()) != null) {
			command(line);
		}
		Host.applicationQuit();
	}

	public static void command(string line) {
		line = line.Trim();
		if(line.Length == 0 || line.StartsWith("#")) return;
		Console.WriteLine("> " + line);
		string[] words = line.Split(new char[] {' '}, 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch(words[0]) {
			case "wait": Host.run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
			case "tap": tap(arg); break;
			case "swipe": swipe(arg); break;
			case "key": Host.pressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Host.frame(); break;
			case "pause": Host.applicationPause(true); break;
			case "resume": Host.applicationPause(false); Host.frame(); break;
			case "quit": Host.quitRequested = true; break;
			case "push": PushNotificationOperations.instance.gameObject.SendMessage("remoteRegistrationDidSucceed", arg); Host.frame(); break;
			case "review": Prime31.EtceteraAndroidManager.reviewAnswered(arg); break;
			case "look": look(); break;
			default: Console.WriteLine("[host] unknown input: " + words[0]); break;
		}
	}

	// Finds where the object shows on screen through a camera that sees it, then touches there.
	static void tap(string name) {
		GameObject go = GameObject.Find(name);
		Vector3? point = go == null || go.collider == null ? null : screenPoint(go, go.layer == GameScenes.HUD_LAYER ? Utils.getCamera("HudCam") : Camera.main);
		if(point == null) {
			Console.WriteLine("[host] nothing named " + name + " to tap");
			return;
		}
		Host.setTouch(point.Value, TouchPhase.Began);
		Host.frame();
		Host.setTouch(point.Value, TouchPhase.Ended);
		Host.frame();
	}

	static Vector3? screenPoint(GameObject go, Camera cam) {
		if(cam == null) return null;
		Vector3 p = cam.WorldToScreenPoint(go.collider.bounds.center);
		RaycastHit hit;
		if(p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height && Physics.Raycast(cam.ScreenPointToRay(p), out hit, 1000f, 1 << go.layer) && hit.collider == go.collider) return p;
		return null;
	}

	// A drag of 200 px from the middle of the screen over a few frames.
	static void swipe(string dir) {
		Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2);
		Vector2 d = dir == "left" ? new Vector2(-1, 0) : dir == "right" ? new Vector2(1, 0) : dir == "up" ? new Vector2(0, 1) : new Vector2(0, -1);
		Host.setTouch(from, TouchPhase.Began);
		Host.frame();
		for(int i = 1; i <= 4; i++) {
			Host.setTouch(from + d * (50 * i), i < 4 ? TouchPhase.Moved : TouchPhase.Ended);
			Host.frame();
		}
	}

	// The renderer's part: what the texts on screen show.
	static void look() {
		foreach(CCText t in UnityEngine.Object.FindObjectsOfType(typeof(CCText))) {
			if(t.gameObject.activeInHierarchy && !string.IsNullOrEmpty(t.Text)) Console.WriteLine("[screen] " + t.name + ": " + t.Text);
		}
	}
}
