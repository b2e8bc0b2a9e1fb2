// A plain stand-in for the Unity engine (not the engine): objects, components, transforms, behaviours.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type t) { type = t; }
	}

	public class Object {
		static int nextId;
		internal int id = ++nextId;
		internal bool destroyed;
		string objName = "";
		public virtual string name { get { return objName; } set { objName = value; } }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public static bool operator ==(Object a, Object b) {
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if(obj != null) Engine.destroyLater(obj, t); }
		/// <summary>
		/// For a child this marks its root as kept across loads; Unity keeps only root objects and
		/// just warns when given a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.go;
			if(go != null) go.transform.root.go.persistent = true;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.instantiate(original, position, rotation);
		public static Object[] FindObjectsOfType(Type type) {
			List<Object> res = new List<Object>();
			foreach(GameObject go in Engine.objects) if(!go.destroyed && go.activeInHierarchy) {
				if(type.IsInstanceOfType(go)) res.Add(go);
				foreach(Component c in go.comps) if(type.IsInstanceOfType(c)) res.Add(c);
			}
			return res.ToArray();
		}
		internal Object cloneObject() { Object o = (Object)MemberwiseClone(); o.id = ++nextId; return o; }
	}

	public class GameObject : Object {
		internal List<Component> comps = new List<Component>();
		internal bool active = true, asset, persistent;
		public string tag = "Untagged";
		public int layer;
		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool withTransform) {
			this.name = name;
			if(withTransform) comps.Add(new Transform { go = this });
			if(Engine.buildingPrefab > 0) asset = true; else Engine.objects.Add(this);
		}
		public Transform transform => (Transform)comps[0];
		public bool activeSelf => active;
		public bool activeInHierarchy { get { for(Transform t = transform; t != null; t = t.par) if(!t.go.active) return false; return true; } }
		public void SetActive(bool value) { Engine.setActive(this, value); }

		public Component GetComponent(Type type) { foreach(Component c in comps) if(type.IsInstanceOfType(c)) return c; return null; }
		public T GetComponent<T>() { foreach(Component c in comps) if(c is T t) return t; return default(T); }
		public T[] GetComponents<T>() { List<T> r = new List<T>(); foreach(Component c in comps) if(c is T t) r.Add(t); return r.ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { List<T> r = new List<T>(); collect(r, includeInactive); return r.ToArray(); }
		void collect<T>(List<T> r, bool inactive) {
			if(!inactive && !activeInHierarchy) return;
			foreach(Component c in comps) if(c is T t) r.Add(t);
			foreach(Transform k in transform.kids) k.go.collect(r, inactive);
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type) => Engine.addComponent(this, type);

		public void SendMessage(string methodName) { Engine.sendMessage(this, methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.sendMessage(this, methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.sendMessage(this, methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.sendMessage(this, methodName, value, options); }

		/// <summary>
		/// Only an exact name matches here; Unity's Find also takes a path such as "Parent/Child"
		/// and walks the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach(GameObject go in Engine.objects) if(!go.destroyed && go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
	}

	public class Component : Object {
		internal GameObject go;
		internal virtual void cloned() { }
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() => go.GetComponent<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public Collider collider => go.collider;
		public Renderer renderer => go.renderer;
		public AudioSource audio => go.audio;
	}

	public class Behaviour : Component {
		/// <summary>
		/// enabled is a plain field here: setting it runs no OnEnable or OnDisable, as Unity does.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public bool useGUILayout = true;
		public static void print(object message) { Debug.Log(message); }
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.startCoroutine(this, routine);
		public void StopAllCoroutines() { foreach(Coroutine c in Engine.coroutines) if(c.owner == this) c.done = true; }
		public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { mb = this, name = methodName, due = Time.t + time }); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.mb == this); }
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class Coroutine : YieldInstruction {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}
	public class AsyncOperation : YieldInstruction {
		internal int level = -1;
		internal float prog;
		internal bool done;
		public bool isDone => done;
		public float progress => prog;
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject o = (ScriptableObject)Activator.CreateInstance(type, true);
			// Only Awake is called here; Unity also runs OnEnable on a new ScriptableObject.
			Engine.call(o, "Awake", null);
			return o;
		}
	}

	public class Transform : Component, IEnumerable {
		internal Vector3 lp, ls = Vector3.one;
		internal Quaternion lr = Quaternion.identity;
		internal Transform par;
		internal List<Transform> kids = new List<Transform>();

		public Vector3 localPosition { get { return lp; } set { lp = value; } }
		public Quaternion localRotation { get { return lr; } set { lr = value; } }
		public Vector3 localScale { get { return ls; } set { ls = value; } }
		public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
		public Vector3 position {
			get { return par == null ? lp : par.TransformPoint(lp); }
			set { lp = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return par == null ? lr : par.rotation * lr; }
			set { lr = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Transform parent { get { return par; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while(t.par != null) t = t.par; return t; } }
		public int childCount => kids.Count;
		public Transform GetChild(int index) => kids[index];
		public IEnumerator GetEnumerator() => kids.ToArray().GetEnumerator();
		public void SetParent(Transform p, bool worldPositionStays = true) {
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			bool wasActive = go.activeInHierarchy;
			if(par != null) par.kids.Remove(this);
			par = p;
			if(p != null) p.kids.Add(this);
			if(worldPositionStays) {
				position = wp; rotation = wr;
				Vector3 s = p == null ? Vector3.one : p.lossyScale;
				ls = new Vector3(s.x == 0 ? ws.x : ws.x / s.x, s.y == 0 ? ws.y : ws.y / s.y, s.z == 0 ? ws.z : ws.z / s.z);
			}
			if(!wasActive && go.activeInHierarchy) Engine.activated(go);
		}
		public Vector3 TransformPoint(Vector3 p) { Vector3 w = lp + lr * Vector3.Scale(ls, p); return par == null ? w : par.TransformPoint(w); }
		public Vector3 InverseTransformPoint(Vector3 p) {
			if(par != null) p = par.InverseTransformPoint(p);
			p = Quaternion.Inverse(lr) * (p - lp);
			return new Vector3(p.x / ls.x, p.y / ls.y, p.z / ls.z);
		}
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) { Vector3 d = worldPosition - position; if(d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void Rotate(float x, float y, float z) { lr = lr * Quaternion.Euler(x, y, z); }
	}
}
