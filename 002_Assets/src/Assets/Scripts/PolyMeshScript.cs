using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Start runs in the editor as well, so meshes are built without entering play mode.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshCollider))]
public class PolyMeshScript : MonoBehaviour {
    public Vector2[] defaultLinePoints;
    public Vector2[] generatedLinePoints;
	
	// Determines if the mesh generated will be closed
	public bool closed;
	// Determines if the mesh should be extruded to make a 3D mesh
	public bool extrude;

	// The thickness of the line, this can be negative for outline effects
	public float thickness = 0.3f;
	// The amount to extrude the mesh, equates to an apparant thickness on the Z axis
	public float extrudeDepth = 1f;

	// By default the mesh will be placed at the center based on the generated vertices, but turning
	// this off puts the mesh at world 0,0
	public bool placeAtCenter = true;
	
	// The private reference to the meshfilter
	private MeshFilter meshFilter;
	// The private reference to the meshrenderer
	private MeshRenderer meshRenderer;
	// The private reference to the mesh collider
	private MeshCollider meshCollider;
	
	// Private mesh data structure
	private PolyMeshData m_MeshData = new PolyMeshData();
	
	// Property to access the mesh data structure
	public PolyMeshData MeshData {
		get {
			if (m_MeshData == null) m_MeshData = new PolyMeshData();
			return m_MeshData;
		}
		set {
			m_MeshData = value;
		}
	}
	
	/// <summary>
	/// RequireComponent guarantees all three components exist to be cached here.
	/// </summary>
	void Awake() {
		// Set the meshfilter meshrenderer and mesh collider.
	    meshFilter = GetComponent<MeshFilter>();
	    meshRenderer = GetComponent<MeshRenderer>();
	    meshCollider = GetComponent<MeshCollider>();
	}
	
	// Use this for initialization
	void Start()
    {
	    // Inspector points, thickness and closed replace MeshData only when defaultLinePoints is
	    // non-empty. Otherwise data set earlier by other scripts is kept.
	    if (Prebuilt()) {
	        // Copy the linearray to the mesh data and let it build
	        MeshData.LinePoints2D = new List<Vector2>(defaultLinePoints);
	        MeshData.Thickness = thickness;
	        MeshData.ClosedSet = closed;
	    }
		MeshData.ExtrudeMesh = extrude;
		MeshData.ExtrusionDepth = extrudeDepth;
	    BuildMesh();
	}
	
	public bool Prebuilt() {
		return defaultLinePoints != null && defaultLinePoints.Length != 0;
	}
	
	// Method to set the settings and calculate the mesh
	public void BuildMesh() {
	    // Let PolyMeshGenerator do the work
	    PolyMeshGenerator.TriangulateLineMesh(MeshData);
	    generatedLinePoints = MeshData.LinePoints2D.ToArray();
	    // Since PolyMeshGenerator is not a mono, this script will handle the rest
	    Mesh mesh = MeshData.GeneratedMesh;
		Mesh extrudedmesh = new Mesh();
		// Two slices at ±depth/2 center the extrusion on z=0. Depth 1 gives z -0.5 and 0.5.
		Matrix4x4[] matrices = {
			Matrix4x4.TRS(
				new Vector3(0, 0, -MeshData.ExtrusionDepth / 2), 
				Quaternion.identity, 
				Vector3.one
			),
			Matrix4x4.TRS(
				new Vector3(0, 0, MeshData.ExtrusionDepth / 2),
				Quaternion.identity,
				Vector3.one
			)
		};
		if (MeshData.ExtrudeMesh) {
			MeshExtrusion.ExtrudeMesh(mesh, extrudedmesh, matrices, false);
			mesh = extrudedmesh;
		}
		// The same mesh is used for rendering and collision.
		meshFilter.mesh = mesh;
		meshRenderer.castShadows = false;
	    meshCollider.sharedMesh = mesh;
	    if (placeAtCenter) {
	        transform.position = MeshData.Center;
	    }
	}
	
	// Method to rebuild and update the mesh
	public void UpdateMesh() {
		BuildMesh();
	}
	
	/// <summary>
	/// The given position is applied after BuildMesh, so it overrides placeAtCenter.
	/// </summary>
	public void UpdateMesh(Vector3 pos) {
		BuildMesh();
		transform.position = pos;
	}
	
	public void UpdateMesh(PolyMeshData pMD) {
		// Replaces the data object itself rather than copying its fields.
		MeshData = pMD;
		UpdateMesh();
	}
}
