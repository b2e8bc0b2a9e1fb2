// Small stand-in of the CCText text add-on (CCText, CCFont, CCTextModifier), written from how the game calls it.
using UnityEngine;

public class CCFont : ScriptableObject
{
}

public abstract class CCTextModifier : ScriptableObject
{
	public abstract void Modify(CCText text);
}

// One quad per glyph above ' ': vertices bottom-left, bottom-right, top-left, top-right; '\n' starts a line below.
[RequireComponent(typeof(MeshRenderer))]
public class CCText : MonoBehaviour
{
	[SerializeField] string text = "";
	[SerializeField] CCFont font;
	public CCTextModifier[] modifiers = new CCTextModifier[0];
	public Mesh mesh;
	public Vector3[] vertices = new Vector3[0];
	public Color[] colors = new Color[0];
	public Vector3 minBounds, maxBounds;

	public string Text
	{
		get { return text; }
		set { text = value ?? ""; Rebuild(); }
	}

	public CCFont Font
	{
		get { return font; }
		set { font = value; Rebuild(); }
	}

	public int Length { get { return text.Length; } }

	public char this[int index] { get { return text[index]; } }

	void Awake()
	{
		mesh = new Mesh();
		Rebuild();
	}

	public void Rebuild()
	{
		if (mesh == null)
			mesh = new Mesh();
		// Every glyph here is a fixed 0.5 by 1 quad and the font is never read, unlike the add-on,
		// which lays text out from its CCFont.
		const float w = 0.5f, h = 1f;
		int quads = 0;
		foreach (char c in text)
			if (c > ' ') quads++;
		vertices = new Vector3[quads * 4];
		colors = new Color[quads * 4];
		minBounds = maxBounds = Vector3.zero;
		float x = 0f, y = 0f;
		int v = 0;
		foreach (char c in text) {
			if (c == '\n') { x = 0f; y -= h; continue; }
			if (c > ' ') {
				vertices[v] = new Vector3(x, y, 0f);
				vertices[v + 1] = new Vector3(x + w, y, 0f);
				vertices[v + 2] = new Vector3(x, y + h, 0f);
				vertices[v + 3] = new Vector3(x + w, y + h, 0f);
				for (int i = 0; i < 4; i++) colors[v + i] = Color.white;
				if (v == 0) { minBounds = vertices[0]; maxBounds = vertices[3]; }
				minBounds = Vector3.Min(minBounds, vertices[v]);
				maxBounds = Vector3.Max(maxBounds, vertices[v + 3]);
				v += 4;
			}
			x += w;
		}
		mesh.vertices = vertices;
		mesh.colors = colors;
		foreach (CCTextModifier m in modifiers)
			if (m != null) m.Modify(this);
	}
}
