/*
 * Drags the active tool with the mouse, keeping the tool-to-mouse offset taken at the press, with
 * z set to 0.
 */
using UnityEngine;

public class TranslateGizmo : IGizmo
{
	Vector3 initialPosition = Vector3.zero;
	Vector3 initialOffset = Vector3.zero;

	public float InitialDistance
	{
		get { return initialDistance; }
	}
	void Awake()
	{
		OnButton0Clicked += HandleButton0;
		OnButton1Clicked += HandleButton1;
	}

	public void HandleButton0(MouseClickEvent mce)
	{
		Vector3 newPosition = Vector3.zero;
		
		Vector3 mouseWorldPosition = Camera.main.ScreenToWorldPoint (Input.mousePosition);
		mouseWorldPosition.z = 0;
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED) {
			initialPosition = mce.ActiveTool.transform.position;
			initialOffset = initialPosition - mouseWorldPosition;
		} 
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN) {
			newPosition = mouseWorldPosition - initialPosition + initialOffset;
		} 
		else
			return;

		// Within 120 px of the left, 80 px of the bottom, or off screen, the tool stays put.
		if (Input.mousePosition.x < 120 || Input.mousePosition.x > Screen.width || Input.mousePosition.y < 80 || Input.mousePosition.y > Screen.height)
		{
			return;
		}

		// Resolves to mouse + offset: a tool at (2,1) pressed at (0,0) and dragged to (1,1) ends
		// at (3,2).
		mce.ActiveTool.transform.position = initialPosition + newPosition;
		
	}

	public void HandleButton1(MouseClickEvent mce)
	{

	}
}
