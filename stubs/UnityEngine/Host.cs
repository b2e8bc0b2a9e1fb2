// A plain stand-in for the Unity engine (not the engine): the Host that drives frames, and the engine's inner loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		public const float FRAME = 1f / 60f;
		public static Vector3 acceleration;
		public static bool quitRequested;
		public static bool editor;
		public static int exceptionCount;

		public static void reset(string dataPath) {
			foreach(GameObject go in Engine.objects.ToArray()) if(go.transform.par == null) Engine.destroyNow(go);
			Engine.clear();
			Resources.assets.Clear();
			Input.reset();
			Time.t = Time.real = 0; Time.scale = 1; Time.dt = 0; Time.frames = 0;
			Random.seed = 1;
			quitRequested = editor = false; acceleration = Vector3.zero; exceptionCount = 0;
			Application.loadedLevel = 0; Application.loadedLevelName = null;
			System.IO.Directory.CreateDirectory(dataPath);
			Application.persistentDataPath = dataPath;
			PlayerPrefs.load(dataPath);
		}
		public static void addScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void loadFirstScene() { Engine.loadLevel(0); }
		public static GameObject makePrefab(Func<GameObject> build) {
			Engine.buildingPrefab++;
			try { return build(); } finally { Engine.buildingPrefab--; }
		}
		public static void addResource(string path, Object asset) { Resources.assets.Add(new KeyValuePair<string, Object>(path, asset)); }
		public static void frame() { Engine.frame(); }
		public static void run(float seconds) { for(int n = (int)Math.Round(seconds / FRAME); n > 0; n--) Engine.frame(); }
		public static void pressKey(KeyCode key) { Input.nextKeys.Add(key); }
		public static void setTouch(Vector2 screenPos, TouchPhase phase) { Input.nextTouch = new Touch { pos = screenPos, ph = phase }; }
		public static void applicationPause(bool paused) { Engine.broadcast("OnApplicationPause", paused); }
		public static void applicationQuit() { Engine.broadcast("OnApplicationQuit", null); PlayerPrefs.Save(); }
	}

	internal static class Engine {
		internal class M { public MethodInfo m; public Type p; }
		class Info { public M awake, start, update, late, destroy; }
		internal class Invocation { public MonoBehaviour mb; public string name; public double due; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Collider> colliders = new List<Collider>();
		internal static List<Camera> cameras = new List<Camera>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int building, buildingPrefab, pendingLevel = -1;
		static AsyncOperation async;
		static List<Object> doomed = new List<Object>();
		static List<KeyValuePair<double, Object>> timed = new List<KeyValuePair<double, Object>>();
		static List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static HashSet<long> contacts = new HashSet<long>();
		static bool dirty;

		internal static void clear() {
			objects.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear(); coroutines.Clear(); invokes.Clear();
			scenes.Clear(); doomed.Clear(); timed.Clear(); pendingAwake.Clear(); contacts.Clear();
			building = buildingPrefab = 0; pendingLevel = -1; async = null;
		}

		// ---- reflection, cached per type ----
		static Dictionary<(Type, string), M[]> methods = new Dictionary<(Type, string), M[]>();
		static Dictionary<Type, Info> infos = new Dictionary<Type, Info>();
		static Dictionary<Type, FieldInfo[]> refFields = new Dictionary<Type, FieldInfo[]>();

		static M[] find(Type t, string name) {
			M[] r;
			if(methods.TryGetValue((t, name), out r)) return r;
			List<M> l = new List<M>();
			for(Type k = t; k != null && k.Namespace != "UnityEngine"; k = k.BaseType)
				foreach(MethodInfo mi in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] ps = mi.GetParameters();
					if(mi.Name == name && ps.Length <= 1 && !mi.ContainsGenericParameters) l.Add(new M { m = mi, p = ps.Length == 1 ? ps[0].ParameterType : null });
				}
			return methods[(t, name)] = l.ToArray();
		}
		static M pick(Type t, string name, bool hasArg) {
			M[] ms = find(t, name);
			foreach(M m in ms) if((m.p != null) == hasArg) return m;
			return ms.Length > 0 && hasArg ? ms[0] : null;
		}
		static Info info(Type t) {
			Info i;
			// Only these five messages are looked up, so the frame loop never calls FixedUpdate,
			// OnEnable or OnDisable, which Unity does call.
			if(!infos.TryGetValue(t, out i)) infos[t] = i = new Info { awake = pick(t, "Awake", false), start = pick(t, "Start", false),
				update = pick(t, "Update", false), late = pick(t, "LateUpdate", false), destroy = pick(t, "OnDestroy", false) };
			return i;
		}
		static object convert(object v, Type t) {
			if(v == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
			if(t.IsInstanceOfType(v)) return v;
			if(t.IsEnum) return Enum.ToObject(t, Convert.ToInt64(v));
			TypeCode c = Type.GetTypeCode(t);
			if((v is float || v is double) && c >= TypeCode.SByte && c <= TypeCode.UInt64) v = Math.Truncate(Convert.ToDouble(v));
			return Convert.ChangeType(v, t, Mathf.inv);
		}
		static object invoke(M m, object target, object arg) {
			if(m != null) try { return m.m.Invoke(target, m.p == null ? null : new[] { convert(arg, m.p) }); }
			catch(TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch(Exception e) { Debug.LogException(e); }
			return null;
		}
		internal static object call(object target, string name, object arg) => invoke(pick(target.GetType(), name, arg != null), target, arg);
		internal static void sendMessage(GameObject go, string name, object value, SendMessageOptions options) {
			if(go.destroyed || !go.activeInHierarchy) return;
			bool any = false;
			foreach(Component c in go.comps.ToArray()) {
				M m = c is MonoBehaviour && !c.destroyed ? pick(c.GetType(), name, value != null) : null;
				if(m != null) { any = true; invoke(m, c, value); }
			}
			if(!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage: nothing here handles " + name);
		}
		internal static void broadcast(string name, object arg) {
			foreach(MonoBehaviour mb in behaviours.ToArray()) if(mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) call(mb, name, arg);
		}

		// ---- life cycle ----
		static void register(Component c) {
			if(c is MonoBehaviour) behaviours.Add((MonoBehaviour)c);
			else if(c is Collider) colliders.Add((Collider)c);
			else if(c is Camera) cameras.Add((Camera)c);
		}
		internal static Component addComponent(GameObject go, Type type) {
			foreach(RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if(r.type != null && go.GetComponent(r.type) == null) addComponent(go, r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.go = go;
			go.comps.Add(c);
			if(!go.asset) { register(c); wake(c as MonoBehaviour); }
			return c;
		}
		static void wake(MonoBehaviour mb) {
			if(mb == null || mb.awoken || mb.destroyed || !mb.go.activeInHierarchy) return;
			if(building > 0) { pendingAwake.Add(mb); return; }
			mb.awoken = true;
			invoke(info(mb.GetType()).awake, mb, null);
		}
		static List<GameObject> hierarchy(GameObject go, List<GameObject> l = null) {
			l = l ?? new List<GameObject>();
			l.Add(go);
			foreach(Transform k in go.transform.kids) hierarchy(k.go, l);
			return l;
		}
		internal static void setActive(GameObject go, bool v) {
			if(go.active == v) return;
			go.active = v;
			if(go.asset) return;
			if(!v) foreach(Coroutine c in coroutines) { if(!c.owner.go.activeInHierarchy) c.done = true; }
			else if(go.activeInHierarchy) activated(go);
		}
		internal static void activated(GameObject go) {
			if(!go.asset) foreach(GameObject g in hierarchy(go)) foreach(Component c in g.comps.ToArray()) wake(c as MonoBehaviour);
		}
		static void build(Action a) {
			building++;
			try { a(); } catch(Exception e) { Debug.LogException(e); } finally { building--; }
			while(building == 0 && pendingAwake.Count > 0) {
				MonoBehaviour[] l = pendingAwake.ToArray();
				pendingAwake.Clear();
				foreach(MonoBehaviour mb in l) wake(mb);
			}
		}

		// ---- destroy ----
		internal static void destroyLater(Object o, float t) {
			if(t > 0) timed.Add(new KeyValuePair<double, Object>(Time.t + t, o));
			else if(!doomed.Contains(o)) doomed.Add(o);
		}
		internal static void destroyNow(Object o) {
			if(o.destroyed) return;
			dirty = true;
			GameObject go = o as GameObject;
			Component comp = o as Component;
			if(go != null) {
				List<GameObject> all = hierarchy(go);
				foreach(GameObject g in all) foreach(Component c in g.comps.ToArray()) if(c is MonoBehaviour mb && mb.awoken && !mb.destroyed) invoke(info(c.GetType()).destroy, c, null);
				foreach(GameObject g in all) { g.destroyed = true; foreach(Component c in g.comps) c.destroyed = true; }
				if(go.transform.par != null) go.transform.par.kids.Remove(go.transform);
			} else if(comp is Transform) Debug.LogError("Destroy: a Transform goes only with its object (" + comp.name + ")");
			else if(comp != null) {
				if(comp is MonoBehaviour mb && mb.awoken) invoke(info(comp.GetType()).destroy, comp, null);
				comp.destroyed = true;
				comp.go.comps.Remove(comp);
			} else o.destroyed = true;
		}
		static void compact() {
			if(!dirty) return;
			dirty = false;
			objects.RemoveAll(x => x.destroyed); behaviours.RemoveAll(x => x.destroyed);
			colliders.RemoveAll(x => x.destroyed); cameras.RemoveAll(x => x.destroyed);
			invokes.RemoveAll(i => i.mb.destroyed);
		}

		// ---- instantiate: copy the hierarchy, re-point references into it ----
		internal static Object instantiate(Object original, Vector3 pos, Quaternion rot) {
			if(original == null) throw new ArgumentException("Instantiate: got null, nothing to copy");
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if(src == null) {
				Object o = original is Material ? new Material((Material)original) : original.cloneObject();
				o.name = original.name + "(Clone)";
				return o;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> list = new List<Component>();
			GameObject copy = cloneGo(src, null, map, list);
			copy.name = src.name + "(Clone)";
			copy.transform.lp = pos;
			copy.transform.lr = rot;
			foreach(Component c in list) repoint(c, map);
			foreach(Component c in list) if(!copy.asset) wake(c as MonoBehaviour);
			return original is Component ? (Object)map[original] : copy;
		}
		static GameObject cloneGo(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> list) {
			GameObject g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = g;
			foreach(Component c in src.comps) {
				Component k = (Component)c.cloneObject();
				k.go = g;
				if(k is MonoBehaviour mb) mb.awoken = mb.started = false;
				k.cloned();
				g.comps.Add(k);
				map[c] = k;
				list.Add(k);
				if(!g.asset) register(k);
			}
			Transform t = g.transform;
			t.kids = new List<Transform>();
			t.par = parent;
			if(parent != null) parent.kids.Add(t);
			foreach(Transform kid in src.transform.kids) cloneGo(kid.go, t, map, list);
			return g;
		}
		static bool isList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		static void repoint(Component c, Dictionary<object, object> map) {
			FieldInfo[] fs;
			Type type = c.GetType();
			if(!refFields.TryGetValue(type, out fs)) {
				List<FieldInfo> l = new List<FieldInfo>();
				for(Type k = type; k != null && k.Namespace != "UnityEngine"; k = k.BaseType)
					foreach(FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						Type ft = f.FieldType;
						if(typeof(Object).IsAssignableFrom(ft) || ft.IsArray || isList(ft) || ft.IsInterface || ft == typeof(object)) l.Add(f);
					}
				refFields[type] = fs = l.ToArray();
			}
			object r;
			foreach(FieldInfo f in fs) {
				object v = f.GetValue(c), n = v;
				if(v is Object) { if(map.TryGetValue(v, out r)) n = r; }
				else if(v is Array a && a.Rank == 1) {
					Array b = (Array)a.Clone();
					for(int i = 0; i < b.Length && !a.GetType().GetElementType().IsValueType; i++)
						if(b.GetValue(i) is Object e && map.TryGetValue(e, out r)) b.SetValue(r, i);
					n = b;
				} else if(v != null && isList(v.GetType())) {
					IList l = (IList)Activator.CreateInstance(v.GetType());
					foreach(object e in (IList)v) l.Add(e != null && map.TryGetValue(e, out r) ? r : e);
					n = l;
				}
				if(!ReferenceEquals(n, v)) f.SetValue(c, n);
			}
		}

		// ---- coroutines ----
		internal static Coroutine startCoroutine(MonoBehaviour mb, IEnumerator e) {
			Coroutine c = new Coroutine { routine = e, owner = mb, done = true };
			if(!mb.go.activeInHierarchy) Debug.LogError("StartCoroutine: " + mb.name + " is not active");
			else if(e != null) { c.done = false; coroutines.Add(c); step(c); }
			return c;
		}
		static void step(Coroutine c) {
			c.frame = Time.frames;
			try {
				if(!c.routine.MoveNext()) { c.done = true; return; }
			} catch(Exception e) { Debug.LogException(e); c.done = true; return; }
			c.wait = c.routine.Current;
			if(c.wait is WaitForSeconds) c.until = Time.t + ((WaitForSeconds)c.wait).seconds;
			(c.wait as WWW)?.wait();
		}
		static bool ready(Coroutine c) {
			if(c.frame >= Time.frames) return false;
			if(c.wait is WaitForSeconds) return Time.t + 1e-6 >= c.until;
			if(c.wait is Coroutine) return ((Coroutine)c.wait).done;
			return !(c.wait is AsyncOperation) || ((AsyncOperation)c.wait).done;
		}

		// ---- scenes ----
		internal static int levelIndex(string level) {
			int i = scenes.FindIndex(s => s.Key == level);
			if(i >= 0) return i;
			Debug.LogError("LoadLevel: no scene named " + level);
			return -1;
		}
		internal static AsyncOperation loadAsync(int level) {
			AsyncOperation op = new AsyncOperation { level = level, done = level < 0 };
			if(level >= 0) async = op;
			return op;
		}
		internal static void loadLevel(int index) {
			foreach(GameObject go in objects.ToArray()) if(!go.destroyed && go.transform.par == null && !go.persistent) destroyNow(go);
			compact();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].Key;
			build(scenes[index].Value);
		}

		// ---- the frame ----
		internal static void frame() {
			Time.frames++;
			// Each frame advances game time by exactly 1/60 s times the time scale, and real time
			// by 1/60 s, unlike Unity, where both follow the wall clock.
			Time.dt = Host.FRAME * Time.scale;
			Time.t += Time.dt;
			Time.real += Host.FRAME;
			Input.beginFrame();
			if(pendingLevel >= 0) { int l = pendingLevel; pendingLevel = -1; loadLevel(l); }
			// Progress climbs by 0.25 a frame up to 0.9, and the scene loads on the next frame
			// whatever its size; Unity reports real loading progress instead.
			if(async != null && async.prog < 0.9f) async.prog = Math.Min(0.9f, async.prog + 0.25f);
			else if(async != null) { AsyncOperation a = async; async = null; loadLevel(a.level); a.prog = 1; a.done = true; }
			foreach(MonoBehaviour mb in behaviours.ToArray()) {
				if(mb.started || !mb.awoken || !mb.enabled || mb.destroyed || !mb.go.activeInHierarchy) continue;
				mb.started = true;
				if(invoke(info(mb.GetType()).start, mb, null) is IEnumerator e) startCoroutine(mb, e);
			}
			updateAll(false);
			foreach(Coroutine c in coroutines.ToArray()) {
				if(c.done) continue;
				if(c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
				else if(ready(c)) step(c);
			}
			coroutines.RemoveAll(c => c.done);
			foreach(Invocation i in invokes.OrderBy(x => x.due).ToArray()) {
				if(!invokes.Contains(i) || i.mb.destroyed || Time.t + 1e-6 < i.due) continue;
				invokes.Remove(i);
				M m = pick(i.mb.GetType(), i.name, false);
				if(m == null) Debug.LogError("Invoke: " + i.mb.GetType().Name + " has no method " + i.name);
				invoke(m, i.mb, null);
			}
			updateAll(true);
			// Triggers are found here after LateUpdate, only from overlapping bounds, and only
			// OnTriggerEnter is sent; Unity finds them in its physics step before Update and also
			// sends OnTriggerStay and OnTriggerExit.
			triggers();
			for(int k = timed.Count - 1; k >= 0; k--)
				if(timed[k].Key <= Time.t + 1e-6) { destroyLater(timed[k].Value, 0); timed.RemoveAt(k); }
			while(doomed.Count > 0) {
				Object[] l = doomed.ToArray();
				doomed.Clear();
				foreach(Object o in l) destroyNow(o);
			}
			compact();
		}
		static void updateAll(bool late) {
			foreach(MonoBehaviour mb in behaviours.ToArray())
				if(mb.started && mb.enabled && !mb.destroyed && mb.go.activeInHierarchy) invoke(late ? info(mb.GetType()).late : info(mb.GetType()).update, mb, null);
		}

		// ---- triggers: colliders under a Rigidbody against the others, either side a trigger ----
		static void triggers() {
			List<Collider> live = colliders.FindAll(c => c.live);
			int n = live.Count;
			Rigidbody[] rb = live.ConvertAll(c => c.attachedRigidbody).ToArray();
			Bounds?[] bs = new Bounds?[n];
			HashSet<long> now = new HashSet<long>();
			List<Collider[]> enter = new List<Collider[]>();
			for(int i = 0; i < n; i++) {
				if(rb[i] == null) continue;
				for(int j = 0; j < n; j++) {
					if(j == i || rb[j] == rb[i] || (rb[j] != null && j < i) || (!live[i].isTrigger && !live[j].isTrigger)) continue;
					bs[i] = bs[i] ?? live[i].bounds;
					bs[j] = bs[j] ?? live[j].bounds;
					if(!bs[i].Value.Intersects(bs[j].Value)) continue;
					long key = ((long)Math.Min(live[i].id, live[j].id) << 32) | (uint)Math.Max(live[i].id, live[j].id);
					now.Add(key);
					if(!contacts.Contains(key)) enter.Add(new[] { live[i], live[j] });
				}
			}
			contacts = now;
			foreach(Collider[] p in enter) if(p[0].live && p[1].live) { trigger(p[0], p[1]); trigger(p[1], p[0]); }
		}
		static void trigger(Collider c, Collider other) {
			sendMessage(c.go, "OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
			Rigidbody r = c.attachedRigidbody;
			if(r != null && r.go != c.go) sendMessage(r.go, "OnTriggerEnter", other, SendMessageOptions.DontRequireReceiver);
		}
	}
}
