// A plain stand-in for the Unity engine (not the engine): input set by the Host, simulated time, screen.
using System.Collections.Generic;

namespace UnityEngine {
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323
	}

	public struct Touch {
		internal int id, taps;
		internal Vector2 pos, delta;
		internal float dt;
		internal TouchPhase ph;
		public int fingerId => id;
		public Vector2 position => pos;
		public Vector2 deltaPosition => delta;
		public float deltaTime => dt;
		public int tapCount => taps;
		public TouchPhase phase => ph;
	}

	public static class Input {
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();
		internal static Touch? touch, nextTouch;
		static Vector2 mouse;

		internal static void beginFrame() {
			keys = nextKeys; nextKeys = new HashSet<KeyCode>();
			touch = nextTouch; nextTouch = null;
			if(touch != null) {
				Touch t = touch.Value;
				t.dt = Host.FRAME;
				t.taps = 1;
				if(t.ph != TouchPhase.Began) t.delta = t.pos - mouse;
				mouse = t.pos;
				touch = t;
			}
		}
		internal static void reset() { keys.Clear(); nextKeys.Clear(); touch = nextTouch = null; mouse = Vector2.zero; }

		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return false; }
		public static int touchCount => touch != null ? 1 : 0;
		public static Touch[] touches => touch != null ? new[] { touch.Value } : new Touch[0];
		public static Touch GetTouch(int index) { return touches[index]; }
		public static Vector3 mousePosition => mouse;
		static bool phase(int button, params TouchPhase[] ps) => button == 0 && touch != null && System.Array.IndexOf(ps, touch.Value.ph) >= 0;
		public static bool GetMouseButtonDown(int button) { return phase(button, TouchPhase.Began); }
		public static bool GetMouseButton(int button) { return phase(button, TouchPhase.Began, TouchPhase.Moved, TouchPhase.Stationary); }
		public static bool GetMouseButtonUp(int button) { return phase(button, TouchPhase.Ended, TouchPhase.Canceled); }
		public static Vector3 acceleration => Host.acceleration;
	}

	public class Time {
		internal static double t, real;
		internal static float scale = 1, dt;
		internal static int frames;
		public static float time => (float)t;
		public static float deltaTime => dt;
		public static float unscaledDeltaTime => Host.FRAME;
		public static float realtimeSinceStartup => (float)real;
		public static int frameCount => frames;
		public static float timeScale { get { return scale; } set { scale = value; } }
	}

	public class Screen {
		public static int width => 800;
		public static int height => 480;
	}
}
