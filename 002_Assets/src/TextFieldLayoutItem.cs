/*
 * Edits a single-line text field whose value persists in TextString across GUI passes.
 */
using System;
using UnityEngine;

[Serializable()]
public class TextFieldLayoutItem : LayoutItem {
	
	private string _text = String.Empty;
	
	public string TextString
	{
		get
		{
			if(_text == null)
				_text = String.Empty;
			
			return _text;
		}
		set
		{
			_text = value;
		}
	}
	
	public int MaxCharacters
	{
		get;
		set;
	}
	
	protected override void DrawLayout ()
	{
		// A MaxCharacters of zero or less means no length limit; positive values cap input.
		if(MaxCharacters > 0)
			TextString = GUI.TextField(layoutRect.GetRectAR(), TextString, MaxCharacters, layoutStyle);
		else
			TextString = GUI.TextField(layoutRect.GetRectAR(), TextString, layoutStyle);
		
		base.DrawLayout ();
	}
}
