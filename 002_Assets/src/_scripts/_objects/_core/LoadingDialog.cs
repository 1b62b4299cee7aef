/*
 * Renders a loading box through Unity's immediate-mode GUI: a message label and, optionally, a
 * texture that turns a little further on every draw call. Callers set the message, depth and flags
 * through the setters, then call setActive(true). That call fetches styles from DialogManager's
 * skin and links the layout rects before Draw runs. Draw picks the window style and overlay height
 * from the overlaid and titlebar flags, and DrawWindow lays out the inner group.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoadingDialog : MonoBehaviour, IDialogRenderer {

	public Texture2D indicatorTexture;
	
	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect messageRect;
	public ARRect indicatorRect;
	public Vector2 initPos;
		
	public float rotationSpeed = 1f;
	
	// instance
	private float currentRotation;
	private GUIStyle subtitleStyle = null;
	private GUIStyle overlayStyle = null;
	private GUIStyle dialogStyle = null;
	private GUIStyle imageStyle = null;
	
	private bool dialogActive;
	private int depth;
	private string message;
	private bool overlaid;
	private bool showIndicator;
	private bool titlebarEnabled;
	
	/*-------------------------------------------------------------------------*/
	/* Interface
	/*-------------------------------------------------------------------------*/
	public int getDialogId() {
		return 213;
	}
	
	public bool isActive() {
		return dialogActive;
	}
	
	/// <summary>
	/// Init runs only on activation, so styles are fetched before the first Draw that follows. The
	/// rotation is reset on both activation and deactivation, so the indicator starts from zero
	/// each time it is shown.
	/// </summary>
	public void setActive( bool active ) {
		dialogActive = active;
		if ( active ) Init();
		currentRotation = 0;
	}
	
	public int getDepth() {
		return depth;
	}
	
	public void setDepth( int depth ) {
		this.depth = depth;
	}
	
	public string getMessage() {
		return message;
	}
	
	public void setMessage( string message ) {
		this.message = message;
	}

	public bool isOverlaid() {
		return overlaid;
	}
	
	public void setOverlaid( bool overlaid ) {
		this.overlaid = overlaid;
	}
	
	public bool isShowIndicator() {
		return showIndicator;
	}
	
	public void setShowIndicator (bool showIndicator) {
		this.showIndicator = showIndicator;
	}
	
	public bool isTitlebarEnabled () {
		return titlebarEnabled;
	}
	
	public void setTitlebarEnabled (bool titlebarEnabled) {
		this.titlebarEnabled = titlebarEnabled;
	}
	
	/*-------------------------------------------------------------------------*/
	/* Instance
	/*-------------------------------------------------------------------------*/
	private void Init() {
		subtitleStyle = DialogManager.Instance.dialogSkin.FindStyle("Subtitle");
		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		imageStyle = DialogManager.Instance.dialogSkin.FindStyle("Image");
		GUIStyle indStyle = DialogManager.Instance.dialogSkin.FindStyle("LoadingIndicator");
		// The skin's LoadingIndicator background replaces the inspector texture only when both the
		// style and its background exist; otherwise indicatorTexture keeps its assigned value.
		if (indStyle != null && indStyle.normal.background != null) {
			indicatorTexture = indStyle.normal.background;
		}
		
		// Sets the parent links every activation so the chain runs overlay, then dialog, then
		// message and indicator.
		dialogRect.parent = overlayRect;
		messageRect.parent = dialogRect;
		indicatorRect.parent = dialogRect;
	}
	
	
	private void Update() {
	}
	
	public void Draw()
	{
		GUI.depth = getDepth();
		// Overlaid mode writes the height straight into overlayRect.rect before GetRectAR on every
		// draw: 400 with a titlebar, 480 without. Non-overlaid mode draws with imageStyle and
		// leaves the height as it is.
		if ( overlaid ) 
		{
			if (titlebarEnabled)
			{
				overlayRect.rect.height = 400;
			}
			else
			{
				overlayRect.rect.height = 480;
			}
			GUI.Window( getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty, overlayStyle );
		}
		else
			GUI.Window( getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty, imageStyle );
	}
	
	private void DrawWindow( int id )
	{
		Rect r;
		if ( overlaid ) {
			r = dialogRect.GetRectAR();
			GUI.BeginGroup( r, dialogStyle );
		}
		else
		{
			// Non-overlaid mode positions the dialog with initPos and also draws the group in
			// imageStyle instead of dialogStyle.
			r = dialogRect.GetRectAR(initPos);
			GUI.BeginGroup( r, imageStyle );	
		}
			r = messageRect.GetRectAR();
			GUI.Label( r, message, subtitleStyle );
			if (showIndicator)
			{
				r = indicatorRect.GetRectAR();
				// Rotates about the indicator's centre; for example, x 10 and width 40 give a
				// pivot x of 30. The angle grows by rotationSpeed per GUI call, so the visible
				// speed follows how often OnGUI runs.
				GUIUtility.RotateAroundPivot(currentRotation, new Vector2((r.x + r.width / 2), (r.y + r.height / 2)));
				GUI.DrawTexture(r, indicatorTexture);
				currentRotation += rotationSpeed;
				// Restores the identity matrix so later GUI drawing is not rotated.
				GUI.matrix = Matrix4x4.identity;
			}
		GUI.EndGroup();
	}
	
	public void showDialog( Dictionary<string,object> data ) {}
}
