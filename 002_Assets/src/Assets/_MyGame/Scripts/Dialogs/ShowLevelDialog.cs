/*
 * Shows a modal level card with a play button and a blank cancel button styled by
 * cancelButtonStyle. A caller supplies the level in currentResult and a handler in onPlay; play
 * passes the level to that handler once, then drops both and closes. setActive clears both on
 * every call, including activation, so they must be assigned after setActive(true).
 */
using UnityEngine;
using Valtelor;

public class ShowLevelDialog : MonoBehaviour, IDialogRenderer {
	
	public ARRect overlayARRect;
	public ARRect groupARRect;
	
	public ARRect dialogARRect;
	public ARRect titleARRect;
	public ARRect dividerARRect;
	public ARRect messageARRect;
	public ARRect okButtonARRect;
	public ARRect cancelButtonARRect;
	
	public GUIStyle cancelButtonStyle;
	
	public LevelResponse currentResult;
	
	public delegate void LevelDetailDelegate(LevelResponse levelData);
	public event LevelDetailDelegate onPlay;
	
	private GUIStyle overlayStyle;
	private GUIStyle dialogStyle;
	
	private bool dialogActive = false;
	private int depth = 0;
	
	// From IDialogRenderer
	public int getDialogId()
	{
		return (int)Dialogs.SHOW_LEVEL_DIALOG;
	}
	
	public bool isActive()
	{
		return dialogActive;
	}
	
	public void setActive(bool active)
	{
		dialogActive = active;
		if(active) {
			Init();
		}
		
		onPlay = null;
		currentResult = null;
	}
	
	public int getDepth()
	{
		return depth;
	}
	
	public void setDepth(int depth)
	{
		this.depth = depth;
	}
	// End IDialogRenderer
	
	void Init () {
		dialogARRect.parent = groupARRect;
		titleARRect.parent = dialogARRect;
		dividerARRect.parent = dialogARRect;
		messageARRect.parent = dialogARRect;
		okButtonARRect.parent = dialogARRect;
		cancelButtonARRect.parent = dialogARRect;
		
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
	}
	
	public void Draw()
	{
		GUI.depth = getDepth();
		GUI.Window(getDialogId(), overlayARRect.GetRectAR(), ConfirmWindow, string.Empty, overlayStyle);
	}
	
	void ConfirmWindow(int id)
	{
		// All parts are drawn in a group at groupARRect, which Init makes the dialog rect's
		// parent.
		GUI.BeginGroup(groupARRect.GetRectAR());
		
		GUI.Box(dialogARRect.GetRectAR(), string.Empty, dialogStyle);
		
		if (GUI.Button(okButtonARRect.GetRectAR(), "play"))
		{
			// When either the handler or the level is missing, play invokes nothing but still
			// closes the dialog.
			if(onPlay != null && currentResult != null)
				onPlay(currentResult);
			
			// Clear event listeners
			onPlay = null;
			currentResult = null;
			
			setActive(false);
		}
		
		if (GUI.Button(cancelButtonARRect.GetRectAR(), string.Empty, cancelButtonStyle))
		{
			setActive(false);
		}
		
		GUI.EndGroup();
	}

	public void showDialog(System.Collections.Generic.Dictionary<string, object> data)
	{}
}
