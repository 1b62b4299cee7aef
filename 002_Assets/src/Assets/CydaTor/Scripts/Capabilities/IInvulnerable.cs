/*
 * A contract with one method that makes a passed GameObject invulnerable, leaving how and for how
 * long to the implementer.
 */
using UnityEngine;

public interface IInvulnerable
{
	void MakeInvulnerable(GameObject go);
}
