// Stand-in for the engine's rendering assets and renderers: meshes, materials, shaders, textures,
// fonts, mesh filters and renderers. Nothing is drawn; they keep what the scripts set and read back.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Mesh : Object
	{
		Vector3[] m_Vertices = new Vector3[0], m_Normals = new Vector3[0];
		Vector2[] m_Uv = new Vector2[0];
		Color[] m_Colors = new Color[0];
		List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
		Bounds m_Bounds;

		public Mesh() { }

		// Like the engine, the array properties hand out and take copies.
		public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); RecalculateBounds(); } }
		public Vector3[] normals { get { return (Vector3[])m_Normals.Clone(); } set { m_Normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = (Vector2[])value.Clone(); } }
		public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
		public Bounds bounds { get { return m_Bounds; } set { m_Bounds = value; } }

		// All submeshes' triangles in order; setting makes one submesh.
		public int[] triangles
		{
			get
			{
				List<int> all = new List<int>();
				foreach (int[] t in m_SubMeshes) all.AddRange(t);
				return all.ToArray();
			}
			// Indices are kept without any check against the vertex count, unlike the engine,
			// which refuses triangles that point past the vertices.
			set { m_SubMeshes = new List<int[]> { (int[])value.Clone() }; RecalculateBounds(); }
		}

		public int subMeshCount
		{
			get { return m_SubMeshes.Count; }
			set
			{
				while (m_SubMeshes.Count > value) m_SubMeshes.RemoveAt(m_SubMeshes.Count - 1);
				while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
			}
		}

		public int[] GetTriangles(int submesh) { return (int[])m_SubMeshes[submesh].Clone(); }

		public void RecalculateBounds()
		{
			if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
			Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
			foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
			m_Bounds = b;
		}

		internal Mesh Copy()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance";
			m.m_Vertices = m_Vertices; m.m_Normals = m_Normals; m.m_Uv = m_Uv; m.m_Colors = m_Colors;
			m.m_SubMeshes = new List<int[]>(m_SubMeshes);
			m.m_Bounds = m_Bounds;
			return m;
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// A new shader with the given name is made on every call, so this stub never gives null
		/// for an unknown name, unlike the engine's Shader.Find, which gives null when no shader of
		/// that name exists.
		/// </summary>
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		Shader m_Shader;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color> { { "_Color", Color.white } };
		Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
		Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

		Material() { }
		public Material(Shader shader) { m_Shader = shader; }
		public Material(Material source)
		{
			name = source.name;
			m_Shader = source.m_Shader;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			m_Textures = new Dictionary<string, Texture>(source.m_Textures);
			m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { m_Colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return m_Colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetTexture(string propertyName, Texture texture) { m_Textures[propertyName] = texture; }
		public Texture GetTexture(string propertyName) { Texture t; return m_Textures.TryGetValue(propertyName, out t) ? t : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_Offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 o; return m_Offsets.TryGetValue(propertyName, out o) ? o : Vector2.zero; }
	}

	public class Texture : Object
	{
		internal int m_Width, m_Height;
	}

	public class Texture2D : Texture
	{
		Texture2D() { }
		public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
	}

	public sealed class Font : Object
	{
		public Material material { get; set; }
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_Mesh, m_Own;

		public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; } }

		// The filter's own mesh: a shared mesh is copied the first time it is asked for.
		public Mesh mesh
		{
			get
			{
				if (m_Mesh != null && !ReferenceEquals(m_Mesh, m_Own)) m_Mesh = m_Own = m_Mesh.Copy();
				return m_Mesh;
			}
			set { m_Mesh = m_Own = value; }
		}

		internal override void OnCopied() { m_Own = null; }
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material[] m_Materials = new Material[0];
		Material m_Own;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		public Material sharedMaterial
		{
			get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
			set { SetFirst(value); }
		}

		// A new array each time, so a copied renderer never shares its array with the original.
		public Material[] sharedMaterials
		{
			get { return (Material[])m_Materials.Clone(); }
			set { m_Materials = (Material[])value.Clone(); }
		}

		// The renderer's own material: a shared one is copied the first time it is asked for.
		public Material material
		{
			get
			{
				Material m = sharedMaterial;
				if (m != null && !ReferenceEquals(m, m_Own)) { m_Own = new Material(m); m_Own.name = m.name + " (Instance)"; SetFirst(m_Own); }
				return sharedMaterial;
			}
			set { m_Own = value; SetFirst(value); }
		}

		void SetFirst(Material m)
		{
			Material[] a = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
			a[0] = m;
			m_Materials = a;
		}

		internal override void OnCopied() { m_Own = null; }

		internal virtual bool LocalBounds(out Bounds b)
		{
			b = new Bounds();
			TextMesh text = GetComponent<TextMesh>();
			if (text != null) { b = text.LocalBounds(); return true; }
			MeshFilter filter = GetComponent<MeshFilter>();
			if (filter == null || filter.sharedMesh == null) return false;
			b = filter.sharedMesh.bounds;
			return true;
		}

		// World axis-aligned box around the eight corners of the local box (the mesh's, or the
		// text's) carried by the transform; without either, an empty box at the position.
		public Bounds bounds
		{
			get
			{
				Bounds local;
				if (!LocalBounds(out local)) return new Bounds(transform.position, Vector3.zero);
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 min = local.min, max = local.max;
				Bounds w = new Bounds(m.MultiplyPoint3x4(min), Vector3.zero);
				for (int i = 1; i < 8; i++)
					w.Encapsulate(m.MultiplyPoint3x4(new Vector3((i & 1) != 0 ? max.x : min.x, (i & 2) != 0 ? max.y : min.y, (i & 4) != 0 ? max.z : min.z)));
				return w;
			}
		}
	}

	public class MeshRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer { }
}
