using UnityEngine;
using ZalvaZo;

/// <summary>
/// Deevah's head: her crown spins like a drill for a moment, cutting through (Destructable) the objects and obstacles
/// above her that it touches, with a hit effect where it cuts (ObstacleSlam).
/// </summary>
public class DeevahActive : AbilityActive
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
	
	// the crown's trigger (a child of the player) touching something
	void OnTriggerEnter(Collider other)
	{
		if(endTime < 0 || other.transform.position.y <= transform.position.y) return;
		
		Destructable destructable = other.GetComponent<Destructable>();
		if(destructable != null)
		{
			destructable.Destruct();
			GetComponent<ObstacleSlam>().showObstacleHitEffect(other.ClosestPointOnBounds(transform.position));
		}
	}
	
	public override Character GetAbilityType() { return Character.Deevah; }
	
	public override bool IsActive() { return Active; }
	
	public override void SetActive(bool active) { Active = active; }
	
	public override void OnAbilityEnter()
	{
		if(!Active || endTime >= 0) return;
		
		Debug.Log("Deevah drills");
		endTime = Time.time + abilityTime;
		SendMessage("OnAnimationEntered", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityStay()
	{
		SendMessage("OnAbilityStayed", SendMessageOptions.DontRequireReceiver);
	}
	
	public override void OnAbilityExit()
	{
		endTime = -1.0f;
		SendMessage("OnAbilityExited", SendMessageOptions.DontRequireReceiver);
	}
}
