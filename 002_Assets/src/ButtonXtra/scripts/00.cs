/*
 * These are shared UI enums for aspect-ratio preservation, a three-way comparison qualifier, nine
 * anchor alignments and the X, Y and Z axes.
 */
using UnityEngine;

public enum PreserveAR
{
	NONE,WIDTH,HEIGHT
}

public enum QUALIFY
{
	SAME, OPPOSITE, DIFFERENT		
}

public enum Alignment
{
	TOP_LEFT, TOP_RIGHT, TOP_CENTER,
	BOTTOM_LEFT, BOTTOM_RIGHT, BOTTOM_CENTER,
	MIDDLE_LEFT, MIDDLE_CENTER, MIDDLE_RIGHT
}

public enum AxisType
{
	X_AXIS, Y_AXIS, Z_AXIS
}
