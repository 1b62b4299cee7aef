/*
 * Limits the head ability to a stock of throws: SetActive refills currentCount from maxCount, and
 * each effect that starts fires one projectile at the nearest Enemy and spends a throw. With none
 * left or no enemy found, StartEffect returns false, so the base class starts no timer.
 */
using UnityEngine;
using ZalvaZo;

/// <summary>
/// Bundi's head: while flying, her ears generate an object and throw it (FireProjectileScript) at the nearest enemy.
/// </summary>
public class BundiActive : AbilityActive, IAbilityLimitedCount
{
	public GameObject projectilePrefab;
	public float throwSpeed = 20.0f;
	public int maxCount = 1;
	private int currentCount;
	
	public override Character GetAbilityType() { return Character.Bundi; }
	
	public override void SetActive(bool active)
	{
		Active = active;
		ResetCount();
	}
	
	protected override bool StartEffect()
	{
		if(currentCount <= 0) return false;
		
		GameObject target = null;
		foreach(GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
		{
			// Keeps the enemy closest to the player; the first one found seeds the comparison.
			if(target == null || Vector3.Distance(enemy.transform.position, transform.position) < Vector3.Distance(target.transform.position, transform.position))
			{
				target = enemy;
			}
		}
		if(target == null) return false;
		
		Vector3 direction = target.transform.position - transform.position;
		// Flattening z keeps the throw in the play plane before normalizing.
		direction.z = 0;
		direction = direction.normalized;
		// The projectile spawns one scale width from the player along the aim, moving at
		// throwSpeed along the unit direction.
		GetComponent<FireProjectileScript>().Fire(new ProjectileData(projectilePrefab, transform.position + direction * transform.lossyScale.x, transform.rotation, direction * throwSpeed));
		Debug.Log("Bundi throws at " + target.name);
		decrementCurrentCount();
		return true;
	}
	
	public int getMaxCount() { return maxCount; }
	public void setMaxCount(int count) { maxCount = count; }
	public int getCurrentCount() { return currentCount; }
	public void setCurrentCount(int count) { currentCount = count; }
	public void decrementCurrentCount() { currentCount--; }
	public void ResetCount() { currentCount = maxCount; }
}
