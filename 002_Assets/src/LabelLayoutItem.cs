/*
 * Draws its title and image as a label, then its children.
 */
using UnityEngine;
using System;

[Serializable()]
public class LabelLayoutItem : LayoutItem {
	
	protected override void DrawLayout ()
	{
		GUI.Label(layoutRect.GetRectAR(), LayoutContent, layoutStyle);
		
		base.DrawLayout ();
	}
}
