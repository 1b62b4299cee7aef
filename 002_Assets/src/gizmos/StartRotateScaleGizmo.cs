/*
 * Sets the starting launch of the object tagged Respawn. Pressing snaps the camera to the start
 * and fixes a reference direction beside it, and dragging turns and scales this gizmo to show
 * angle and strength. Releasing saves both to PlayerPrefs and starts play through the InitToolbar
 * found in Start.
 */
using UnityEngine;

public class StartRotateScaleGizmo : IGizmo 
{
	private Vector2 initialMousePosition = Vector2.zero;
	private Vector2 newMousePosition = Vector2.zero;
	
	private float ratio = 0f;

    public int scaleMagnitude = 2;

    private InitToolbar initToolbar;
	
	void Awake()
	{
		OnButton0Clicked += HandleButton0;
        OnButton1Clicked += HandleButton1;
	}

    void Start()
    {
        initToolbar = (InitToolbar) InitToolbar.FindObjectOfType(typeof (InitToolbar));
    }

	
	public void HandleButton0(MouseClickEvent mce)
	{
		// Angle and ratio come from the positions stored by earlier events, so on release they
		// reflect the last DOWN position.
		Vector2 position = Camera.main.WorldToScreenPoint(mce.ActiveTool.transform.position);

		Vector2 originalDirection = initialMousePosition - position;
		Vector2 newDirection = newMousePosition - position;
		
		if (originalDirection.sqrMagnitude != 0)
		{ originalDirection.Normalize(); }
		if (newDirection.sqrMagnitude != 0)
		{ newDirection.Normalize(); }
		
		float cosResult = Vector2.Dot(originalDirection, newDirection);
		cosResult = Mathf.Clamp(cosResult, -1f, 1f);
		float angle = Mathf.Acos(cosResult);
		float sign = Mathf.Sign(originalDirection.x * newDirection.y - originalDirection.y * newDirection.x);
		float rotation = Mathf.RoundToInt(angle * Mathf.Rad2Deg * sign);
		
		if (rotation != 0)
		{
			// The rotation is absolute rather than added to a base, and it turns this gizmo, not
			// the tool.
			Vector3 newRotation = new Vector3(0f, 0f, rotation);

			transform.eulerAngles = newRotation;
		}
		
		Vector3 newWorldScale	= Camera.main.ScreenToWorldPoint(newMousePosition);
		Vector3 toolWorldPos = mce.ActiveTool.transform.position;
		
		Vector3 delta = new Vector3(newWorldScale.x - toolWorldPos.x,
									newWorldScale.y - toolWorldPos.y,
									0f);
		
		float mag = delta.magnitude;
		
		float scale = mag / scaleMagnitude;
		
		ratio = Mathf.Clamp(scale, 4f, 10f);

		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
		{
		    // RequireReceiver makes Unity log an error if the camera has no SnapToStart handler.
		    Camera.main.SendMessage("SnapToStart", SendMessageOptions.RequireReceiver);
            GameObject marble = GameObject.FindGameObjectWithTag("Respawn");
			initialMousePosition = Camera.main.WorldToScreenPoint(marble.transform.position);
			// The reference point is 10 pixels right of the Respawn object on screen, while angles
			// are measured around the active tool.
			initialMousePosition.x += 10;
			newMousePosition = mce.MousePosition;
			ratio = 0f;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
		{
			newMousePosition = mce.MousePosition;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.RELEASED)
		{
			// ratio was clamped to 4..10 above, so the saved magnitude always falls in that range.
			PlayerPrefs.SetFloat("StartingMagnitude", ratio);
			PlayerPrefs.SetFloat("StartingRotation", rotation);
			initToolbar.StartPlay();
		}
		else
		{
			ratio = 0f;
			return;
		}
	}
	
	void LateUpdate()
	{
		if (ratio > 0)
		{
			float relativeScale = ratio/scaleMagnitude;
			gameObject.transform.localScale = new Vector3(relativeScale,
														  relativeScale,
														  1f);
		}
	}

	public void HandleButton1(MouseClickEvent mce)
	{
	}

	public void DeleteGizmo()
	{
		Destroy(gameObject);
	}
}
