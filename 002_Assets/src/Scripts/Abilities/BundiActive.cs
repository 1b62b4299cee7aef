using UnityEngine;
using ZalvaZo;

/// <summary>
/// Bundi's head: while flying, her ears generate an object and throw it (FireProjectileScript) at the nearest enemy.
/// </summary>
public class BundiActive : AbilityActive, IAbilityLimitedCount
{
	public GameObject projectilePrefab;
	public float throwSpeed = 20.0f;
	public float abilityTime = 1.0f;
	public int maxCount = 1;
	private int currentCount;
	private bool Active;
	private float endTime = -1.0f;
	
	void Update ()
	{
		if(endTime < 0) return;
		
		if(Time.time < endTime) OnAbilityStay();
		else OnAbilityExit();
	}
	
	public override Character GetAbilityType() { return Character.Bundi; }
	
	public override bool IsActive() { return Active; }
	
	public override void SetActive(bool active)
	{
		Active = active;
		ResetCount();
	}
	
	public override void OnAbilityEnter()
	{
		if(!Active || endTime >= 0 || currentCount <= 0) return;
		
		GameObject target = null;
		foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			if(target == null || Vector3.Distance(enemy.transform.position, transform.position) < Vector3.Distance(target.transform.position, transform.position))
			{
				target = enemy;
			}
		}
		if(target == null) return;
		
		Vector3 direction = target.transform.position - transform.position;
		direction.z = 0;
		direction = direction.normalized;
		GetComponent<FireProjectileScript>().Fire(new ProjectileData(projectilePrefab, transform.position + direction * transform.lossyScale.x, transform.rotation, direction * throwSpeed));
		Debug.Log("Bundi throws at " + target.name);
		decrementCurrentCount();
		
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
	
	public int getMaxCount() { return maxCount; }
	public void setMaxCount(int count) { maxCount = count; }
	public int getCurrentCount() { return currentCount; }
	public void setCurrentCount(int count) { currentCount = count; }
	public void decrementCurrentCount() { currentCount--; }
	public void ResetCount() { currentCount = maxCount; }
}
