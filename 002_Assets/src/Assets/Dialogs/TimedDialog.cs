/*
 * Shows a message window, optionally over an overlay and with a spinning indicator, that hides
 * itself after displayTime seconds. Calling setActive(true) runs Init, which loads the skin
 * styles, links the rects and restarts the Wait coroutine. Draw then builds the window on each GUI
 * pass, and DrawWindow draws the message and turns the indicator. When the wait ends, the dialog
 * deactivates and fires OnTimeExpire.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/**
 * Timed Dialog
 * 
 * used to display info to the user that will automatically go away after so many seconds.
 */

public class TimedDialog : MonoBehaviour, IDialogRenderer {

	/// <summary>
	/// Handlers are cleared once they run, so a subscriber is notified of at most one expiry.
	/// </summary>
	public event System.Action OnTimeExpire;

	public float rotationSpeed = 1f;
	public float displayTime;
	public Texture2D indicatorTexture;
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect messageRect;
	public ARRect indicatorRect;

	private float currentRotation;
	private GUIStyle subtitleStyle;
	private GUIStyle overlayStyle;
	private GUIStyle dialogStyle;
	private GUIStyle imageStyle;

	private bool dialogActive;
	private int depth = 0;
	private string message;
	private bool overlaid;
	private bool showIndicator;
	private bool titlebarEnabled = false;

	//Renderer Interface Implementation

	public int getDialogId() 
	{
		return 213;
	}

	public bool isActive()
	{
		return dialogActive;
	}

	public void setActive(bool active)
	{
		dialogActive = active;
		if(active)
		{
			Init ();
		}
		// Rotation restarts from zero on every activation and every deactivation.
		currentRotation = 0f;
	}

	public int getDepth()
	{
		return depth;
	}

	public void setDepth(int depth)
	{
		this.depth = depth;
	}

	public string getMessage()
	{
		return message;
	}
	
	public void setMessage(string message)
	{
		this.message = message;
	}

	public bool isOverlaid()
	{
		return overlaid;
	}
	
	public void setOverlaid(bool overlaid)
	{
		this.overlaid = overlaid;

	}

	public bool isShowIndicator() {
		return showIndicator;
	}

	public void setShowIndicator(bool showIndicator) {
		this.showIndicator = showIndicator;
	}

	public bool isTitlebarEnabled()
	{
		return titlebarEnabled;
	}

	public void setTitlebarEnabled(bool titlebarEnabled)
	{
		this.titlebarEnabled = titlebarEnabled;
	}

	//Init

	/**
	 * initializes the screen
	 */
	private void Init()
	{

		// Stopping earlier coroutines restarts the timer on reactivation, so an older Wait cannot
		// hide the new message early.
		StopAllCoroutines ();

		subtitleStyle = DialogManager.Instance.dialogSkin.FindStyle("MiddleCenterText");
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		imageStyle = DialogManager.Instance.dialogSkin.FindStyle("Image");

		dialogRect.parent = overlayRect;
		messageRect.parent = dialogRect;
		indicatorRect.parent = dialogRect;

		GUIStyle indicator = DialogManager.Instance.dialogSkin.FindStyle("LoadingIndicator");
		if(indicator != null && indicator.normal.background != null)
		{
			// If the skin's LoadingIndicator style has a background, it replaces the texture set
			// on the component.
			indicatorTexture = indicator.normal.background;
		}

		StartCoroutine(Wait());
	}

	//Render
	/**
	 * renders this screen
	 */
	public void Draw()
	{
		GUI.depth = getDepth();

		if(isOverlaid())
		{
			if(titlebarEnabled)
			{
				// With the title bar on, the overlay is 400 high instead of 480, and overlayRect
				// is rewritten on every Draw.
				overlayRect.rect.height = 400;
			}
			else
			{
				overlayRect.rect.height = 480;
			}
			
			GUI.Window(getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty , overlayStyle);
		}
		else
		{
			GUI.Window(getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty , imageStyle);
		}

	}
	
	//Draws the actual window
	private void DrawWindow(int id)
	{
		Rect pos = dialogRect.GetRectAR();

		GUI.BeginGroup (pos, dialogStyle);
		
		pos = messageRect.GetRectAR();

		GUI.Label(pos, message, subtitleStyle);
		
		if(showIndicator)
		{
			pos = indicatorRect.GetRectAR();

			// Rotates all GUI drawing that follows by currentRotation degrees around the
			// indicator's centre; with rotationSpeed 1, the 91st call draws it at 90 degrees.
			GUIUtility.RotateAroundPivot(currentRotation, new Vector2(pos.x + (pos.width / 2), pos.y + (pos.height / 2)));

			GUI.DrawTexture(pos, indicatorTexture);
			currentRotation += rotationSpeed;

			// Resetting the matrix keeps the rotation off the rest of the GUI.
			GUI.matrix = Matrix4x4.identity;
		}

		GUI.EndGroup ();
	}

	public IEnumerator Wait()
	{
		yield return new WaitForSeconds(displayTime);

		setActive(false);

		// The handler is copied and the event cleared before invoking, so a handler that
		// subscribes again for the next showing is not wiped.
		System.Action onTimeExpire = OnTimeExpire;
		OnTimeExpire = null;

		if(onTimeExpire != null)
		{
			onTimeExpire();
		}
	}

	public void showDialog(Dictionary<string, object> data)
	{
		//do nothing
	}
}
