/*
 * Turns a button-0 drag around the active tool into a rotation and a scale ratio, applies both to
 * this gizmo and passes them to the tool via UpdateAngle and UpdateMagnitude. A TRIGGERED press
 * records the start position, and each DOWN event records the new position and runs UpdateInput.
 * Start reads the parent's GizmoHelper initial scale, which AdjustScale uses on every resize.
 * LateUpdate reapplies the scale and rotation every frame.
 */
using System;
using UnityEngine;

public class ThrowRotateScaleGizmo : IGizmo
{
	public float ratio;
	private float rotation;
	public float baseRotation;
	private float currentRotation;
	Vector3 originalScale;
	Vector3 myScale;
	/// <summary>
	/// Screen positions of the press and of the latest drag; their angle around the tool's screen
	/// point gives the rotation.
	/// </summary>
	private Vector2 initialMousePosition = Vector2.zero;
	private Vector2 newMousePosition = Vector2.zero;

	public float minScale = 1.0f;
	public float maxScale = 2.0f;

	/// <summary>
	/// The scale ratio is distance / a + b: with 6 and 0.2, a mouse 6 world units from the tool
	/// gives 1.2, then it is clamped to minScale..maxScale.
	/// </summary>
	public float a = 6.0f;
	public float b = 0.2f;
	public float Rotation
	{
		get { return rotation; }
		set { rotation = value; }
	}
	public bool isClamped=true;

	void Awake()
	{
		OnButton0Clicked += HandleButton0;
		OnButton1Clicked += HandleButton1;
	}

	void Start()
	{
		isClamped = true;
		originalScale = transform.parent.gameObject.GetComponent<GizmoHelper>().initialScale;
		SendMessageUpwards("InitThrowRotateScaleGizmo", this, SendMessageOptions.DontRequireReceiver);
		currentRotation = 0.0f;
		ClampRotation();
		AdjustScale(1.0f);
		transform.position = new Vector3(transform.position.x, transform.position.y, -originalScale.z * 0.5f);
	}

	void AdjustScale(float mod)
	{
		float x = 1.0f;
		float y = 1.0f;
		if (originalScale.x >= originalScale.y) {
			y = originalScale.x/originalScale.y;

		} else {
			x = originalScale.y/originalScale.x;
			
		}
		// For an original scale of 4 by 2, y becomes 2 and x stays 1, so a mod of 1 gives a local
		// scale of 1.5 by 3.
		transform.localScale=new Vector3(x*1.5f*mod, y*1.5f*mod,1.0f);
	}
	
	void UpdateInput(MouseClickEvent mce)
	{
		Vector2 screenPos = Camera.main.WorldToScreenPoint(mce.ActiveTool.transform.position);
		Vector2 vector1 = initialMousePosition - screenPos;
		Vector2 vector2 = newMousePosition - screenPos;
		
		// Normalize to ignore distance (ie. same vectors)
		if (vector1.sqrMagnitude != 0)
			vector1.Normalize();
		if (vector2.sqrMagnitude != 0)
			vector2.Normalize();
		
		// Vector2.Angle is 0..180, and a negative cross z flips it, so a drag from right (1,0) to
		// down (0,-1) gives 90, then 270.
		currentRotation = Vector2.Angle(vector1, vector2);
		
		// Angle is smaller than 180 deg, determines direction
		Vector3 dir = Vector3.Cross(vector1, vector2);
		if (dir.z < 0)
			currentRotation = 360 - currentRotation;

		ClampRotation();
		

		Vector3 newMousePos = Camera.main.ScreenToWorldPoint(newMousePosition);
		Vector3 toolPos = mce.ActiveTool.transform.position;

		Vector3 vector = new Vector3(newMousePos.x - toolPos.x, newMousePos.y - toolPos.y, 0);
		
		float dist = vector.magnitude;

		float newDist = (dist / a) + b;

		ratio=Mathf.Clamp(newDist, minScale, maxScale);
		if (ratio!=0) {
			AdjustScale(ratio);
			mce.ActiveTool.SendMessage("UpdateMagnitude", ratio);
		}
		Vector3 newRot = new Vector3(0, 0, Rotation);
		transform.eulerAngles = newRot;
		mce.ActiveTool.SendMessage("UpdateAngle", Rotation);
	}

	
	public void HandleButton0(MouseClickEvent mce)
	{
		if (mce.CurrentState == MouseClickEvent.MouseState.TRIGGERED) {
			initialMousePosition=mce.MousePosition;
			newMousePosition=mce.MousePosition;
		} else if (mce.CurrentState == MouseClickEvent.MouseState.DOWN) {
			gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -originalScale.z * 0.5f);
			newMousePosition=mce.MousePosition;
			UpdateInput(mce);
		} else
			return;
	}

	void LateUpdate()
	{
		if (ratio != 0) {
			AdjustScale(ratio);
		}
		Vector3 newRot = new Vector3(0, 0, Rotation);
		transform.eulerAngles = newRot;
	}
	public void HandleButton1(MouseClickEvent mce)
	{

	}
	public void DeleteGizmo()
	{
		Destroy(this.gameObject);
	}


	/// <summary>
	/// Keeps baseRotation + currentRotation in 0..180: below 0 or between 270 and 360 snaps to 0,
	/// and between 180 and 270 snaps to 180; exactly 180 or 270 pass unchanged.
	/// </summary>
	void ClampRotation()
	{
		if (isClamped)
		{
			float desiredRotation = currentRotation + baseRotation;
			if (desiredRotation < 0)
			{
				currentRotation = -baseRotation;
			}
			else if (desiredRotation > 180 && desiredRotation < 270)
			{
				currentRotation = 180- baseRotation;
			}
			else if (desiredRotation > 270 && desiredRotation < 360)
			{
				currentRotation = -baseRotation;
			}
		}
		Rotation = baseRotation + currentRotation;
	}

}
