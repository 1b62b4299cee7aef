/*
 * Spawns a projectile from a prefab at the given position and rotation, then sets its rigidbody
 * velocity. A null prefab, or one without a rigidbody, throws before anything spawns.
 */
using System;
using UnityEngine;
using ZalvaZo;

public class FireProjectileScript : MonoBehaviour 
{
	public void Fire(ProjectileData data)
	{
		if(data.Prefab == null)
		{
			throw new System.NullReferenceException("In order to use the Fire method, a prefab must be supplied!");
		}
		
		if(data.Prefab.rigidbody == null)
		{
			throw new System.NullReferenceException("In order to use the Fire method, the supplied prefab must have a rigid body!");
		}
		
		GameObject sphereProjectile;
		sphereProjectile = Instantiate(data.Prefab, data.Position, data.Rotation) as GameObject;
		sphereProjectile.rigidbody.velocity = data.Velocity;
	}
}
