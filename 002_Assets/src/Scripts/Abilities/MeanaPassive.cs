using UnityEngine;
using ZalvaZo;

/// <summary>
/// Meana's feet: when her boots hit the ground (an object or obstacle under her) she gets launched into the air (GroundSlam).
/// </summary>
public class MeanaPassive : AbilityPassive
{
	public float launchSpeed = 15.0f;
	
	void OnCollisionEnter(Collision collision)
	{
		if(!Active || rigidbody.velocity.y >= 0 || collision.gameObject.transform.position.y >= transform.position.y) return;
		if(collision.gameObject.tag != "Tool" && collision.gameObject.tag != "Obstacle") return;
		
		Debug.Log("Meana's boots launch her off " + collision.gameObject.name);
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, launchSpeed, 0);
		GetComponent<GroundSlam>().showGroundHitEffect();
	}
	
	public override Character GetAbilityType() { return Character.Meana; }
}
