using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode()]
[RequireComponent(typeof(PolyMeshScript))]
public class CirclePenScript : MonoBehaviour {
	/// <summary>
	/// The radius of the Circle.
	/// 
	/// This is also the distance of each vertex from the center of the Circle.
	/// </summary>
	public float radius = 1;
	/// <summary>
	/// The angle of the arc to be drawn.
	/// 
	/// 360 degrees will produce a full Circle.
	/// </summary>
	public float angleOfCircle = 360;
	/// <summary>
	/// The angle, in degrees, at which the arc begins.
	/// </summary>
	public float rotation;
	/// <summary>
	/// The angle that each sudivision of the arc should share.
	/// </summary>
	public float angleIterationDegrees = 1.0f;
	/// <summary>
	/// The thickness of the Circle.
	/// This will alter the line width.
	/// </summary>
	public float thickness = 1.0f;
	
	/// <summary>
	/// These hold the last applied values, so CheckProperties can detect inspector edits.
	/// </summary>
	private float Radius { get; set; }
	private float AngleOfCircle { get; set; }
	private float Rotation { get; set; }
	private float AngleIterationDegrees { get; set; }
	private float Thickness { get; set; }
	
	private PolyMeshScript MeshScript;
	
	// Use this for initialization
	void Start () {
		MeshScript = GetComponent<PolyMeshScript>();
		
		//Limit angle to 360
		angleOfCircle = Mathf.Clamp(angleOfCircle, 0, 360);
		// Wraps rotation into 0–360 for inputs above -360. For example, -90 becomes 270 and 450
		// becomes 90.
		rotation = (rotation + 360) % 360;
		
		// A minimum step of 0.1 keeps the generation loop finite.
		angleIterationDegrees = Mathf.Clamp(angleIterationDegrees, 0.1f, 360);
		
		//Don't auto generate when this is a clone object
		//Or the clone's object was not prebuilt.
		if(!MeshScript.Prebuilt() && CheckProperties()) {
			
			MeshScript.MeshData.LinePoints3D = GeneratePoints();
			MeshScript.MeshData.Thickness = Thickness;
			MeshScript.UpdateMesh();
		}
	}
	void Update () {
		//Limit angle to 360
		angleOfCircle = Mathf.Clamp(angleOfCircle, 0, 360);
		rotation = (rotation + 360) % 360;
		
		angleIterationDegrees = Mathf.Clamp(angleIterationDegrees, 0.1f, 360);
		
		if(!MeshScript.Prebuilt() && CheckProperties()) {
			
			MeshScript.MeshData.LinePoints3D = GeneratePoints();
			MeshScript.MeshData.Thickness = Thickness;
			
			//Update the ClosedSet property (best for Circle graphs)
			if(AngleOfCircle == 360) {
				
				MeshScript.MeshData.ClosedSet = true;
			} else {
				
				MeshScript.MeshData.ClosedSet = false;
			}
			
			MeshScript.UpdateMesh();
		}
	}
	/// <summary>
	/// Checks to see of the variables have altered themselves, and updates the new values.
	/// </summary>
	/// <returns>
	/// True if any of the properties were altered.
	/// </returns>
	bool CheckProperties() {
		bool alteredValues = false;
		alteredValues |= radius != Radius;
		alteredValues |= angleOfCircle != AngleOfCircle;
		alteredValues |= rotation != Rotation;
		alteredValues |= angleIterationDegrees != AngleIterationDegrees;
		alteredValues |= thickness != Thickness;
		
		Radius = radius;
		AngleOfCircle = angleOfCircle;
		Rotation = rotation;
		AngleIterationDegrees = angleIterationDegrees;
		Thickness = thickness;
		return alteredValues;
	}
	/// <summary>
	/// Generates the points depending off of the members of this class.
	/// </summary>
	/// <returns>
	/// A list of ordered points.
	/// </returns>
	List<Vector3> GeneratePoints() {
		
		//Where to begin generation
		float start = Rotation;
		// end can exceed 360. eulerAngles accepts such angles, so the arc wraps past +X.
		float end = Rotation+AngleOfCircle;
		//The starting point
		Vector3 startPoint = Vector3.right * Radius;
		//List to be populated with points, and returned
		List<Vector3> returnedPoints = new List<Vector3>();
		//Local rotation
		Quaternion localRotation = new Quaternion(0, 0, 0, 0);
		
		// Points run counterclockwise in the local XY plane. The end point is included only when
		// the span is a whole number of steps. For example, 90 degrees at a step of 1 gives 91
		// points, while a step of 40 gives 0, 40 and 80. Float accumulation can also push the last
		// step past end, which drops it.
		for(;start <= end ;start += AngleIterationDegrees) {
			
			float currentAngle = Mathf.Min(start, end);
			
			//Assign the rotator the new angle
			localRotation.eulerAngles = new Vector3(0, 0, currentAngle);
			//Rotate the object about the origin
			Vector3 newPoint = localRotation * startPoint;
			//Add the point
			returnedPoints.Add(newPoint);
		}
		
		return returnedPoints;
	}
}
