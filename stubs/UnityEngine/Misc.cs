// A plain stand-in for the Unity engine (not the engine): assets, rendering, audio, application, prefs, logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }
	public enum SystemLanguage { Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish, Turkish }

	public class TextAsset : Object {
		string t;
		public TextAsset(string text) { t = text ?? ""; }
		public string text => t;
	}

	public class Material : Object {
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public Material(string contents) { name = contents; }
		public Material(Material source) { name = source.name; offsets = new Dictionary<string, Vector2>(source.offsets); }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return offsets.TryGetValue(propertyName, out v) ? v : Vector2.zero; }
	}

	public class Renderer : Component {
		Material[] mats = new Material[0];
		bool own;
		internal override void cloned() { mats = (Material[])mats.Clone(); own = false; }
		// like Unity, material/materials give this renderer its own copies on first use
		void instance() {
			if(mats.Length == 0) mats = new[] { new Material("Default-Diffuse") };
			for(int i = 0; i < mats.Length && !own; i++) if(mats[i] != null) mats[i] = new Material(mats[i]) { name = mats[i].name + " (Instance)" };
			own = true;
		}
		public Material material { get { instance(); return mats[0]; } set { mats = new[] { value }; own = true; } }
		public Material[] materials { get { instance(); return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = true; } }
	}
	public class MeshRenderer : Renderer { }

	public class Mesh : Object {
		Vector3[] verts = new Vector3[0];
		Color[] cols = new Color[0];
		public Vector3[] vertices { get { return (Vector3[])verts.Clone(); } set { verts = (Vector3[])value.Clone(); } }
		public Color[] colors { get { return (Color[])cols.Clone(); } set { cols = (Color[])value.Clone(); } }
	}
	public class TextMesh : Component { }

	public class AudioClip : Object {
		float len;
		public AudioClip(string name, float length) { this.name = name; len = length; }
		public float length => len;
	}
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		bool playing;
		double start, pausedAt = -1;
		public bool isPlaying => playing && clip != null && (loop || AudioSettings.dspTime - start < clip.length);
		public void Play() { start = AudioSettings.dspTime - Math.Max(pausedAt, 0); pausedAt = -1; playing = true; }
		public void PlayScheduled(double time) { start = time; pausedAt = -1; playing = true; }
		public void Stop() { playing = false; pausedAt = -1; }
		public void Pause() { if(playing) pausedAt = AudioSettings.dspTime - start; playing = false; }
		public List<AudioClip> oneShots = new List<AudioClip>();
		/// <summary>
		/// Only records the clip in oneShots and ignores volumeScale, whereas Unity plays the clip.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1) { oneShots.Add(clip); }
	}
	public class AudioListener : Behaviour {
		public static float volume = 1;
	}
	public sealed class AudioSettings {
		public static double dspTime => Time.real;
	}
	public class ParticleEmitter : Component {
		public bool emit = true;
		public void Emit() { }
	}

	public static class Debug {
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// Errors go to standard output exactly as Log does, with no error marking, unlike Unity's
		/// console.
		/// </summary>
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// This also counts the exception in Host.exceptionCount, which each GameRun capture
		/// asserts is zero. Unity only logs it.
		/// </summary>
		public static void LogException(Exception e) { Host.exceptionCount++; Log(e.ToString()); }
	}

	public static class SystemInfo {
		/// <summary>
		/// These are fixed strings here, where Unity reports the real device model and operating
		/// system.
		/// </summary>
		public static string deviceModel => "Stand-in Phone";
		public static string operatingSystem => "Android OS 4.4.2 / API-19";
	}
	/// <summary>
	/// Vibrate, and Combine below, do nothing here, unlike Unity.
	/// </summary>
	public class Handheld { public static void Vibrate() { } }
	public sealed class StaticBatchingUtility {
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public sealed class Application {
		public static bool isEditor => Host.editor;
		/// <summary>
		/// This is always Android, and the line below is always English, where Unity reports the
		/// actual platform and system language.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get; internal set; }
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static void Quit() { Host.quitRequested = true; }
		public static void OpenURL(string url) { Console.Out.WriteLine("[device] open url " + url); }
		/// <summary>
		/// Writes fixed bytes decoded from the embedded string instead of capturing the screen as
		/// Unity does.
		/// </summary>
		public static void CaptureScreenshot(string filename) {
			File.WriteAllBytes(System.IO.Path.Combine(persistentDataPath, filename), Convert.FromBase64String(
				"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg=="));
		}
		public static void LoadLevel(string name) { Engine.pendingLevel = Engine.levelIndex(name); }
		public static AsyncOperation LoadLevelAsync(string name) => Engine.loadAsync(Engine.levelIndex(name));
	}

	// kept as JSON in persistentDataPath, written through on every change
	public static class PlayerPrefs {
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string file;
		static readonly string[] kinds = { "ints", "floats", "strings" };
		internal static void load(string dir) {
			file = System.IO.Path.Combine(dir, "PlayerPrefs.json");
			prefs.Clear();
			if(File.Exists(file)) using(JsonDocument d = JsonDocument.Parse(File.ReadAllText(file)))
				foreach(string k in kinds) foreach(JsonProperty p in d.RootElement.GetProperty(k).EnumerateObject())
					prefs[p.Name] = k == "ints" ? p.Value.GetInt32() : k == "floats" ? p.Value.GetSingle() : (object)p.Value.GetString();
		}
		public static void Save() {
			if(file == null) return;
			var all = new Dictionary<string, Dictionary<string, object>>();
			foreach(string k in kinds) all[k] = new Dictionary<string, object>();
			foreach(var kv in prefs) all[kv.Value is int ? "ints" : kv.Value is float ? "floats" : "strings"][kv.Key] = kv.Value;
			File.WriteAllText(file, JsonSerializer.Serialize(all, new JsonSerializerOptions { WriteIndented = true }));
		}
		static void set(string key, object v) { prefs[key] = v; Save(); }
		static T get<T>(string key, T def) { object v; return prefs.TryGetValue(key, out v) && v is T ? (T)v : def; }
		public static void SetInt(string key, int value) { set(key, value); }
		public static void SetFloat(string key, float value) { set(key, value); }
		public static void SetString(string key, string value) { set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) => get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => get(key, defaultValue);
		public static string GetString(string key, string defaultValue = "") => get(key, defaultValue);
	}

	public static class Resources {
		internal static List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type systemTypeInstance) => assets.Find(kv => kv.Key == path && systemTypeInstance.IsInstanceOfType(kv.Value)).Value;
		public static Object[] LoadAll(string path, Type systemTypeInstance) =>
			assets.FindAll(kv => kv.Key.StartsWith(path.TrimEnd('/') + "/") && systemTypeInstance.IsInstanceOfType(kv.Value)).ConvertAll(kv => kv.Value).ToArray();
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true, prog = 1 };
	}
}
