/*
 * Lets the player set an initial direction and strength around the active tool. Pressing fixes a
 * reference direction, and dragging turns the pointer's angle and distance into Rotation and
 * ratio. Releasing writes them to the tool's InitialDirectionScript, and LateUpdate shows them by
 * turning and scaling the gizmo.
 */
using UnityEngine;

public class InitialRotateScaleGizmo : IGizmo 
{
	private Vector2 initialMousePosition = Vector2.zero;
	private Vector2 newMousePosition = Vector2.zero;
	
	public float ratio = 0f;
	private float rotation = 0f;
    public float baseRotation = 0f;
    private float currentRotation = 0f;

    public int scaleMagnitude = 2;

    public float Rotation
    {
        get { return rotation; }
        set { rotation = value; }
    }
	
	void Awake()
	{
		OnButton0Clicked += HandleButton0;
        OnButton1Clicked += HandleButton1;
	}

    void Start()
    {
        SendMessageUpwards("InitInitialRotateScaleGizmo", this, SendMessageOptions.DontRequireReceiver);
        currentRotation = 0f;
        Rotation = baseRotation + currentRotation;
    }
	
	public void HandleButton0(MouseClickEvent mce)
	{
        Rotation = baseRotation + currentRotation;
		
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
		{
			initialMousePosition = Camera.main.WorldToScreenPoint(mce.ActiveTool.transform.position);
			// The reference point is 10 pixels right of the tool on screen, so angles are measured
			// from the screen's positive x axis.
			initialMousePosition.x += 10;
			newMousePosition = mce.MousePosition;
			ratio = 0f;
		    currentRotation = 0f;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
		{
			newMousePosition = mce.MousePosition;
			UpdateInput(mce);
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.RELEASED)
		{
            InitialDirectionScript dir = mce.ActiveTool.GetComponent<InitialDirectionScript>();
            if (dir != null) {
                // ratio is 0 here if the button was released with no DOWN event after the press.
                dir.magnitude = ratio;
                dir.rotation = Rotation;
            } else {
                Debug.LogError("Active tool does not have the InitialDirectionScript script. Please attach the script to properly use this gizmo.");
            }
		}
		else
		{
			// Any other state zeroes ratio, so LateUpdate stops rescaling the gizmo.
			ratio = 0f;
			return;
		}
	}
	
	private void UpdateInput(MouseClickEvent mce)
	{
		Vector2 position = Camera.main.WorldToScreenPoint(mce.ActiveTool.transform.position);
		
		Vector2 originalDirection = initialMousePosition - position;
		
		if (originalDirection.sqrMagnitude != 0)
			{ originalDirection.Normalize(); }
		
		Vector2 newDirection = newMousePosition - position;
		if (newDirection.sqrMagnitude != 0)
			{ newDirection.Normalize(); }
		
		// Clamping keeps rounding error from pushing Acos out of range, and the sign of the 2D
		// cross product gives the turn direction. For example, reference (1, 0) and pointer
		// direction (0, 1) give dot 0, an angle of 90 degrees and a cross product of 1, so the
		// result is +90.
		float cosResult = Vector2.Dot(originalDirection, newDirection);
		cosResult = Mathf.Clamp(cosResult, -1f, 1f);
		float angle = Mathf.Acos(cosResult);
		float sign = Mathf.Sign(originalDirection.x * newDirection.y - originalDirection.y * newDirection.x);
		currentRotation = Mathf.RoundToInt(angle * Mathf.Rad2Deg * sign);
		Rotation = baseRotation + currentRotation;
		
		Vector3 newWorldScale	= Camera.main.ScreenToWorldPoint(newMousePosition);
		Vector3 toolWorldPos = mce.ActiveTool.transform.position;
		
		Vector3 delta = new Vector3(newWorldScale.x - toolWorldPos.x,
									newWorldScale.y - toolWorldPos.y,
									0f);
		
		float mag = delta.magnitude;
		
		float scale = mag / scaleMagnitude;
		
		// ratio is the pointer's world distance from the tool divided by scaleMagnitude, held
		// between 4 and 10. At distance 12 with scaleMagnitude 2 it is 6.
		ratio = Mathf.Clamp(scale, 4f, 10f);
	}

    void LateUpdate() {
        if (ratio > 0) {
            // With ratio 6 and scaleMagnitude 2, the gizmo's local scale is 3.
            float relativeScale = ratio / scaleMagnitude;
            gameObject.transform.localScale = new Vector3(relativeScale, relativeScale, 1f);
        }
        
        if (Rotation != 0) {
            Vector3 newRotation = new Vector3(0f, 0f, Rotation);

            transform.eulerAngles = newRotation;
        }

        Debug.Log(string.Format("R: {0} B: {1} C: {2}", Rotation, baseRotation, currentRotation));
    }

    public void HandleButton1(MouseClickEvent mce)
    {
    }

    public void DeleteGizmo()
    {
        Destroy(gameObject);
    }
}
