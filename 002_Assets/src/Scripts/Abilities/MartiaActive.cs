using UnityEngine;
using ZalvaZo;

/// <summary>
/// Martia's head: her antennas spin into a helicopter and she flies (rises, gravity off) for a momentary time.
/// </summary>
public class MartiaActive : AbilityActive
{
	public float abilityTime = 1.0f;
	public float flySpeed = 5.0f;
	private bool Active;
	private float endTime = -1.0f;
	
	void Update ()
	{
		if(endTime < 0) return;
		
		if(Time.time < endTime) OnAbilityStay();
		else OnAbilityExit();
	}
	
	public override Character GetAbilityType() { return Character.Martia; }
	
	public override bool IsActive() { return Active; }
	
	public override void SetActive(bool active) { Active = active; }
	
	public override void OnAbilityEnter()
	{
		if(!Active || endTime >= 0) return;
		
		Debug.Log("Martia flies");
		endTime = Time.time + abilityTime;
		rigidbody.useGravity = false;
		rigidbody.velocity = new Vector3(rigidbody.velocity.x, flySpeed, 0);
		SendMessage("OnAnimationEntered", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityStay()
	{
		SendMessage("OnAbilityStayed", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityExit()
	{
		endTime = -1.0f;
		rigidbody.useGravity = true;
		SendMessage("OnAbilityExited", SendMessageOptions.DontRequireReceiver);
	}
}
