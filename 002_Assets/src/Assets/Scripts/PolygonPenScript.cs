/*
 * Generates the points of a regular polygon or arc and feeds them to the PolyMeshScript on the
 * same object. Each Start and Update clamps the public fields. It compares them with the cached
 * private copies and rebuilds the mesh only when something changed. On the first Start the cached
 * values are still defaults, so a build usually happens.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(PolyMeshScript))]
public class PolygonPenScript : MonoBehaviour {
	/// <summary>
	/// Upper bound for numberOfPoints. The lower bound is 3.
	/// </summary>
	static int MaxPoints = 90;
	
	private PolyMeshScript MeshScript;
	
	private float Radius {
		get; set;
	}
	
	private float AngleOfCircle {
		get; set;
	}
	
	private float Rotation {
		get; set;
	}
	
	private float AngleIterationDegrees {
		get; set;
	}
	
	private float Thickness {
		get; set;
	}
	
	private bool Closed {
		get; set;
	}
	
	private int NumberOfPoints {
		get; set;
	}
	
	public float rotation = 0.0f;
	
	
	public float radius = 1.0f;
	public float angleOfCircle = 360.0f;
	public float angleIterationDegrees = 1.0f;
	public float thickness = 1f;
	public bool closed = true;
	public int numberOfPoints = 3;

	void Start()
    {
		MeshScript = GetComponent<PolyMeshScript>();
		ClampVariables();
		
		if (CheckProperties()) {
			
			MeshScript.MeshData.LinePoints3D = GeneratePoints();
			MeshScript.MeshData.Thickness = Thickness;
			MeshScript.MeshData.ClosedSet = Closed;
			
		MeshScript.UpdateMesh();
		}
	}

	void Update() {
		ClampVariables();
		
		if (CheckProperties()) {
			
			MeshScript.MeshData.LinePoints3D = GeneratePoints();
			MeshScript.MeshData.Thickness = Thickness;
			MeshScript.MeshData.ClosedSet = Closed;
			
		MeshScript.UpdateMesh();
		}
	}
	
	private void ClampVariables() {
		angleOfCircle = Mathf.Clamp(angleOfCircle, 0, 360);
        // Wraps rotation values from -360 up to 360 into 0..360. For example, -90 becomes 270.
        rotation = (rotation + 360) % 360;
        numberOfPoints = Mathf.Clamp(numberOfPoints, 3, MaxPoints);
		// The step is derived from the arc and point count. For example, 360/3 gives 120°.
		angleIterationDegrees = angleOfCircle / numberOfPoints;
		angleIterationDegrees = Mathf.Clamp(angleIterationDegrees, 0, 360);
		// Keeps the strip no wider than the radius in either direction.
		thickness = Mathf.Clamp(thickness, -radius, radius);
	}
	
	/// <summary>
	/// Sets the flag if any field differs from its cached copy, then refreshes every cached copy.
	/// </summary>
	private bool CheckProperties() {
		bool redraw = false;
		
		redraw |= !(radius == Radius);
		redraw |= !(angleOfCircle == AngleOfCircle);
		redraw |= !(rotation == this.Rotation);
		redraw |= !(angleIterationDegrees == AngleIterationDegrees);
		redraw |= !(thickness == Thickness);
		redraw |= !(closed == Closed);
		redraw |= !(numberOfPoints == NumberOfPoints);
		
		Radius = radius;
		AngleOfCircle = angleOfCircle;
		Rotation = rotation;
		AngleIterationDegrees = angleIterationDegrees;
		Thickness = thickness;
		Closed = closed;
		NumberOfPoints = numberOfPoints;
		
		return redraw;
	}

	/// <summary>
	/// Rotates (Radius,0,0) about Z from Rotation in steps while the angle stays below
	/// Rotation+AngleOfCircle. Angle 360 with 3 points gives 0°, 120° and 240°. An arc of 0 gives
	/// an empty list.
	/// </summary>
	private List<Vector3> GeneratePoints() {
        float angle = Rotation;
		float limit = Rotation + AngleOfCircle;
		Vector3 point = Vector3.right * Radius;
		List<Vector3> points = new List<Vector3>();
		Quaternion quat = new Quaternion(0, 0, 0, 0);
		while (angle < limit) {
			float nextAngle = Mathf.Min(angle, limit);
			quat.eulerAngles = new Vector3(0, 0, nextAngle);
			Vector3 newPoint = quat * point;
			points.Add(newPoint);
			angle += AngleIterationDegrees;
		}
		return points;
	}
}
