/*
 * Shows a titled dialog with a vertical list of buttons inside a ScrollViewer, each name paired by
 * index with an Action. Awake hooks RenderButtons to the viewer's onRenderList, so viewer.Render()
 * inside the window draws the buttons. Callers set the names, actions and title, then call
 * setActive(true). A button click or the optional cancel X closes the dialog. The lists are not
 * cleared at once but flagged and emptied in the next Update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultibuttonDialog : MonoBehaviour, IDialogRenderer
{
	public ARRect overlayARRect;
    public ARRect dialogARRect;
    public ARRect buttonARRect;
    public ARRect cancelXARRect;
	
	private GUIStyle overlayStyle;
	private GUIStyle dialogStyle;
	private GUIStyle cancelXStyle;
	
	
	public float rowSpacing = 5f;
	
	public List<string> buttonNames = new List<string>();
	private List<Action> buttonActions = new List<Action>();
	
	public ScrollViewer viewer;
	
	private bool flushButtons;
	
	/*-------------------------------------------------------------------------*/
	/* Interface
	/*-------------------------------------------------------------------------*/
	private bool dialogActive;
	private int depth;
	private string title;
	private bool displayCancelX;
	
	public int getDialogId() {
		return 244;
	}
	
	public bool isActive() {
		return dialogActive;
	}
	
	public void setActive( bool active ) {
		dialogActive = active;
		if ( active ) 
		{
			Init();
		}
		else
		{
			// Clearing is deferred to Update so the lists are not emptied during the GUI pass
			// whose button click closed the dialog.
			flushButtons = true;
		}
	}
	
	public int getDepth() {
		return depth;
	}
	
	public void setDepth( int depth ) {
		this.depth = depth;
	}
	
	public string getTitle() {
		return title;
	}
	
	public void setTitle( string title ) {
		this.title = title;
	}
	
	public void setDisplayCancelX (bool displayCancelX)
	{
		this.displayCancelX = displayCancelX;
	}
	
	/// <summary>
	/// Copies the array into a new list. Names pair with actions by index: extra names get no
	/// action, and extra actions are never reached.
	/// </summary>
	public void setButtonNames( string[] names ) {
		buttonNames = new List<string>( names );
	}
	
	public void setButtonActions( Action[] actions ) {
		buttonActions = new List<Action>( actions );
	}
	
	/*-------------------------------------------------------------------------*/
	/* Instance
	/*-------------------------------------------------------------------------*/
	void Awake()
	{
		// Subscribes once per component lifetime, so viewer must already be assigned when Awake
		// runs.
		viewer.onRenderList += RenderButtons;
	}
	
	private void Init() {
		dialogARRect.parent = overlayARRect;
		// The scroll area hangs off the dialog, and the scroll content and button template hang
		// off the scroll area.
		viewer.scrollARRect.parent = dialogARRect;
		viewer.scrollViewARRect.parent = viewer.scrollARRect;
		buttonARRect.parent = viewer.scrollARRect;
		cancelXARRect.parent = dialogARRect;
		
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle( "Overlay" );
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle( "Dialog" );
		cancelXStyle = DialogManager.Instance.dialogSkin.FindStyle("CancelXButton");
		// Cancels any pending flush, so buttons set for a reopen before the next Update are not
		// wiped.
		flushButtons = false;
	}
		
	public void Draw()
	{
		GUI.depth = getDepth();
		GUI.Window( getDialogId(), overlayARRect.GetRectAR(), MultiButtonWindow, string.Empty, overlayStyle );
	}
	
	private void MultiButtonWindow( int id )
	{
		Rect r = dialogARRect.GetRectAR();
		GUI.BeginGroup( r, title, dialogStyle);
			if (displayCancelX)
			{
				if (GUI.Button(cancelXARRect.GetRectAR(),string.Empty, cancelXStyle))
				{
					setActive(false);
				}
			}
		viewer.Render();
		GUI.EndGroup();
	}
	
	private void RenderButtons()
	{
		Rect r = buttonARRect.GetRectAR();
		// Caps the column and each button at the scroll view's width; the height of every button
		// comes from buttonARRect.
		GUILayout.BeginVertical(GUILayout.MaxWidth(viewer.scrollViewARRect.GetRectAR().width));
		GUILayout.FlexibleSpace();
		int len = buttonNames.Count;
		for(int i = 0; i < len; i++ )
		{
			string buttonStr = buttonNames[i];
			Action onClicked = null;
			// When there are fewer actions than names, the button still closes the dialog but
			// invokes nothing.
			if (i < buttonActions.Count)
				onClicked = buttonActions[i];
			if ( GUILayout.Button( buttonStr, GUILayout.MaxWidth(viewer.scrollViewARRect.GetRectAR().width), GUILayout.Height(r.height) ) )
			{
				// Deactivates before running the action, then breaks so no further buttons are
				// laid out in this pass.
				setActive (false);
				if ( onClicked != null ) onClicked();
				break;
			}
			GUILayout.Space(rowSpacing);
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
	}
	
	private void Update() {
		viewer.Update();
		if (flushButtons)
		{
			buttonNames.Clear();
			buttonActions.Clear();
			flushButtons = false;
		}
	}
	
	public void showDialog( Dictionary<string,object> data ) {}
}
