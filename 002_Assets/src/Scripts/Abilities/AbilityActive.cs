using UnityEngine;
using ZalvaZo;

/// <summary>
/// Base of the head abilities of the player; InitLevel activates the one of the current head.
/// The player gets OnAbilityEnter/Stay/Exit when the ability is triggered during a run: the enter starts the head's effect
/// (StartEffect; false when it does not start) for abilityTime, the exit undoes it (EndEffect).
/// </summary>
public abstract class AbilityActive : MonoBehaviour, IAbilityActive
{
	public float abilityTime = 1.0f;
	protected bool Active;
	protected float endTime = -1.0f;
	
	void Update ()
	{
		if(endTime < 0) return;
		
		if(Time.time < endTime) OnAbilityStay();
		else OnAbilityExit();
	}
	
	public abstract Character GetAbilityType();
	
	public bool IsActive() { return Active; }
	
	public virtual void SetActive(bool active) { Active = active; }
	
	protected abstract bool StartEffect();
	
	protected virtual void EndEffect() {}
	
	public void OnAbilityEnter()
	{
		if(!Active || endTime >= 0 || !StartEffect()) return;
		
		endTime = Time.time + abilityTime;
		SendMessage("OnAnimationEntered", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnAbilityStay()
	{
		SendMessage("OnAbilityStayed", SendMessageOptions.DontRequireReceiver);
	}
	
	public void OnAbilityExit()
	{
		endTime = -1.0f;
		EndEffect();
		SendMessage("OnAbilityExited", SendMessageOptions.DontRequireReceiver);
	}
}
