using UnityEngine;
using ZalvaZo;

/// <summary>
/// Base of the feet abilities of the player; InitLevel activates the one of the current feet.
/// </summary>
public abstract class AbilityPassive : MonoBehaviour, IAbilityPassive
{
	public abstract Character GetAbilityType();
	public abstract bool IsActive();
	public abstract void SetActive(bool active);
}
