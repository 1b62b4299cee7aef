/*
 * Rotates the active tool around its centre while the gizmo grows to follow the pointer.
 * HandleButton0 records the starting state on press and works out an angle and a scale ratio on
 * each hold event. LateUpdate applies the ratio to the gizmo's scale until release restores it.
 */
using UnityEngine;

public class RotateGizmo : IGizmo 
{
	private float initialRotation = 0.0f;
	
	private Vector2 initialMousePosition = Vector2.zero;
	private Vector2 newMousePosition = Vector2.zero;
	
	private float ratio = 0f;
	private Vector3 initialScale	= Vector3.zero;
	private Vector3 initialBounds;

	private Vector3 originalScale;
	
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

		if (originalScale.x >= originalScale.y)
		{
			gizmoYScale = originalScale.x/originalScale.y;
		}
		else
		{
			gizmoXScale = originalScale.y/originalScale.x;
		}

		float multiplier = 1.5f;

		// Objects on layer 21 get a gizmo ten times the base size instead of 1.5 times.
		if (parent.layer == 21)
		{
			multiplier = 10f;
		}

		transform.localScale = new Vector3(gizmoXScale*multiplier, gizmoYScale*multiplier, 1f);

		transform.position = new Vector3(transform.position.x, transform.position.y, -originalScale.z*0.5f);
	}
	
	public void HandleButton0(MouseClickEvent mce)
	{
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED)
		{
			initialMousePosition = mce.MousePosition;
			newMousePosition = mce.MousePosition;

			initialRotation = mce.ActiveTool.transform.eulerAngles.z;
			initialScale = gameObject.transform.localScale;
			ratio = 0f;

			// The box collider's extents are world-space half-sizes. z is dropped because only the
			// x half-width is used later.
			BoxCollider gizmoCollider = gameObject.collider as BoxCollider;
			initialBounds = gizmoCollider.bounds.extents;
			initialBounds.z = 0;
		}
		else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN)
		{
			newMousePosition = mce.MousePosition;
		}
		else
		{
			// Any state other than press or hold restores the scale taken at press and zeroes
			// ratio, so LateUpdate leaves the scale alone.
			ratio = 0f;
			gameObject.transform.localScale = initialScale;
			return;
		}
		

		// The stored positions were updated above, before the angle is worked out, so each event
		// uses its own pointer position.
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
		Vector3 toolWorldPos = mce.ActiveTool.transform.position;
		
		Vector3 delta = new Vector3(newWorldScale.x - toolWorldPos.x,
									newWorldScale.y - toolWorldPos.y,
									0f);
		
		float mag = delta.magnitude;
		
		// The gizmo only grows once the pointer passes 90 percent of its initial half-width. With
		// extents.x 2, a pointer 4.5 units away gives 4.5 / 1.8 = 2.5, and nearer pointers get the
		// minimum of 1.
		float scale = mag / (initialBounds.x * 0.9f);
		
		ratio = Mathf.Max(1f, scale);
	}
	
	void LateUpdate()
	{
		if (ratio > 0) {
			gameObject.transform.localScale = new Vector3(ratio*initialScale.x, ratio*initialScale.y, initialScale.z);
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
