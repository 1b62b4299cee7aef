using System;
using UnityEngine;

[Serializable()]
public class WindowLayoutItem : LayoutItem {
	
	protected event Action onWindowDraw;
	
	/// <summary>
	/// GUI.Window identifies windows by this id, so windows shown at the same time need different
	/// ids.
	/// </summary>
	public int layoutId;
	
	public Action OnWindowDraw
	{
		set { this.onWindowDraw = value; }
	}

	protected override void DrawLayout ()
	{	
		Rect warea = layoutRect.GetRectAR();
		
		// Children are drawn in DrawWindow, in window-local coordinates, not here.
		GUI.Window(layoutId, warea, DrawWindow, LayoutContent, layoutStyle);
	}
	
	/// <summary>
	/// Draws the window.
	/// </summary>
	/// <param name='id'>
	/// Unity called GUI id.
	/// </param>
	protected virtual void DrawWindow(int id)
	{	
		// call event
		if(onWindowDraw != null)
			onWindowDraw();
		
		base.DrawLayout();
	}
}
