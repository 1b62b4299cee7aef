/*
 * Declares a two-value acceleration enum, where POSITIVE is 0 and NEGATIVE is 1.
 */
using UnityEngine;

public enum Accelerations
{
	POSITIVE,NEGATIVE
}
