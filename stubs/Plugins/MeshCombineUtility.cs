// Stand-in for the standard assets' MeshCombineUtility (outside code): merges mesh instances into
// one mesh, each instance's vertices moved by its matrix, with the triangles of its sub-mesh.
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

	public static Mesh Combine(MeshInstance[] combines, bool generateStrips)
	{
		List<Vector3> vertices = new List<Vector3>();
		List<int> triangles = new List<int>();
		foreach (MeshInstance instance in combines)
		{
			if (instance.mesh == null)
				continue;
			int first = vertices.Count;
			foreach (Vector3 v in instance.mesh.vertices)
				vertices.Add(instance.transform.MultiplyPoint(v));
			foreach (int index in instance.mesh.GetTriangles(instance.subMeshIndex))
				triangles.Add(first + index);
		}
		Mesh mesh = new Mesh();
		mesh.name = "Combined Mesh";
		mesh.vertices = vertices.ToArray();
		mesh.triangles = triangles.ToArray();
		return mesh;
	}
}
