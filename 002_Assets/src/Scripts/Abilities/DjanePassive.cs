using UnityEngine;
using ZalvaZo;

/// <summary>
/// Djane's feet: they slice through (Destructable) the objects and obstacles she touches.
/// </summary>
public class DjanePassive : AbilityPassive
{
	void OnCollisionEnter(Collision collision)
	{
		if(!Active) return;
		
		Destructable destructable = collision.gameObject.GetComponent<Destructable>();
		if(destructable != null)
		{
			Debug.Log("Djane slices " + collision.gameObject.name);
			destructable.Destruct();
		}
	}
	
	public override Character GetAbilityType() { return Character.Djane; }
}
