using UnityEngine;
using ZalvaZo;

/// <summary>
/// Deevah's head: her crown spins like a drill for a moment, cutting through (Destructable) the objects and obstacles
/// above her that it touches, with a hit effect where it cuts (ObstacleSlam).
/// </summary>
public class DeevahActive : AbilityActive
{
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
	
	protected override bool StartEffect()
	{
		Debug.Log("Deevah drills");
		return true;
	}
}
