/*
 * Pans the main camera by dragging. HandleButton0 records the tool position and pointer offset on
 * press and turns later pointer movement into an inverted drag. It then clamps the target to the
 * zone from CalculateConstrainedZone and eases the camera toward it with SmoothDamp.
 */
using UnityEngine;

public class ConstrainedCameraGizmo : IGizmo
{

	private Vector3 initialPosition = Vector3.zero;
	private Vector3 initialOffset = Vector3.zero;
	public float smoothDampening = 0.1f;
	private Vector3 velocity = Vector3.zero;

    private InitToolbar initToolbar;

	void Start()
	{
	}

	void Awake()
	{
		OnButton0Clicked += HandleButton0;
	}

	// Update is called once per frame
	void Update()
	{
	}
	
	public void HandleButton0(MouseClickEvent mce)
	{
		Vector3 drag = Vector3.zero;
		Vector3 mouseCoord = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
		{
			initialPosition = mce.ActiveTool.transform.position;
			initialOffset = initialPosition - mouseCoord;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
		{
			// The drag is the pointer's world movement since the press. Negating x and y moves the
			// camera against the pointer, so the scene appears to follow it. On the press itself
			// the drag stays zero, so the target is the tool's recorded position.
			drag = mouseCoord - initialPosition + initialOffset;
			drag.x = -drag.x;
			drag.y = -drag.y;
		}
		else
		{
			return;
		}
		Rect constrainedZone = CalculateConstrainedZone();
		Vector3 newPosition = initialPosition + drag;
		
		if (newPosition.x > constrainedZone.xMax) {
			newPosition.x = constrainedZone.xMax;
		}
		if (newPosition.x < constrainedZone.xMin) {
			newPosition.x = constrainedZone.xMin;
		}
		if (newPosition.y > constrainedZone.yMax) {
			newPosition.y = constrainedZone.yMax;
		}
		if (newPosition.y < constrainedZone.yMin) {
			newPosition.y = constrainedZone.yMin;
		}
		newPosition.z = mce.ActiveTool.transform.position.z;

		if (mce.ActiveTool != null)
		{
			// velocity is a field because SmoothDamp carries it from call to call. Any remaining
			// motion cancels other camera panning.
			Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, newPosition, ref velocity, smoothDampening);
			if (velocity.magnitude > 0f){
				Camera.main.SendMessage("CancelPanning", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

    private Rect CalculateConstrainedZone() {
        if (initToolbar == null) {
            initToolbar = (InitToolbar) InitToolbar.FindObjectOfType(typeof (InitToolbar));
        }

        Vector3 widthStart = new Vector3(0, 0, 0);
        widthStart = Camera.main.ScreenToWorldPoint(widthStart);

        Vector3 widthEnd = new Vector3(Screen.width, Screen.height, 0);
        widthEnd = Camera.main.ScreenToWorldPoint(widthEnd);

        // The visible world extents are taken off the camera zone so the camera centre stays far
        // enough in that the view never leaves it. For example, a zone 40 wide with a 16-wide view
        // gives centres from x+8 to x+32.
        float zoneXExtents = widthEnd.x - widthStart.x;
        float zoneYExtents = widthEnd.y - widthStart.y;

        Rect cameraZone = initToolbar.getCameraZone();
        cameraZone.x += (zoneXExtents / 2f);
        cameraZone.y += (zoneYExtents / 2f);
        cameraZone.width = cameraZone.width - zoneXExtents;
        cameraZone.height = cameraZone.height - zoneYExtents;

        return cameraZone;
    }

}
