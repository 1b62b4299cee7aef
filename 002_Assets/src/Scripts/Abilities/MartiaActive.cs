using UnityEngine;
using ZalvaZo;

/// <summary>
/// Martia's head: her antennas spin into a helicopter and she flies (rises, gravity off) for a momentary time.
/// </summary>
public class MartiaActive : AbilityActive
{
	public float flySpeed = 5.0f;
	
	public override Character GetAbilityType() { return Character.Martia; }
	
	protected override bool StartEffect()
	{
		Debug.Log("Martia flies");
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, flySpeed, 0);
		return true;
	}
	
	protected override void EndEffect()
	{
		rigidbody.useGravity = true;
	}
}
