using UnityEngine;
using ZalvaZo;

/// <summary>
/// Bundi's feet: upon contact with objects and obstacles her slippers bounce her off them.
/// </summary>
public class BundiPassive : AbilityPassive
{
	void OnCollisionEnter(Collision collision)
	{
		if(!Active) return;
		if(collision.gameObject.tag != "Tool" && collision.gameObject.tag != "Obstacle") return;
		
		Vector3 away = transform.position - collision.collider.ClosestPointOnBounds(transform.position);
		Vector3 velocity = rigidbody.velocity;
		if(Mathf.Abs(away.x) > Mathf.Abs(away.y))
		{
			velocity.x = Mathf.Abs(velocity.x) * Mathf.Sign(away.x);
		}
		else
		{
			velocity.y = Mathf.Abs(velocity.y) * Mathf.Sign(away.y);
		}
		Debug.Log("Bundi bounces off " + collision.gameObject.name);
		rigidbody.velocity = velocity;
	}
	
	public override Character GetAbilityType() { return Character.Bundi; }
}
