/*
 * Builds a search window holding a text field and a reset button, renders it each GUI pass, and
 * copies the field's text into SearchString every frame. Start wires the items once: styles first,
 * then parenting, then the reset callback, which clears the field so the next Update also empties
 * SearchString.
 */
using UnityEngine;
using System;

public class LocalSearchBarLayout : BaseLayout {
	
	// window
	public WindowLayoutItem searchWindow;
	
	// width, height
	public ButtonLayoutItem searchResetButton;

	// width, height
	public TextFieldLayoutItem searchBar;
	
	private string _text = String.Empty;

	public string SearchString
	{
		get
		{
			// A null value is turned into an empty string on read.
			if(_text == null)
				_text = String.Empty;
			
			return _text;
		}
		set
		{
			_text = value;
		}
	}
	
	
	// Use this for initialization
	void Start () {
		InitLayoutItems();
	}
	
	// Update is called once per frame
	void Update () {
		SearchString = searchBar.TextString;
	}
	
	void OnGUI()
	{	
		searchWindow.Render();
	}

	public override void InitARRects ()
	{
	}

	public override void InitStyles ()
	{
	}

	public override void InitLayoutItems ()
	{
		// Init styles
		searchWindow.InitStyles(MenuManager.Instance.menuSkin);
		searchResetButton.InitStyles(MenuManager.Instance.menuSkin);
		searchBar.InitStyles(MenuManager.Instance.menuSkin);
		
		// Init parents
		searchWindow.AddChild(searchResetButton);
		searchWindow.AddChild(searchBar);
		
		searchResetButton.OnButtonPressed = ResetSearch;
	}
	
	private void ResetSearch()
	{
		this.searchBar.TextString = String.Empty;
	}
}
