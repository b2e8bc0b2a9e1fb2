// Small stand-in of the iTween tweening add-on (iTween, iTweenPath), written from how the game calls it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	static readonly Dictionary<string, Func<float, float>> EASES = new Dictionary<string, Func<float, float>>(StringComparer.OrdinalIgnoreCase) {
		{"linear", t => t},
		{"easeInQuad", t => t * t},
		{"easeOutQuad", t => t * (2f - t)},
		{"easeInOutQuad", t => t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t)},
		{"easeInCubic", t => t * t * t},
		{"easeOutCubic", t => 1f - (1f - t) * (1f - t) * (1f - t)},
		{"easeInOutCubic", t => t < 0.5f ? 4f * t * t * t : 1f - 4f * (1f - t) * (1f - t) * (1f - t)},
		{"easeOutQuint", t => 1f - Mathf.Pow(1f - t, 5f)},
		{"easeInSine", t => 1f - Mathf.Cos(t * Mathf.PI / 2f)},
		{"easeOutSine", t => Mathf.Sin(t * Mathf.PI / 2f)},
		{"easeInOutSine", t => (1f - Mathf.Cos(t * Mathf.PI)) / 2f},
		{"easeOutExpo", t => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t)},
		{"easeInBack", t => 2.70158f * t * t * t - 1.70158f * t * t},
		{"easeOutBack", t => 1f + 2.70158f * Mathf.Pow(t - 1f, 3f) + 1.70158f * Mathf.Pow(t - 1f, 2f)},
		{"easeOutBounce", bounce},
		{"easeOutElastic", t => t <= 0f || t >= 1f ? t : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * Mathf.PI * 2f / 3f) + 1f},
	};

	public string type;
	public bool isPaused;
	Hashtable args;
	Func<float, float> ease;
	float time, delay, elapsed;
	bool started, dead, local;
	Vector3 from, to;
	Vector3[] path;
	float[] lengths;

	static float bounce(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	public static Hashtable Hash(params object[] pairs)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			h[pairs[i]] = pairs[i + 1];
		return h;
	}

	public static void MoveTo(GameObject target, Hashtable args) { launch(target, "move", args); }
	public static void ScaleTo(GameObject target, Hashtable args) { launch(target, "scale", args); }
	public static void RotateTo(GameObject target, Hashtable args) { launch(target, "rotate", args); }
	public static void ValueTo(GameObject target, Hashtable args) { launch(target, "value", args); }
	public static void ShakePosition(GameObject target, Hashtable args) { launch(target, "shake", args); }

	public static void Stop(GameObject target) { each(target, false, null, t => t.kill()); }
	public static void Stop(GameObject target, bool includeChildren) { each(target, includeChildren, null, t => t.kill()); }
	public static void Pause(GameObject target) { each(target, false, null, t => t.isPaused = true); }
	public static void Pause(GameObject target, string type) { each(target, false, type, t => t.isPaused = true); }
	public static void Resume(GameObject target) { each(target, false, null, t => t.isPaused = false); }
	public static void Resume(GameObject target, string type) { each(target, false, type, t => t.isPaused = false); }

	static void each(GameObject target, bool children, string type, Action<iTween> action)
	{
		foreach (iTween t in children ? target.GetComponentsInChildren<iTween>(true) : target.GetComponents<iTween>())
			if (!t.dead && (type == null || string.Equals(t.type, type, StringComparison.OrdinalIgnoreCase)))
				action(t);
	}

	// A new move/scale/rotate/shake replaces a running one of the same kind; value tweens run side by side.
	static void launch(GameObject target, string type, Hashtable args)
	{
		if (type != "value")
			each(target, false, type, t => t.kill());
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		// Only time sets the duration here. The speed argument, which iTween accepts in place of
		// time, is ignored, as is ignoretimescale.
		tween.time = tween.num("time", 1f);
		tween.delay = tween.num("delay", 0f);
		tween.local = tween.args["islocal"] is bool && (bool)tween.args["islocal"];
		if (!EASES.TryGetValue(tween.args["easetype"] as string ?? "easeOutExpo", out tween.ease))
			tween.ease = EASES["linear"];
	}

	float num(string key, float fallback)
	{
		object v = args[key];
		return v == null ? fallback : Convert.ToSingle(v);
	}

	Vector3 axes(Vector3 v, string whole)
	{
		if (args[whole] is Vector3) v = (Vector3)args[whole];
		v.x = num("x", v.x);
		v.y = num("y", v.y);
		v.z = num("z", v.z);
		return v;
	}

	Vector3 position
	{
		get { return local ? transform.localPosition : transform.position; }
		set { if (local) transform.localPosition = value; else transform.position = value; }
	}

	void kill()
	{
		dead = true;
		Destroy(this);
	}

	void begin()
	{
		started = true;
		switch (type) {
			case "move":
				path = args["path"] as Vector3[];
				if (path != null)
					measurePath();
				from = position;
				to = axes(from, "position");
				break;
			case "scale":
				from = transform.localScale;
				to = axes(from, "scale");
				break;
			case "rotate":
				from = local ? transform.localEulerAngles : transform.eulerAngles;
				to = axes(from, "rotation");
				to = from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
				break;
			case "value":
				from = vector(args["from"]);
				to = vector(args["to"]);
				break;
			case "shake":
				from = position;
				to = axes(args["amount"] is Vector3 ? (Vector3)args["amount"] : Vector3.zero, "amount");
				break;
		}
	}

	static Vector3 vector(object v)
	{
		return v is Vector3 ? (Vector3)v : new Vector3(Convert.ToSingle(v), 0f, 0f);
	}

	void measurePath()
	{
		lengths = new float[path.Length];
		for (int i = 1; i < path.Length; i++)
			lengths[i] = lengths[i - 1] + Vector3.Distance(path[i - 1], path[i]);
	}

	Vector3 pathAt(float p, out Vector3 dir)
	{
		dir = Vector3.zero;
		if (path.Length < 2)
			return path[0];
		float d = p * lengths[lengths.Length - 1];
		int i = 1;
		while (i < path.Length - 1 && lengths[i] < d)
			i++;
		float seg = lengths[i] - lengths[i - 1];
		dir = path[i] - path[i - 1];
		return path[i - 1] + dir * (seg > 0f ? (d - lengths[i - 1]) / seg : 1f);
	}

	void apply(float p)
	{
		Vector3 v = from + (to - from) * p;
		switch (type) {
			case "move":
				if (path != null) {
					Vector3 dir;
					v = pathAt(p, out dir);
					position = v;
					if (args["orienttopath"] is bool && (bool)args["orienttopath"] && dir.sqrMagnitude > 0f) {
						if (local) transform.localRotation = Quaternion.LookRotation(dir);
						else transform.rotation = Quaternion.LookRotation(dir);
					}
				}
				else
					position = v;
				if (args["looktarget"] is Vector3)
					transform.LookAt((Vector3)args["looktarget"]);
				break;
			case "scale":
				transform.localScale = v;
				break;
			case "rotate":
				if (local) transform.localRotation = Quaternion.Euler(v);
				else transform.rotation = Quaternion.Euler(v);
				break;
			case "value":
				// Only value tweens send onupdate here, and no tween sends onstart, whereas iTween
				// calls both callbacks for every tween type.
				send("onupdate", args["from"] is Vector3 ? (object)v : v.x);
				break;
			case "shake":
				float a = elapsed * 60f;
				// Shakes along fixed sine waves instead of iTween's random offsets, so the same
				// elapsed time gives the same position on every run.
				position = from + Vector3.Scale(to, new Vector3(Mathf.Sin(a), Mathf.Sin(a * 1.3f + 1f), Mathf.Sin(a * 0.7f + 2f))) * (1f - p);
				break;
		}
	}

	void send(string key, object arg)
	{
		string method = args[key] as string;
		if (method == null)
			return;
		GameObject target = args[key + "target"] as GameObject ?? gameObject;
		if (target != null)
			target.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
	}

	void Update()
	{
		if (dead || isPaused)
			return;
		elapsed += Time.deltaTime;
		if (elapsed < delay)
			return;
		if (!started)
			begin();
		float t = time > 0f ? Mathf.Clamp01((elapsed - delay) / time) : 1f;
		apply(type == "shake" ? t : ease(t));
		if (t < 1f)
			return;
		string loop = args["looptype"] as string;
		if (string.Equals(loop, "loop", StringComparison.OrdinalIgnoreCase)) {
			elapsed = delay;
		}
		else if (string.Equals(loop, "pingPong", StringComparison.OrdinalIgnoreCase)) {
			elapsed = delay;
			Vector3 f = from; from = to; to = f;
			if (path != null) {
				path = (Vector3[])path.Clone();
				Array.Reverse(path);
				measurePath();
			}
		}
		else {
			kill();
			send("oncomplete", args["oncompleteparams"]);
		}
	}
}

public class iTweenPath : MonoBehaviour
{
	static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>(StringComparer.OrdinalIgnoreCase);

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	void Awake()
	{
		paths[pathName] = this;
	}

	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath p;
		if (paths.TryGetValue(requestedName, out p))
			return p.nodes.ToArray();
		Debug.LogError("iTweenPath: no path named " + requestedName);
		return null;
	}
}
