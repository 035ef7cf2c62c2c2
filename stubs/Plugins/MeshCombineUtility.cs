// Stand-in for the engine's standard mesh-combine script: merges mesh instances into one mesh.
using System.Collections.Generic;
using UnityEngine;

public class MeshCombineUtility
{
	public struct MeshInstance
	{
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	// Every instance's vertices are carried by its matrix (normals by the inverse transpose) and
	// appended; the chosen submesh's triangles follow, shifted past the vertices before them.
	// Strips are not built: the result is always a triangle list.
	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>(), normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<Color> colors = new List<Color>();
		List<int> triangles = new List<int>();
		bool anyColors = false;
		foreach (MeshInstance c in combines)
			if (c.mesh != null && c.mesh.colors.Length > 0) anyColors = true;

		foreach (MeshInstance c in combines)
		{
			if (c.mesh == null) continue;
			int offset = vertices.Count;
			Vector3[] v = c.mesh.vertices, n = c.mesh.normals;
			Vector2[] t = c.mesh.uv;
			Color[] col = c.mesh.colors;
			Matrix4x4 normalMatrix = c.transform.inverse.transpose;
			for (int i = 0; i < v.Length; i++)
			{
				vertices.Add(c.transform.MultiplyPoint(v[i]));
				normals.Add(i < n.Length ? normalMatrix.MultiplyVector(n[i]).normalized : Vector3.zero);
				uv.Add(i < t.Length ? t[i] : Vector2.zero);
				if (anyColors) colors.Add(i < col.Length ? col[i] : Color.white);
			}
			foreach (int index in c.mesh.GetTriangles(c.subMeshIndex)) triangles.Add(index + offset);
		}

		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.normals = normals.ToArray();
		mesh.uv = uv.ToArray();
		if (anyColors) mesh.colors = colors.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
