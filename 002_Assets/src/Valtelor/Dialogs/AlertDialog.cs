/*
 * Shows a modal message window with a title, a scrolling message and one ok button.
 * setActive(true) sets the rect parents and styles, then hooks RenderMessage into the
 * ScrollViewer. Draw opens the window on each GUI pass, and DrawWindow lays out the group, renders
 * the viewer and handles the button. Update forwards each frame to the viewer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AlertDialog : MonoBehaviour, IDialogRenderer 
{
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect dividerRect;
	public ARRect subtitleRect;
	public ARRect buttonRect;
	public Texture2D dividerTexture;

	public event Action onConfirmPressed;

	GUIStyle titleStyle;
	GUIStyle subtitleStyle;
	GUIStyle overlayStyle;
	GUIStyle dialogStyle;

	public ScrollViewer viewer;

	private string currentMsg;
	
	private bool dialogActive;
	private int depth;
	private string title;
	private string message;

	public int getDialogId()
	{
		return 201;
	}
	
	public bool isActive()
	{
		return dialogActive;
	}
	
	public void setActive(bool active)
	{
		dialogActive = active;
		if (active) 
		{
			// Clearing before subscribing stops repeated activations from adding RenderMessage
			// more than once.
			Init ();
			viewer.ClearRenderingEvents();
			viewer.onRenderList += RenderMessage;
		}
		else
		{
			viewer.ClearRenderingEvents();
		}
	}
	
	public int getDepth()
	{
		return depth;
	}
	
	public void setDepth(int depth)
	{
		this.depth = depth;
	}
	
	public string getTitle()
	{
		return title;
	}
	
	public void setTitle(string title)
	{
		this.title = title;
	}
	
	public string getMessage()
	{
		return message;
	}
	
	public void setMessage(string message)
	{
		this.message = message;
	}
	
	private void Init()
	{
		dialogRect.parent = overlayRect;
		dividerRect.parent = dialogRect;
		subtitleRect.parent = dialogRect;
		buttonRect.parent = dialogRect;
		
		viewer.scrollARRect.parent = dialogRect;
		// This is a copy of the skin style, so changing its alignment leaves the shared Subtitle
		// style in the skin untouched.
		subtitleStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("Subtitle"));
		subtitleStyle.alignment = TextAnchor.UpperCenter;
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
	}
	
	public void Draw()
	{
		GUI.depth = getDepth();
		GUI.Window(getDialogId(), overlayRect.GetRectAR(), DrawWindow, String.Empty, overlayStyle );
	}
	
	private void DrawWindow(int id)
	{
		Rect rect = dialogRect.GetRectAR();
		GUI.BeginGroup (rect, this.title, dialogStyle);
		rect = dividerRect.GetRectAR();
		viewer.Render();
		rect = buttonRect.GetRectAR();
		if(GUI.Button(rect, "ok"))
		{
			// Deactivates first, then fires the handler once and drops all subscribers, so each
			// showing needs its own subscription.
			setActive (false);
			
			if(onConfirmPressed != null)
				onConfirmPressed();

			onConfirmPressed = null;
		}
		GUI.EndGroup ();
	}
	
	private void Update()
	{
		viewer.Update();
	}


	private void RenderMessage()
	{
		// Laid out by GUILayout inside the viewer's list and stretched to the full width.
		GUILayout.Label (getMessage (), subtitleStyle, GUILayout.ExpandWidth (true));
	}
	public void showDialog(Dictionary<String, object> data)
	{
	
	}
}
