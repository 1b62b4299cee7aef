using UnityEngine;

/// <summary>
/// Prevents the companion destruct from firing
/// </summary>
public class DeactivateFiring : Stunnable
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

    /// <summary>
    /// Only raises the flag; firing code has to check IsStunned. The guard keeps the effect from
    /// being shown twice.
    /// </summary>
    public override void Stun()
    {
        if (!IsStunned)
        {
            IsStunned = true;
            SendMessage("ShowStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }

    public override void UnStun()
    {
        if (IsStunned)
        {
            IsStunned = false;
            SendMessage("HideStunEffect", SendMessageOptions.DontRequireReceiver);
        }
    }
}
