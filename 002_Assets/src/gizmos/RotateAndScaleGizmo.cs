/*
 * Rotates the active tool by the angle the pointer sweeps around it since the press. Instead of
 * scaling anything itself, it reports the pointer's distance to the parent as a value from 0 to 1
 * in an ApplyScaleMapping message. Start sizes the gizmo using the parent's recorded initial
 * scale.
 */
using UnityEngine;

public class RotateAndScaleGizmo : IGizmo 
{
	private float initialRotation = 0.0f;
	
	public float minScale = 1f;
	public float maxScale = 2f;
	
	public float a = 6f;
	public float b = 0.2f;
	
	private float ratio = 1f;
	
	private Vector3 originalScale;
	private Vector2 initialMousePosition = Vector2.zero;
	
	private Vector2 newMousePosition = Vector2.zero;
	
	void Awake()
	{
		OnButton0Clicked += HandleButton0;
		OnButton1Clicked += HandleButton1;
	}
	
	// Use this for initialization
	void Start () 
	{
		GameObject parent = transform.parent.gameObject;
		GizmoHelper gizmoHelper = parent.GetComponent<GizmoHelper>();
		originalScale = gizmoHelper.initialScale;

		float gizmoXScale = 1f;
		float gizmoYScale = 1f;

		if (originalScale.x >= originalScale.y) {
			gizmoYScale = originalScale.x / originalScale.y;
		} else {
			gizmoXScale = originalScale.y / originalScale.x;
		}
		// The shorter axis is stretched by the parent's aspect ratio, so the gizmo comes out
		// square in world space once the parent's scale applies.
		transform.localScale = new Vector3(gizmoXScale * 1.5f, gizmoYScale * 1.5f, 1f);
		transform.position = new Vector3(transform.position.x, transform.position.y, -originalScale.z * 0.5f);
	}
	
	public void HandleButton0(MouseClickEvent mce)
	{
		// Angle and scale use the mouse positions stored by earlier events; the state branch below
		// updates them afterwards.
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
			Vector3 newRotation = new Vector3(0f, 0f, initialRotation + rotation);

			mce.ActiveTool.transform.eulerAngles = newRotation;
		}
		
		Vector3 newWorldScale	= Camera.main.ScreenToWorldPoint(newMousePosition);
		Vector3 toolWorldPos    = mce.ActiveTool.transform.position;
		
		Vector3 delta = new Vector3(newWorldScale.x - toolWorldPos.x,
									newWorldScale.y - toolWorldPos.y,
									0f);
		
		float mag = delta.magnitude;
		
		// With the defaults a = 6 and b = 0.2, a pointer 6 units away gives 1.2. The clamp then
		// keeps ratio between 1 and 2.
		float scale = mag/a + b;

		ratio = Mathf.Clamp(scale, minScale, maxScale);
		
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
		{
			initialMousePosition = mce.MousePosition;
			newMousePosition = mce.MousePosition;
			
			initialRotation = mce.ActiveTool.transform.eulerAngles.z;
			
			ratio = 1f;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
		{
			gameObject.transform.position = new Vector3(gameObject.transform.position.x,
														gameObject.transform.position.y,
														-originalScale.z * 0.5f);

			newMousePosition = mce.MousePosition;

			if (ratio != 0)
			{
				// The ratio is mapped onto the min..max range, so ratio 1.5 with minScale 1 and
				// maxScale 2 sends 0.5. If the parent has no receiver, the message is dropped
				// without error.
				transform.parent.SendMessage("ApplyScaleMapping", (ratio - minScale) / (maxScale - minScale), SendMessageOptions.DontRequireReceiver);
			}
			
		}
		else
		{
			ratio = 1f;
			return;
		}		
	}
	
	void LateUpdate()
	{
	}
	
	
	public void HandleButton1(MouseClickEvent mce)
	{
	}

	public void DeleteGizmo()
	{
		Destroy(gameObject);
	}
}
