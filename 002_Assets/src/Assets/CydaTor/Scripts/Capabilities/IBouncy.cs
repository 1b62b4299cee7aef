/*
 * A contract for applying a bounce to a GameObject, given a direction vector and a float force.
 */
using UnityEngine;

public interface IBouncy
{
    void ApplyBounce(GameObject go, Vector3 dir, float force);
}
