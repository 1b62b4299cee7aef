using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Extrudes a flat mesh along a row of transforms (at least two): a copy of the mesh at the first transform
/// (the front cap), one at the last (the back cap, turned round) and side walls along the mesh's outline
/// between each pair of neighbouring transforms.
/// </summary>
public class MeshExtrusion
{
	public static void ExtrudeMesh(Mesh srcMesh, Mesh extrudedMesh, Matrix4x4[] extrusion, bool invertFaces)
	{
		Vector3[] srcVertices = srcMesh.vertices;
		Vector2[] srcUVs = srcMesh.uv;
		int[] srcTriangles = srcMesh.triangles;
		int count = srcVertices.Length;
		int steps = extrusion.Length;
		List<int[]> outline = Outline(srcTriangles);

		List<Vector3> vertices = new List<Vector3>();
		List<Vector2> uvs = new List<Vector2>();
		List<int> triangles = new List<int>();

		// caps
		for (int i = 0; i < count; i++)
		{
			vertices.Add(extrusion[0].MultiplyPoint(srcVertices[i]));
			uvs.Add(UV(srcUVs, i));
		}
		for (int i = 0; i < count; i++)
		{
			vertices.Add(extrusion[steps - 1].MultiplyPoint(srcVertices[i]));
			uvs.Add(UV(srcUVs, i));
		}
		for (int i = 0; i + 2 < srcTriangles.Length; i += 3)
		{
			triangles.Add(srcTriangles[i]);
			triangles.Add(srcTriangles[i + 1]);
			triangles.Add(srcTriangles[i + 2]);

			triangles.Add(srcTriangles[i + 2] + count);
			triangles.Add(srcTriangles[i + 1] + count);
			triangles.Add(srcTriangles[i] + count);
		}

		// side walls: each outline edge a -> b (in the winding of its triangle) joins step s to step s + 1
		foreach (int[] edge in outline)
		{
			int first = vertices.Count;
			for (int s = 0; s < steps; s++)
			{
				vertices.Add(extrusion[s].MultiplyPoint(srcVertices[edge[0]]));
				uvs.Add(UV(srcUVs, edge[0]));
				vertices.Add(extrusion[s].MultiplyPoint(srcVertices[edge[1]]));
				uvs.Add(UV(srcUVs, edge[1]));
			}
			for (int s = 0; s + 1 < steps; s++)
			{
				int a = first + s * 2;
				int b = a + 1;
				int nextA = a + 2;
				int nextB = a + 3;

				triangles.Add(nextA);
				triangles.Add(nextB);
				triangles.Add(b);

				triangles.Add(nextA);
				triangles.Add(b);
				triangles.Add(a);
			}
		}

		if (invertFaces)
		{
			for (int i = 0; i + 2 < triangles.Count; i += 3)
			{
				int swap = triangles[i];
				triangles[i] = triangles[i + 2];
				triangles[i + 2] = swap;
			}
		}

		extrudedMesh.vertices = vertices.ToArray();
		extrudedMesh.uv = uvs.ToArray();
		extrudedMesh.triangles = triangles.ToArray();
		extrudedMesh.RecalculateNormals();
		extrudedMesh.RecalculateBounds();
	}

	private static Vector2 UV(Vector2[] uvs, int index)
	{
		return index < uvs.Length ? uvs[index] : Vector2.zero;
	}

	// the edges that belong to one triangle only, in that triangle's winding
	private static List<int[]> Outline(int[] triangles)
	{
		Dictionary<long, int> uses = new Dictionary<long, int>();
		List<int[]> edges = new List<int[]>();
		for (int i = 0; i + 2 < triangles.Length; i += 3)
		{
			for (int e = 0; e < 3; e++)
			{
				int a = triangles[i + e];
				int b = triangles[i + (e + 1) % 3];
				long key = Key(a, b);
				int used;
				uses.TryGetValue(key, out used);
				uses[key] = used + 1;
				edges.Add(new int[] { a, b });
			}
		}
		return edges.FindAll(delegate(int[] edge) { return uses[Key(edge[0], edge[1])] == 1; });
	}

	private static long Key(int a, int b)
	{
		return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
	}
}
