/*
 * A contract with a single method that returns a Vector3 firing offset, which the implementer
 * computes.
 */
using UnityEngine;

public interface ILocalFirer
{
	Vector3 GetFiringOffset();
}
