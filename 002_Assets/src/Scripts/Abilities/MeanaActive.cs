using UnityEngine;
using ZalvaZo;

/// <summary>
/// Meana's head: her mohawk and sunglasses turn her invisible (RenderInvisibility) for a brief moment.
/// </summary>
public class MeanaActive : AbilityActive
{
	public float abilityTime = 1.0f;
	private bool Active;
	private float endTime = -1.0f;
	
	void Update ()
	{
		if(endTime < 0) return;
		
		if(Time.time < endTime) OnAbilityStay();
		else OnAbilityExit();
	}
	
	public override Character GetAbilityType() { return Character.Meana; }
	
	public override bool IsActive() { return Active; }
	
	public override void SetActive(bool active) { Active = active; }
	
	public override void OnAbilityEnter()
	{
		if(!Active || endTime >= 0) return;
		
		Debug.Log("Meana goes invisible");
		endTime = Time.time + abilityTime;
		SendMessage("GoInvisible", SendMessageOptions.RequireReceiver);
		SendMessage("OnAnimationEntered", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityStay()
	{
		SendMessage("OnAbilityStayed", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityExit()
	{
		endTime = -1.0f;
		SendMessage("GoVisible", SendMessageOptions.RequireReceiver);
		SendMessage("OnAbilityExited", SendMessageOptions.DontRequireReceiver);
	}
}
