using UnityEngine;

/// <summary>
/// My touch implements the properties of Touch so that it can be used to implement the virtual properties.
/// </summary>
public class MyTouch
{
	/// <summary>
	/// Initializes a new instance of the <see cref="MyTouch"/> class.
	/// </summary>
	public MyTouch()
	{
	}
	
	/// <summary>
	/// Initializes a new instance of the <see cref="MyTouch"/> class from Touch.
	/// </summary>
	/// <param name='touch'>
	/// Touch.
	/// </param>
	public MyTouch(Touch touch)
	{
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
		phase = touch.phase;
	}
	
	/// <summary>
	/// Implicitly casts a Touch object to a MyTouch.
	/// </summary>
	/// <param name='obj'>
	/// Touch instance.
	/// </param>
	public static implicit operator MyTouch(Touch obj)
	{
		// Each conversion allocates a new copy; changes to it never flow back to the Touch.
		return new MyTouch(obj);
	}
	
	// properties
	
	/// <summary>
	/// The unique index for the touch.
	/// </summary>
	public int fingerId {get; set;}
	
	/// <summary>
	/// The position on the screen in pixel.
	/// </summary>
	public Vector2 position {get; set;}
	
	/// <summary>
	/// The position delta since last change.
	/// </summary>
	public Vector2 deltaPosition {get; set;}
	
	/// <summary>
	/// The time delta since last change.
	/// </summary>
	public float deltaTime {get; set;}
	
	/// <summary>
	/// Describes the touch phase.
	/// </summary>
	public TouchPhase phase {get; set;}
}
