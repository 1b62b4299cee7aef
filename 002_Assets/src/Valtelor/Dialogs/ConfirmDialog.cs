/*
 * Draws a yes/no confirmation window and reports the result as a bool through onReponse: true for
 * the first button, false for the second. setActive(true) parents the rects and loads the skin
 * styles through the virtual Init. Draw opens the window on each GUI pass, so subclasses can
 * extend either step. Both buttons call ExecuteOnResponse before deactivating the dialog.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ConfirmDialog : MonoBehaviour, IDialogRenderer
{
	/// <summary>
	/// Receives true when button1 was pressed and false for button2.
	/// </summary>
	public delegate void ConfirmResponse(bool ok);
	
	public event ConfirmResponse onReponse;
	
	public ARRect overlayARRect;
	public ARRect dialogARRect;
	public ARRect dividerARRect;
	public ARRect messageARRect;
	public ARRect okButtonARRect;
	public ARRect cancelButtonARRect;
	
	public ARRect okButtonStackedARRect;
	public ARRect cancelButtonStackedARRect;
	
	public Texture2D dividerTexture;

	protected GUIStyle overlayStyle;
	protected GUIStyle dialogStyle;
	protected GUIStyle imageStyle;
	protected GUIStyle subtitleStyle;
	
	private bool dialogActive;	
	private int depth;
	private string title;
	private string message;
	private string button1;
	private string button2;
	private bool stackButtons;
	
	public int getDialogId()
	{
		return 202;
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
		// Runs on every call, including activation, so handlers must be added after
		// setActive(true). Handlers added before it are lost.
		onReponse = null;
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
	
	/// <summary>
	/// This property and the setter below write the same field, so either may be used.
	/// </summary>
	public string Button1
	{
		get{return button1;}
		set{button1 = value;}
	}

	public void setButton1(string button1)
	{
		this.button1 = button1;
	}
	
	public string Button2
	{
		get{return button2;}
		set{button2 = value;}
	}
	public void setButton2(string button2)
	{
		this.button2 = button2;
	}
	
	public bool StackButtons
	{
		get {return stackButtons;}
		set {stackButtons = value;}
	}
	public void setStackButtons(bool stackButtons)
	{
		this.stackButtons = stackButtons;
	}
	
	protected virtual void Init()
	{
		dialogARRect.parent = overlayARRect;
		dividerARRect.parent = dialogARRect;
		messageARRect.parent = dialogARRect;
		okButtonARRect.parent = dialogARRect;
		cancelButtonARRect.parent = dialogARRect;
		
		okButtonStackedARRect.parent = dialogARRect;
		cancelButtonStackedARRect.parent = dialogARRect;
		
		// All four styles come from DialogManager's shared skin and are used as they are, not
		// copied.
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		imageStyle = DialogManager.Instance.dialogSkin.FindStyle("Image");
		subtitleStyle = DialogManager.Instance.dialogSkin.FindStyle("Subtitle");
	}
	
	public virtual void Draw()
	{
		GUI.depth = getDepth();
		GUI.Window(getDialogId(), overlayARRect.GetRectAR(), ConfirmWindow, String.Empty, overlayStyle );
	}
	
	private void ConfirmWindow(int id)
	{
		GUI.BeginGroup(dialogARRect.GetRectAR(), title, dialogStyle);
		GUI.Label(messageARRect.GetRectAR(),message,subtitleStyle);
		
		Rect btnRect = okButtonARRect.GetRectAR();
		// The stacked layout replaces each button's rect with its stacked counterpart.
		if(stackButtons)
		{
			btnRect = okButtonStackedARRect.GetRectAR();
		}
		if(GUI.Button(btnRect,button1))
		{
			// The handler fires first, and setActive(false) then clears it. It therefore runs at
			// most once per press, and later showings need a new subscription.
			ExecuteOnResponse(true);
			setActive (false);
		}
		
		btnRect = cancelButtonARRect.GetRectAR();
		if(stackButtons)
		{
			btnRect = cancelButtonStackedARRect.GetRectAR();
		}
		if(GUI.Button(btnRect,button2))
		{
			ExecuteOnResponse(false);
			setActive (false);
		}
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Protected, so subclasses can raise the response too. It does nothing when no handler is
	/// subscribed.
	/// </summary>
	protected void ExecuteOnResponse(bool button)
	{
		if(onReponse != null)
		{
			onReponse(button);
		}	
	}
	public void showDialog(Dictionary<String, object> data)
	{
		
	}
}
