/// <summary>
/// This file holds input event kinds, mouse buttons and axes, rotation modes, six box sides, and
/// TTSQueueMode's Flush or Add. INVALID is 0, so a default InputType is invalid.
/// </summary>
public enum InputType
{
	INVALID,
	RELEASED,
	PRESSED,
	MOVED,
	UNPRESSED,
	TRIGGERED,
	EVENT
}
	
public enum MouseButton
{
	LeftButton,
	MiddleButton,
	RightButton,
	ScrollWheel,
	XButton1,
	XButton2,
	X,
	Y,
	MouseMove
}
	
public enum ROTATION_TYPE
{
	NONE,
	LOCKED,
	RELATIVE
}
		

public enum Side { 
	TOP,
	BOTTOM,
	LEFT,
	RIGHT,
	BACK,
	FRONT
}
		
		
public enum TTSQueueMode {
	Flush,
	Add
}	
