// A plain stand-in for the Unity engine (not the engine): colliders, rays, cameras.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;
		public Rigidbody attachedRigidbody {
			get { for(Transform t = transform; t != null; t = t.par) { Rigidbody r = t.go.GetComponent<Rigidbody>(); if(r != null) return r; } return null; }
		}
		/// <summary>
		/// The base bounds are a zero-size box at the transform position, and the base raycast
		/// below never hits. Only BoxCollider gives real bounds or hits here, while Unity computes
		/// both for every collider type.
		/// </summary>
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		internal virtual bool raycast(Ray ray, out float distance) { distance = 0; return false; }
		internal bool live => enabled && !destroyed && !go.asset && go.activeInHierarchy;
	}

	public class BoxCollider : Collider {
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		public override Bounds bounds {
			get {
				Transform t = transform;
				Quaternion r = t.rotation;
				Vector3 h = Vector3.Scale(size * 0.5f, t.lossyScale), e = Vector3.zero;
				for(int i = 0; i < 3; i++) {
					Vector3 a = r * new Vector3(i == 0 ? h.x : 0, i == 1 ? h.y : 0, i == 2 ? h.z : 0);
					e += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
				}
				return new Bounds(t.TransformPoint(center), e * 2);
			}
		}
		internal override bool raycast(Ray ray, out float distance) {
			distance = 0;
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 mn = center - size * 0.5f, mx = center + size * 0.5f;
			float t0 = float.NegativeInfinity, t1 = float.PositiveInfinity;
			for(int i = 0; i < 3; i++) {
				if(Math.Abs(d[i]) < 1e-9f) {
					if(o[i] < mn[i] || o[i] > mx[i]) return false;
					continue;
				}
				float a = (mn[i] - o[i]) / d[i], b = (mx[i] - o[i]) / d[i];
				if(a > b) { float x = a; a = b; b = x; }
				t0 = Math.Max(t0, a); t1 = Math.Min(t1, b);
				if(t0 > t1) return false;
			}
			if(t0 < 0 || float.IsNaN(t0)) return false;
			distance = t0;
			return true;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
	}

	public struct RaycastHit {
		internal Collider c;
		public Collider collider => c;
		public Rigidbody rigidbody => c != null ? c.attachedRigidbody : null;
	}

	public static class Physics {
		public const int DefaultRaycastLayers = -5;
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) {
			hitInfo = new RaycastHit();
			float best = distance;
			foreach(Collider c in Engine.colliders) {
				if(!c.live || (layerMask & (1 << c.go.layer)) == 0) continue;
				float d;
				if(c.raycast(ray, out d) && d <= best) { best = d; hitInfo.c = c; }
			}
			return hitInfo.c != null;
		}
	}

	public class Camera : Behaviour {
		public float fieldOfView = 60, orthographicSize = 5;
		public bool orthographic;
		float asp = -1;
		public float aspect { get { return asp > 0 ? asp : Screen.width / (float)Screen.height; } set { asp = value; } }
		public static Camera main {
			get { foreach(Camera c in Engine.cameras) if(c.enabled && !c.destroyed && c.go.tag == "MainCamera" && c.go.activeInHierarchy) return c; return null; }
		}

		// half extents of the view at depth 1 (perspective) or absolute (orthographic)
		Vector2 half { get { float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); return new Vector2(h * aspect, h); } }
		public Ray ScreenPointToRay(Vector3 p) {
			Vector2 h = half;
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Transform t = transform;
			if(orthographic) return new Ray(t.position + t.rotation * new Vector3(nx * h.x, ny * h.y, 0), t.forward);
			return new Ray(t.position, t.rotation * new Vector3(nx * h.x, ny * h.y, 1));
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Transform t = transform;
			Vector3 l = Quaternion.Inverse(t.rotation) * (p - t.position);
			Vector2 h = half;
			float k = orthographic ? 1 : l.z;
			return new Vector3((l.x / (k * h.x) + 1) * 0.5f * Screen.width, (l.y / (k * h.y) + 1) * 0.5f * Screen.height, l.z);
		}
	}
}
