/*
 * Draws the item's image, if set, scaled by scaleMode, then its children.
 */
using System;
using UnityEngine;

[Serializable()]
public class TextureLayoutItem : LayoutItem {
	
	public ScaleMode scaleMode = ScaleMode.ScaleToFit;
	
	protected override void DrawLayout ()
	{
		if(layoutImage != null)
			GUI.DrawTexture(layoutRect.GetRectAR(), layoutImage, scaleMode);
		
		base.DrawLayout ();
	}
}
