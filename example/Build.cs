using UnityEngine;

// Helpers for building scene objects in code (scenes aren't written; art is a blank placeholder).
public static class Build {
	public static GameObject obj(string name, GameObject parent, Vector3 localPos) {
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		go.transform.localPosition = localPos;
		return go;
	}

	// An object with a box collider, so it can be tapped or touched.
	public static GameObject box(string name, GameObject parent, Vector3 localPos, Vector3 size, bool trigger = false) {
		GameObject go = obj(name, parent, localPos);
		BoxCollider bc = go.AddComponent<BoxCollider>();
		bc.size = size;
		bc.isTrigger = trigger;
		return go;
	}

	public static CCText text(string name, GameObject parent, Vector3 localPos) {
		GameObject go = obj(name, parent, localPos);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<CCText>();
	}

	// A tappable button with a text label child named name + "Label".
	public static GameObject button(string name, GameObject parent, Vector3 localPos, out CCText label) {
		GameObject go = box(name, parent, localPos, new Vector3(1.5f, 0.6f, 0.2f));
		label = text(name + "Label", go, Vector3.zero);
		return go;
	}
}
