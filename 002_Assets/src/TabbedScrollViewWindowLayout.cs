using UnityEngine;
using System.Collections.Generic;

public class TabbedScrollViewWindowLayout : ScrollViewWindowLayout, ILayoutItemType<TabLayoutItem> {
	
	public List<Vector2> dividerVerticalPositions = new List<Vector2>();
	public List<Vector2> dividerHorizontalPositions = new List<Vector2>();
	
	public TextureLayoutItem verticalDivider;
	public TextureLayoutItem horizontalDivider;
	
	public List<TabLayoutItem> tabs = new List<TabLayoutItem>();
	
	public ARRect tabAreaRect;
	public Rect debugArea;
  
    /// <summary>
    /// Lets FindLayoutItem&lt;TabLayoutItem&gt; search the tabs.
    /// </summary>
    List<TabLayoutItem> ILayoutItemType<TabLayoutItem>.Items
    {
        get
        {
            return tabs;
        }
    }

	// Use this for initialization
	void Start () {
		InitLayoutItems();
		// Set after InitLayoutItems. The window draws tabs and dividers through this callback,
		// inside its own coordinate space.
		this.window.OnWindowDraw = this.DrawTabsAndDividers;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(scrollViewer != null)
		{
			scrollViewer.viewer.Update();
		}
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		
		debugArea = tabAreaRect.GetRectAR();
		
		this.window.Render();
	}

	public override void InitARRects()
	{
	}

	public override void InitStyles()
	{
	}

	public override void InitLayoutItems()
	{
		// Initialize Styles
		window.InitStyles(MenuManager.Instance.menuSkin); // do ALL initialization here!
		scrollViewer.InitStyles(MenuManager.Instance.menuSkin);
		verticalDivider.InitStyles(MenuManager.Instance.menuSkin);
		horizontalDivider.InitStyles(MenuManager.Instance.menuSkin);
		
		// all dividers are rendered with DrawTabsAndDividers (the WindowFunction).
		
		window.AddChild(scrollViewer);
		
		// Dividers and tabs are not children of the window. Their rects hang off tabAreaRect, and
		// they are drawn only in DrawTabsAndDividers.
		verticalDivider.layoutRect.parent = tabAreaRect;
		horizontalDivider.layoutRect.parent = tabAreaRect;
		
		// Init layout styles
		foreach(TabLayoutItem tab in tabs)
		{
			// event handling for toggles
			tab.InitStyles(MenuManager.Instance.menuSkin);
			// On any change, every group 0 tab is cleared; the CurrentState setter then turns the
			// pressed tab back on.
			tab.layoutRect.parent = tabAreaRect;
			
			// We want to know when a tab changes state
			tab.OnTabChanged = UntoggleAll;
		}
	}
	
	/// <summary>
	/// Draws the tabs and dividers.
	/// </summary>
	protected void DrawTabsAndDividers()
	{
		// Tab and divider rects are placed relative to the tab area's corner inside this group.
		GUI.BeginGroup(tabAreaRect.GetRectAR());
		
		DrawTabs();
		DrawVerticalDividers();
		DrawHorizontalDividers();
		
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the tabs.
	/// </summary>
	protected void DrawTabs()
	{
		foreach(TabLayoutItem tab in tabs)
		{
			tab.Render();
		}
	}
	
	/// <summary>
	/// Draws the vertical dividers in the appropriate positions.
	/// </summary>
	protected void DrawVerticalDividers()
	{
		foreach(Vector2 pos in dividerVerticalPositions)
		{
			// One divider item is moved and redrawn for each stored position.
			verticalDivider.layoutRect.screenPosition = pos;
			verticalDivider.Render();
		}
	}
	
	/// <summary>
	/// Draws the horizontal dividers in the appropriate positions.
	/// </summary>
	protected void DrawHorizontalDividers()
	{
		foreach(Vector2 pos in dividerHorizontalPositions)
		{
			horizontalDivider.layoutRect.screenPosition = pos;
			horizontalDivider.Render();
		}
	}
	
	/// <summary>
	/// Untoggles all. (not "deos all the toggles")
	/// 
	/// It basically hard sets all tabs with the 0 group id (assumes == 0) to false.
	/// </summary>
	private void UntoggleAll()
	{
		// Group 0 is fixed, so tabs with any other tabGroupId are never cleared.
		int groupId = 0;
		
		// this is the OnChange method for a particular tab
		foreach(TabLayoutItem tab in tabs)
		{
			// we want to untoggle all of the items when one is toggled
			if(tab.tabGroupId == groupId)
			{
				tab.Toggle(false);
			}
		}
	}
}
