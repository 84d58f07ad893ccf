// Stand-in for MeshCombineUtility, a script from outside the project (Unity's Standard Assets):
// merges mesh instances into one mesh.
using UnityEngine;
using System.Collections.Generic;

public class MeshCombineUtility {

	public struct MeshInstance {
		public Mesh mesh;
		public int subMeshIndex;
		public Matrix4x4 transform;
	}

	/// <summary>
	/// One mesh with each instance's submesh triangles and its vertices moved by its matrix. Normals
	/// and uv are kept only when every instance has them.
	/// </summary>
	public static Mesh Combine(MeshInstance[] combines) {
		List<Vector3> vertices = new List<Vector3>();
		List<Vector3> normals = new List<Vector3>();
		List<Vector2> uv = new List<Vector2>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance combine in combines) {
			int offset = vertices.Count;
			foreach (Vector3 v in combine.mesh.vertices)
				vertices.Add(combine.transform.MultiplyPoint3x4(v));
			foreach (Vector3 n in combine.mesh.normals)
				normals.Add(combine.transform.MultiplyVector(n).normalized);
			uv.AddRange(combine.mesh.uv);
			foreach (int index in combine.mesh.GetTriangles(combine.subMeshIndex))
				triangles.Add(index + offset);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		if (normals.Count == vertices.Count)
			mesh.normals = normals.ToArray();
		if (uv.Count == vertices.Count)
			mesh.uv = uv.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
