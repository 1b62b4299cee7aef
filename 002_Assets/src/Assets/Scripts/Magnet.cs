using UnityEngine;

/// <summary>
/// Pulls the player towards this object while the player is within range. The Stun ability switches it off
/// (DeactivateGravity disables this component).
/// </summary>
public class Magnet : MonoBehaviour
{
    public float radius = 10f;
    public float strength = 20f;

    void FixedUpdate()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (player == null || player.rigidbody == null)
        {
            return;
        }

        Vector3 pull = transform.position - player.transform.position;
        pull.z = 0f;
        float distance = pull.magnitude;
        if (distance > 0f && distance <= radius)
        {
            player.rigidbody.velocity += pull.normalized * strength * Time.fixedDeltaTime;
        }
    }
}
