using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A very simple ActionBar like layout: a window holding a list of buttons.
/// </summary>
public class ActionBarWindowLayout : BaseLayout {
	
	public WindowLayoutItem actionBarWindow;
	
	public List<ButtonLayoutItem> buttons = new List<ButtonLayoutItem>();
	
	// Use this for initialization
	void Start () {
		InitLayoutItems();
	}
	
	void OnGUI()
	{	
	actionBarWindow.Render();
	}
	
	public ButtonLayoutItem FindButton(string buttonName)
	{
		ButtonLayoutItem btn = null;
		// Returns the first button with that name, or null when none matches.
		btn = buttons.Find((ButtonLayoutItem obj) => obj.layoutName == buttonName);
		return btn;
	}

	public override void InitARRects ()
	{
	}

	public override void InitStyles ()
	{
	}

	/// <summary>
	/// Start calls this once. A repeat call adds no duplicate children, because the Parent setter
	/// skips items already listed.
	/// </summary>
	public override void InitLayoutItems ()
	{
		// Init cross-references here. 
		
		actionBarWindow.InitStyles(MenuManager.Instance.menuSkin);
		
		foreach(ButtonLayoutItem btn in buttons)
		{
			btn.InitStyles(MenuManager.Instance.menuSkin);
			actionBarWindow.AddChild(btn);
		}
	}
}
