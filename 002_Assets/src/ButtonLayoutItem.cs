/*
 * Draws a button; on a click it runs the assigned callback, then sends callMethod to
 * sendMessageTo, before drawing children through the base class.
 */
using System;
using UnityEngine;

[Serializable()]
public class ButtonLayoutItem : LayoutItem {
	
	protected event Action onButtonPressed;
	public GameObject sendMessageTo;
	public string callMethod = String.Empty;
	
	public Action OnButtonPressed
	{
		set
		{
			// Assignment replaces, not adds to, any earlier handler.
			this.onButtonPressed = value;
		}
	}
	
	protected override void DrawLayout ()
	{
		if(GUI.Button(layoutRect.GetRectAR(), LayoutContent, layoutStyle))
		{
			if(onButtonPressed != null)
			{
				onButtonPressed();
			}
			
			if(sendMessageTo != null && !String.IsNullOrEmpty(callMethod))
			{
				sendMessageTo.SendMessage(callMethod, SendMessageOptions.DontRequireReceiver);
			}
		}
		
		base.DrawLayout ();
	}
}
