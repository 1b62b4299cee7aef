// Stand-in of the Unity engine: the enums the project's scripts name, with only the values they use. Not Unity's code.
namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public enum TextAnchor
	{
		UpperLeft = 0,
		UpperCenter = 1,
		MiddleLeft = 3,
		MiddleCenter = 4,
		MiddleRight = 5
	}

	public enum ScaleMode
	{
		ScaleAndCrop = 1,
		ScaleToFit = 2
	}

	public enum TextureFormat
	{
		RGB24 = 3,
		RGBA32 = 4,
		ARGB32 = 5
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public enum KeyCode
	{
		Return = 13,
		KeypadEnter = 271,
		F5 = 286,
		F11 = 292
	}

	public enum LogType
	{
		Error = 0,
		Assert = 1,
		Warning = 2,
		Log = 3,
		Exception = 4
	}

	public enum ImagePosition
	{
		ImageOnly = 2
	}

	public enum TextClipping
	{
		Clip = 1
	}

	public enum EventType
	{
		Repaint = 7
	}

	public enum PrimitiveType
	{
		Cube = 3
	}

	public enum NetworkReachability
	{
		NotReachable = 0
	}

	public enum iPhoneNetworkReachability
	{
		NotReachable = 0
	}

	public enum DeviceType
	{
		Unknown = 0
	}
}
