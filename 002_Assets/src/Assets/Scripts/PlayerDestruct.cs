using UnityEngine;

/// <summary>
/// When the destruct power is used, the player will take this event
/// </summary>
[RequireComponent(typeof(OnDeathScript))]
public class PlayerDestruct : Destructable
{
    protected override void OnDestruct()
    {
        // RequireReceiver reports an error if no component on this object handles OnDeathGamePlay.
        gameObject.SendMessage("OnDeathGamePlay", SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// Undestruct does nothing for the player.
    /// </summary>
    protected override void OnUnDestruct()
    { }
}
