/// <summary>
/// This file holds enums for interpolation kinds, nine viewport regions and an AND/OR choice used
/// by DelIterMethod.
/// </summary>
public enum INTERPOLATION_TYPE
{ 
	LINEAR,
	CUBIC,
	CATMULL_ROM
}

public enum VIEWPORTS
{
	DEFAULT,
	UPPER,
	LOWER,
	LEFT,
	RIGHT,
	UL,
	UR,
	LL,
	LR
}

public enum DelIterMethod
{
	AND,
	OR
};
