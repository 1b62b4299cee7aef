using UnityEngine;

/// <summary>
/// By extending the Stunnable class, this script can be affected by the Stun power and can be Stunned and Unstunned.
/// This specific class disables pathing(Pathing script).
/// </summary>
[RequireComponent(typeof(Pathing))]
public class DeactivatePathing : Stunnable
{
    private Pathing pathing;
    // Use this for initialization
    void Start()
    {
        pathing = GetComponent<Pathing>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// This sends no ShowStunEffect, so stunning pathing alone shows no effect.
    /// </summary>
    public override void Stun()
    {
        if (!IsStunned)
        {
            pathing.enabled = false;
            IsStunned = true;
        }
    }

    public override void UnStun()
    {
        if (IsStunned)
        {
            pathing.enabled = true;
            IsStunned = false;
        }
    }
}
