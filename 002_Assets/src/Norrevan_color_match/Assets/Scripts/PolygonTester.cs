using UnityEngine;

public class PolygonTester : MonoBehaviour {
    
    #region Vars
		
		public PhysicMaterial PhysicsMat;
		public Material TexturingMat;
		public Texture2D texture;
		
		public Vector2[] vertices2D;
		
		
		#endregion
		
		
		// Use this for initialization
	void Start () {
			
		// A missing vertex list is treated as an empty polygon.
		if(vertices2D == null){
			vertices2D = new Vector2[0];
		}
			
		Triangulator tri = new Triangulator(vertices2D);

		//indices are the indexes into the array of Vector2[] that make up the triangles
		int[] indices = tri.Triangulate();
			
		//we need to convert the Point2D to Vector3([n,3])
		Vector3[] vertices = new Vector3[vertices2D.Length];
		
		//Generate UV coordinates based on x,y - define min/max to extrapolate
		Rect minMax = new Rect();
		// Bounds start inverted so the first vertex sets all four edges; with no vertices they
		// stay inverted.
		minMax.xMax = float.MinValue;
		minMax.xMin = float.MaxValue;
		minMax.yMax = float.MinValue;
		minMax.yMin = float.MaxValue;
			
		for(int i=0; i<vertices.Length; i++)
		{
			vertices[i] = new Vector3(vertices2D[i].x, vertices2D[i].y,0);
			SetMinMaxPositions(vertices[i],ref minMax);
		}
		
		//create the mesh
		//assign the vertices
		Mesh msh = new Mesh();
		msh.vertices = vertices;
		msh.triangles = indices;
		msh.uv = GenerateUVCoordinates(vertices,minMax);
		msh.RecalculateNormals();
		msh.RecalculateBounds();
		
		Mesh finalMesh = new Mesh();
		// One copy of the polygon at z = 0 and one at z = 1 extrude the flat shape into a slab one
		// unit deep.
		Matrix4x4[] matrix = new Matrix4x4[]{Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one),
										  Matrix4x4.TRS(new Vector3(0,0,1), Quaternion.identity, Vector3.one)};
		
		
		MeshExtrusion.ExtrudeMesh(msh,finalMesh,matrix,false);
		msh = finalMesh;
		msh.name = "PolyMesh";
			
		//Render the mesh, assign material (has texture?)
		MeshRenderer mr = gameObject.AddComponent(typeof(MeshRenderer)) as MeshRenderer;
		Material mat = new Material(TexturingMat);
		mat.mainTexture = texture;
		mr.material = mat;
			
		//Add filter
		MeshFilter mf = gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter;
		mf.mesh = msh;
			
		//add collider to the new mesh
		MeshCollider mc = gameObject.AddComponent<MeshCollider>();
		mc.sharedMesh = msh;
		mc.material = PhysicsMat;
		mc.convex = true;
	}
		
		/// <summary>
		/// Widens minMax to include vert; callers must start from inverted bounds or the result
		/// keeps the initial edges.
		/// </summary>
		public static void SetMinMaxPositions(Vector3 vert, ref Rect minMax)
		{
			if(vert.x < minMax.xMin)
			{
				minMax.xMin = vert.x;
			}
			if(vert.x > minMax.xMax)
			{
				minMax.xMax = vert.x;
			}
			if(vert.y < minMax.yMin)
			{
				minMax.yMin = vert.y;
			}
			if(vert.y > minMax.yMax)
			{
				minMax.yMax = vert.y;
			}

		}
		
		/// <summary>
		/// Maps the bounding box onto 0..1, e.g. xMin 2 and width 4 give x = 4 a u of 0.5. A zero
		/// width or height, as when all vertices lie on one line, divides by zero.
		/// </summary>
		public static Vector2[] GenerateUVCoordinates(Vector3[] verts, Rect minMax)
		{
			Vector2[] uvs = new Vector2[verts.Length];
			
			for(int i=0; i<uvs.Length;i++)
			{
				Vector3 vertPosition = verts[i];
				uvs[i].x = (vertPosition.x - minMax.xMin)/minMax.width;
				uvs[i].y = (vertPosition.y - minMax.yMin)/minMax.height;
			}
			
			return uvs;
		}
		
		
}
