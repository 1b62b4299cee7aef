using UnityEngine;
using ZalvaZo;

/// <summary>
/// Djane's head: her headphones inflate her head and she hovers (no fall, gravity off) briefly.
/// </summary>
public class DjaneActive : AbilityActive
{
	public override Character GetAbilityType() { return Character.Djane; }
	
	protected override bool StartEffect()
	{
		Debug.Log("Djane hovers");
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, 0, 0);
		return true;
	}
	
	protected override void EndEffect()
	{
		rigidbody.useGravity = true;
	}
}
