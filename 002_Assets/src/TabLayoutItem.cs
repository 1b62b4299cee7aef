using System;
using UnityEngine;

[Serializable()]
public class TabLayoutItem : LayoutItem {
	
	protected event Action onTabPressed;
	protected event Action onTabChanged;

	private bool currentState;
	
	// how different toggle groups distinguish themselves
	public int tabGroupId;
	public Texture2D tabActive;
	public Texture2D tabInactive;
	
	public Action OnTabPressed
	{
		set { this.onTabPressed = value; }
	}
	
	public Action OnTabChanged
	{
		set { this.onTabChanged = value; }
	}
	
	public bool CurrentState
	{
		get
		{
			return this.currentState;
		}
		set
		{
			// The field is assigned after the callbacks, so a handler that clears every tab
			// through Toggle still leaves this tab on.
			if(value != this.currentState) // only affects state changes
			{
				if(value == true && onTabPressed != null) // since it's true that means somewhere the tab was pressed.
				{
					onTabPressed();
				}
				
				if(onTabChanged != null)
				{
					onTabChanged();
				}
			}
			
			this.currentState = value;
		}
	}
	
	protected override void DrawLayout ()
	{
		// This is one way where Background for on/off was handled. It was attempted custom before and didn't work.
		if(layoutStyle.normal.background != tabInactive)
		{
			// layoutStyle is a per-item copy, so these textures affect only this tab.
			layoutStyle.normal.background = tabInactive;
		}
		
		if(layoutStyle.onNormal.background != tabActive)
		{
			layoutStyle.onNormal.background = tabActive;
		}
		
		// render it here
		bool currTest = GUI.Toggle(layoutRect.GetRectAR(), CurrentState, LayoutContent, layoutStyle);
		
		// Only an off-to-on click is taken; clicking a tab that is already on cannot turn it off.
		if(currTest && currTest != CurrentState) // just pressed on and was not previously on
		{
			this.CurrentState = currTest;
		}
		
		base.DrawLayout ();
	}
	
	/// <summary>
	/// Toggle a particular value. Useful for toggle groups.
	/// </summary>
	/// <param name='value'>
	/// Value.
	/// </param>
	public void Toggle(bool value)
	{
		// Bypasses the callbacks, so group handlers can clear tabs without triggering each other.
		this.currentState = value;
	}
}
