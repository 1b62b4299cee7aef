using UnityEngine;

/// <summary>
/// The effect the Powerful Principal leaves on the level while its stun lasts. EndStun removes it;
/// InitToolbar ends every stun when the level is reset.
/// </summary>
public class PrincipalStunEffect : MonoBehaviour
{
    public void EndStun()
    {
        Destroy(gameObject);
    }
}
