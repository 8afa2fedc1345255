// Stand-in for Unity's rendering objects (state only): Renderer, Material, Shader, Mesh, MeshFilter, TextMesh, TrailRenderer, Gizmos, TextAsset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];
		[NonSerialized] bool own;

		public Material sharedMaterial
		{
			get { return mats.Length > 0 ? mats[0] : null; }
			set { mats = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; mats[0] = value; own = false; }
		}
		public Material[] sharedMaterials { get { return (Material[])mats.Clone(); } set { mats = (Material[])value.Clone(); own = false; } }
		// The first read makes this renderer its own copies of the shared materials.
		public Material[] materials
		{
			get
			{
				if (!own)
				{
					// Each copy keeps its source's name in this stub, whereas Unity's instanced
					// materials get " (Instance)" added to the name.
					mats = Array.ConvertAll(mats.Length > 0 ? mats : new Material[1], m => m != null ? new Material(m) : new Material((Shader)null));
					own = true;
				}
				return (Material[])mats.Clone();
			}
			set { mats = (Material[])value.Clone(); own = true; }
		}
		public Material material
		{
			get { return materials[0]; }
			set { sharedMaterial = value; own = true; }
		}
		public Bounds bounds
		{
			get
			{
				MeshFilter f = GetComponent<MeshFilter>();
				Mesh m = f != null ? f.sharedMesh : null;
				return m != null ? Physics.World(transform, m.bounds) : new Bounds(transform.position, Vector3.zero);
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 5f;
	}

	public class Shader : Object
	{
		/// <summary>
		/// A new shader is returned for any name, even one that matches no shader, unlike Unity,
		/// which returns null when no shader of that name is found.
		/// </summary>
		public static Shader Find(string name) { return new Shader { m_name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source)
		{
			shader = source.shader;
			mainTexture = source.mainTexture;
			colors = new Dictionary<string, Color>(source.colors);
			m_name = source.m_name;
		}
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Color GetColor(string propertyName)
		{
			Color c;
			if (colors.TryGetValue(propertyName, out c)) return c;
			return propertyName == "_TintColor" ? new Color(0.5f, 0.5f, 0.5f, 0.5f) : Color.white;
		}
		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
	}

	public class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] uvs = new Vector2[0];
		Vector4[] tan = new Vector4[0];
		int[] tris = new int[0];
		Bounds b;

		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])uvs.Clone(); } set { uvs = (Vector2[])value.Clone(); } }
		public Vector4[] tangents { get { return (Vector4[])tan.Clone(); } set { tan = (Vector4[])value.Clone(); } }
		/// <summary>
		/// Indices are not checked against the vertex array here, unlike Unity, which rejects
		/// triangles that refer to vertices out of range and logs an error.
		/// </summary>
		public int[] triangles { get { return (int[])tris.Clone(); } set { tris = (int[])value.Clone(); RecalculateBounds(); } }
		public int vertexCount { get { return v.Length; } }
		public Bounds bounds { get { return b; } set { b = value; } }

		public void Clear()
		{
			v = new Vector3[0]; n = new Vector3[0]; uvs = new Vector2[0]; tan = new Vector4[0]; tris = new int[0];
			b = new Bounds();
		}
		public void RecalculateBounds()
		{
			if (v.Length == 0) { b = new Bounds(); return; }
			Vector3 mn = v[0], mx = v[0];
			foreach (Vector3 p in v) { mn = Vector3.Min(mn, p); mx = Vector3.Max(mx, p); }
			b = new Bounds();
			b.SetMinMax(mn, mx);
		}
		// Area-weighted face normals (clockwise front faces) summed per vertex.
		public void RecalculateNormals()
		{
			Vector3[] r = new Vector3[v.Length];
			for (int i = 0; i + 2 < tris.Length; i += 3)
			{
				Vector3 f = Vector3.Cross(v[tris[i + 1]] - v[tris[i]], v[tris[i + 2]] - v[tris[i]]);
				for (int k = 0; k < 3; k++) r[tris[i + k]] += f;
			}
			for (int i = 0; i < r.Length; i++) r[i] = r[i].normalized;
			n = r;
		}
		/// <summary>
		/// Does nothing in this stub; Unity reorders the mesh's data to speed up rendering.
		/// </summary>
		public void Optimize() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		[NonSerialized] bool own;
		// The first read makes this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (!own)
				{
					Mesh m = new Mesh();
					if (sharedMesh != null)
					{
						Mesh s = sharedMesh;
						m.vertices = s.vertices; m.normals = s.normals; m.uv = s.uv; m.tangents = s.tangents; m.triangles = s.triangles;
						m.bounds = s.bounds;
						// The copy keeps the shared mesh's name here, whereas Unity adds "
						// Instance" to it.
						m.name = s.name;
					}
					sharedMesh = m;
					own = true;
				}
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}

	[RequireComponent(typeof(MeshRenderer))]
	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float characterSize = 1f;
	}

	public static class Gizmos
	{
		public static Color color = Color.white;
		/// <summary>
		/// Nothing is drawn by these stubs; in Unity they draw in the editor's Scene view.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public class TextAsset : Object
	{
		string t;
		public TextAsset() : this("") { }
		public TextAsset(string text) { t = text ?? ""; }
		public string text { get { return t; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(t); } }
	}
}
