/*
 * Bundles a prefab with its spawn position, rotation and velocity.
 */
using UnityEngine;

public struct ProjectileData
{
	public ProjectileData(GameObject prefab, Vector3 position, Quaternion rotation, Vector3 velocity)
	{
		this.Prefab 		= prefab;
		this.Position 		= position;
		// The position is forced onto the z = 0 plane.
		this.Position.z 	= 0;
		this.Rotation	 	= rotation;
		this.Velocity 		= velocity;
	}
	
	public GameObject 	Prefab;
	public Vector3 		Position;
	public Quaternion	Rotation;
	public Vector3		Velocity;
}
