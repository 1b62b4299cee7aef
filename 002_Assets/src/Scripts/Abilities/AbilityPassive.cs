using UnityEngine;
using ZalvaZo;

/// <summary>
/// Base of the feet abilities of the player; InitLevel activates the one of the current feet.
/// </summary>
public abstract class AbilityPassive : MonoBehaviour, IAbilityPassive
{
	protected bool Active;
	
	public abstract Character GetAbilityType();
	
	public bool IsActive() { return Active; }
	
	public virtual void SetActive(bool active) { Active = active; }
}
