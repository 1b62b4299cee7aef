/*
 * A contract for components that act on a passed GameObject through a single AccelerateObject
 * call.
 */
using UnityEngine;

public interface IAccelerate
{
    void AccelerateObject(GameObject go);
}
