using UnityEngine;

/// <summary>
/// By extending the Stunnable class, this script can be affected by the Stun power and can be Stunned and Unstunned.
/// This specific class disables gravity( Magnet script).
/// </summary>
[RequireComponent(typeof(Magnet))]
public class DeactivateGravity : Stunnable
{
    private Magnet gravity;
    // Use this for initialization
    void Start()
    {
        gravity = GetComponent<Magnet>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// The IsStunned guard makes the per-frame calls from Stun harmless. SendMessageUpwards lets a
    /// StunEffect on this object or a parent show the effect.
    /// </summary>
    public override void Stun()
    {
        if (!IsStunned)
        {
            gravity.enabled = false;
            IsStunned = true;
            SendMessageUpwards("ShowStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void UnStun()
    {
        if (IsStunned)
        {
            gravity.enabled = true;
            IsStunned = false;
            SendMessageUpwards("HideStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
