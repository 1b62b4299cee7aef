/*
 * Turns polyline data into a flat strip mesh and attaches it to GameObjects. BuildPolyMesh tags
 * the object, ensures it has a PolyMeshScript and hands the data over, which rebuilds the mesh.
 * TriangulateLineMesh fills the data's vertex and index lists from its 2D points, then calls
 * CreateMesh to compute bounds, UVs and centering and pack the result into a Unity Mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolyMeshGenerator {
	public static void BuildPolyMesh(ref GameObject gameObject, PolyMeshData polyMeshData)
	{
		// Unity appends "(Clone)" to instantiated objects, so "Rock(Clone)" is cut back to "Rock".
		if (gameObject.name.Contains("(Clone)")) {
			
            gameObject.name = gameObject.name.Substring(0, gameObject.name.IndexOf("(Clone)"));
		}
		gameObject.tag = "Obstacle";
		PolyMeshScript pms = gameObject.GetComponent<PolyMeshScript>();
		if (pms == null) pms = gameObject.AddComponent<PolyMeshScript>();
	    pms.UpdateMesh(polyMeshData);
	}
	
	// Main public method to trigger mesh generation
	public static void TriangulateLineMesh(PolyMeshData pMD) {
		pMD.ClearTriangles();
		List<Vector2> points = pMD.LinePoints2D;
		int pointCount = points.Count;
		// Fewer than two points cannot form a segment, so an empty mesh is stored instead.
		if (pointCount < 2) {
			pMD.GeneratedMesh = new Mesh();
			return;
		}
		if (pMD.ClosedSet) {
			// Repeating the first point adds a closing segment back to the start.
			points.Add(points[0]);
			pointCount = points.Count;
		}

		// Each segment gives four vertices: the offset start, the start, the offset end and the
		// end. For (0,0)→(1,0) the normal is (0,1), so with thickness t the offset start is
		// (0,-t).
		for (int i = 0; i < pointCount - 1; i++) {
			Vector2 from = points[i];
			Vector2 to = points[i + 1];
			Vector2 normal = Normal(from, to);

			Vector2 v1 = from + -normal * pMD.Thickness;
			Vector2 v2 = to + -normal * pMD.Thickness;

			pMD.Vertices.Add(new Vector3(v1.x, v1.y, 0));
			pMD.Vertices.Add(new Vector3(from.x, from.y, 0));
			pMD.Vertices.Add(new Vector3(v2.x, v2.y, 0));
			pMD.Vertices.Add(new Vector3(to.x, to.y, 0));
		}
		
		// Each block of four vertices becomes one quad made of two triangles, (j,j+1,j+2) and
		// (j+2,j+1,j+3). Two points give 4 vertices, so the loop runs once with j=0.
		for (int i = pMD.Vertices.Count - 2, j = 0; j < i; j += 4) {
			pMD.Indices.Add(j);
			pMD.Indices.Add(j + 1);
			pMD.Indices.Add(j + 2);
			pMD.Indices.Add(j + 2);
			pMD.Indices.Add(j + 1);
			pMD.Indices.Add(j + 3);
		}
		
		Mesh result = CreateStandardMesh(pMD);
		pMD.GeneratedMesh = result;		
	}
	
	// Method to calculate the normal between two vectors
	private static Vector2 Normal(Vector2 _from, Vector2 _to) {
		Vector2 vector = _to - _from;
		vector.Normalize();
		// Rotates the unit direction 90° counter-clockwise to get the left-hand perpendicular.
		return new Vector2(-vector.y, vector.x);
	}

	private static void Stitch(PolyMeshData pMD) {
		int count = pMD.Vertices.Count - 2;
		for (int i = 2; i < count; i += 4) {
			pMD.Indices.Add(i);
			pMD.Indices.Add(i + 1);
			pMD.Indices.Add(i + 2);
		}
		if (pMD.ClosedSet) {
			pMD.Indices.Add(count);
			pMD.Indices.Add(count + 1);
			pMD.Indices.Add(0);
		}
	}

	// Method to create the mesh to the standard specifications
	private static Mesh CreateMesh(PolyMeshData pMD) {
		pMD.CalculateBounds();
		pMD.GenerateUVs();
		pMD.CenterVertices();
		
		Mesh mesh = new Mesh();

		mesh.vertices = pMD.Vertices.ToArray();
		mesh.triangles = pMD.Indices.ToArray();
		mesh.uv = pMD.UVs.ToArray();
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		mesh.name = "PolyMesh";
		return mesh;
	}

	private static Mesh CreateStandardMesh(PolyMeshData pMD) {
		return CreateMesh(pMD);
	}
}
