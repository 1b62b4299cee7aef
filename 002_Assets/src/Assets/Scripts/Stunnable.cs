using UnityEngine;

/// <summary>
/// Any object that needs to know if it is affected by other objects' abilities should extend this script and use one or both methods below.
/// 
/// Example: a stun ability should call stun and unstun on every Stunnable object within range, while a slow power shoud call slow and unslow
/// to reverse the effect
/// </summary>
public abstract class Stunnable : MonoBehaviour
{
	/// <summary>
	/// Publicly settable; subclasses use it as the guard that stops Stun and UnStun repeating their
	/// side effects.
	/// </summary>
	public bool IsStunned { get; set; }
	public abstract void Stun();
    public abstract void UnStun();
}
