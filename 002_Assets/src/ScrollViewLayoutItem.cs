/*
 * Wraps a touch scroll viewer as a layout item: each draw hands the item's rect to the viewer,
 * renders it, then renders children.
 */
using System;
using UnityEngine;

[Serializable()]
public class ScrollViewLayoutItem : LayoutItem {
	
	public TouchScrollViewer viewer;
	
	public Action OnRenderListBegin
	{
		set { this.viewer.OnRenderListBegin = value; }
	}
	
	public Action OnRenderList
	{
		set { this.viewer.OnRenderList = value; }
	}
	
	public Action OnRenderListEnd
	{
		set { this.viewer.OnRenderListEnd = value; }
	}
	
	protected override void DrawLayout ()
	{
		viewer.scrollARRect = layoutRect;
		viewer.Render();
		
		base.DrawLayout ();
	}
}
