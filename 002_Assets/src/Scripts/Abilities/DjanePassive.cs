using UnityEngine;
using ZalvaZo;

/// <summary>
/// Djane's feet: they slice through (Destructable) the objects and obstacles she touches.
/// </summary>
public class DjanePassive : AbilityPassive
{
	private bool Active;
	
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
	
	public override bool IsActive() { return Active; }
	
	public override void SetActive(bool active) { Active = active; }
}
