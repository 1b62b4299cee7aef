using UnityEngine;
using ZalvaZo;

/// <summary>
/// Base of the head abilities of the player; InitLevel activates the one of the current head.
/// The player gets OnAbilityEnter/Stay/Exit when the ability is triggered during a run.
/// </summary>
public abstract class AbilityActive : MonoBehaviour, IAbilityActive
{
	public abstract Character GetAbilityType();
	public abstract bool IsActive();
	public abstract void SetActive(bool active);

	public abstract void OnAbilityEnter();
	public abstract void OnAbilityStay();
	public abstract void OnAbilityExit();
}
