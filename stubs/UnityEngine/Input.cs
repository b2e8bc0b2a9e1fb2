// A plain stand-in for the Unity engine (not the engine): input set by the Host, simulated time, screen.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape = 27, Space = 32 }

	public struct Touch {
		internal Vector2 pos;
		internal TouchPhase ph;
		public Vector2 position => pos;
		public TouchPhase phase => ph;
	}

	public static class Input {
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		internal static Touch? touch, nextTouch;

		internal static void beginFrame() {
			keys = nextKeys; nextKeys = new HashSet<KeyCode>();
			touch = nextTouch; nextTouch = null;
		}
		internal static void reset() { keys.Clear(); nextKeys.Clear(); touch = nextTouch = null; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static int touchCount => touch != null ? 1 : 0;
		public static Touch[] touches => touch != null ? new[] { touch.Value } : new Touch[0];
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 acceleration => Host.acceleration;
	}

	public class Time {
		internal static double t, real;
		internal static float scale = 1, dt;
		internal static int frames;
		public static float time => (float)t;
		public static float deltaTime => dt;
		public static float realtimeSinceStartup => (float)real;
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public class Screen {
		/// <summary>
		/// Fixed at 800 by 480 here, unlike Unity's Screen, which reports the real window or
		/// display size.
		/// </summary>
		public static int width => 800;
		public static int height => 480;
	}
}
