using UnityEngine;
using System.Collections.Generic;

public class MenuBannerLayout : BaseLayout {
	
	/// <summary>
	/// Banner.
	/// </summary>
	public WindowLayoutItem banner;
	
	/// <summary>
	/// Back button.
	/// </summary>
	public ButtonLayoutItem backButton;
	
	/// <summary>
	/// List of ButtonLayoutItems parented by the banner.
	/// </summary>
	public List<ButtonLayoutItem> buttons = new List<ButtonLayoutItem>();
		
	void Awake()
	{
	}
	
	void OnEnable()
	{
		// OnEnable runs before Start and on every re-enable, so the handler is read from
		// MenuManager each time the banner becomes active.
		backButton.OnButtonPressed = MenuManager.Instance.onBack;
	}
	
	void OnDisable()
	{
	}
	
	// Use this for initialization
	void Start () {
		InitLayoutItems();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI()
	{	
		banner.Render();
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
		banner.InitStyles(MenuManager.Instance.menuSkin); // do ALL initialization here!
		backButton.InitStyles(MenuManager.Instance.menuSkin);
		
		// The back button is parented first, so it renders before the listed buttons.
		banner.AddChild(backButton);
		
		foreach(ButtonLayoutItem btn in buttons)
		{
			btn.InitStyles(MenuManager.Instance.menuSkin);
			banner.AddChild(btn);
		}
	}
	
	public ButtonLayoutItem FindButton(string buttonName)
	{
		ButtonLayoutItem btn = null;
		// Returns the first match, or null. The back button is not in this list and is never found
		// here.
		btn = buttons.Find((ButtonLayoutItem obj) => obj.layoutName == buttonName);
		return btn;
	}
}
