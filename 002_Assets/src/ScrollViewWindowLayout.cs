using UnityEngine;

/// <summary>
/// Represents a layout that contains a ScrollViewLayoutItem. This class does not handle input.
/// </summary>
public class ScrollViewWindowLayout : BaseLayout {
	
	/// <summary>
	/// The window to set in the center of the screen.
	/// </summary>
	public WindowLayoutItem window;
	
	/// <summary>
	/// Items encompassing the ScrollView list. Do not supply labels as these will be dynamically created.
	/// </summary>
	public ScrollViewLayoutItem scrollViewer;
	
	// Use this for initialization
	void Start () {
		InitLayoutItems();
	}
	
	// Update is called once per frame
	void Update () {
		
		// The viewer updates once per frame, separate from drawing.
		if(scrollViewer != null)
		{
			scrollViewer.viewer.Update();
		}
	}
	
	/// <summary>
	/// GUI.skin applies only within the current OnGUI call, so it is set on every call.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		
		this.window.Render();
	}
	
	public override void InitARRects ()
	{
	}

	public override void InitStyles ()
	{
	}

	public override void InitLayoutItems ()
	{
		// Initialize Styles
		window.InitStyles(MenuManager.Instance.menuSkin); // do ALL initialization here!
		scrollViewer.InitStyles(MenuManager.Instance.menuSkin);
		
		window.AddChild(scrollViewer);
	}
}
