using UnityEngine;

/****************************
 * Used 1 when there are multilple buttons on the page and each button has multiple options that show up below them
 * Ex: When a user presses the tools button, the toolbar icons slide into view, but the show/hide hints button doesn't
 * Doesn't work with landscape mode menus right now
 ***************************/
 
[System.Serializable]
public class SlideButton
{
	public Texture buttonTexture;
	public ARRect buttonARRect;
	
	public SlideButtonLayoutItem[] buttons;
	
	/// <summary>
	/// active decides whether the button is shown at all, IsActive whether its slideout is open,
	/// IsEnabled whether the slideout may be drawn.
	/// </summary>
	public  bool active = true;
	
	public float rate = 0.25f;

	
	public SlideButton(){
		buttons = new SlideButtonLayoutItem[0];
	}

	
	public bool IsActive { get; set; }
	public bool IsEnabled { get; set; }
	
	/*
	 * Assign styles and layout rects to each item in the slideout.
	 */
	public void Init()
	{
		foreach (SlideButtonLayoutItem button in buttons)
		{
			button.InitStyles(MenuManager.Instance.menuSkin);
			button.InitARRects();
		}
	}
	
	/*
	 * Move the items towards their target position when active, back to their initial position otherwise.
	 */
	public void UpdateButtons()
	{
		// Keeps the stored rate in 0..1. Each Update covers that fraction of the remaining gap,
		// e.g. 0.25 moves a 100-unit gap to 75, then 56.25, so the speed depends on frame rate.
		rate = Mathf.Clamp(rate, 0f, 1f);
		foreach (SlideButtonLayoutItem button in buttons)
		{
			if (button != null)
			{
				if (IsActive)
					button.layoutRect.screenPosition = Vector2.Lerp(button.layoutRect.screenPosition, button.TargetScreenPosition, rate);
				else
					button.layoutRect.screenPosition = Vector2.Lerp(button.layoutRect.screenPosition, button.InitialScreenPosition, rate);
			}
		}
	}
	
	/*
	 * Draw the items only while they are away from their initial position.
	 */
	public void Render()
	{
		// Only the first item is checked, so all items are assumed to move together; the slideout
		// stops drawing once it is within 0.05 of its resting place.
		if (buttons.Length > 0 && Vector2.Distance(buttons[0].layoutRect.screenPosition, buttons[0].InitialScreenPosition) > 0.05f && IsEnabled)
		{
			DoWindow(0);
		}
	}
	
	private void DoWindow(int windowId)
	{
		foreach (SlideButtonLayoutItem button in buttons)
		{
			if (button != null)
				button.Render();
		}
	}
		
}

[System.Serializable]
public  class SlideButtonLayoutItem : ButtonLayoutItem
{
	/// The initial on-screen position for this item.
	public Vector2 InitialScreenPosition;
	
	/// The target on-screen position for this item.
	public Vector2 TargetScreenPosition;
	
	
		public override void InitARRects()
	{
		// Every Init puts the item back at its initial position, so re-enabling the menu snaps
		// open slideouts shut.
		layoutRect.screenPosition = InitialScreenPosition;
		layoutRect.screenPositionIsPercentage = true;
		base.InitARRects();
	}
}


public class SlideoutButtonManager : MonoBehaviour
{
	/// The custom buttons in this menu.
	public SlideButton[] slideButtons;
	//can only have one active at a time
	private SlideButton activeButton;
	
	private GUIStyle buttonStyle;
	public string buttonStyleName = "SlideButton";
	

	#region Init

	private void Start()
	{
		// Ensure the list has been created, as an empty list instead of a null one is safer for code.
		if (slideButtons == null)
			slideButtons = new SlideButton[0];

		buttonStyle = MenuManager.Instance.menuSkin.FindStyle(buttonStyleName);
		if (buttonStyle == null)
			buttonStyle = MenuManager.Instance.menuSkin.FindStyle("Image");

		// Enabling resets every shown button to closed before the items are placed.
		EnableAllButtons(true);
		
		Init();
	}


	/**
	 * Update the buttons to stay on screen.
	 */
	private void Update()
	{
		foreach (SlideButton slideButton in slideButtons)
		{
			
			slideButton.UpdateButtons();
		}
		
	}

	
	private void OnEnable()
	{
		EnableAllButtons(true);
		Init();
	}
	
	
	private void OnDisable()
	{
		EnableAllButtons(false);
		// Together with IsActive being cleared, no slideout is open after the menu is enabled
		// again.
		activeButton = null;
	}
	

	/*
	 * Assign a unique id, create Buttons, and assign Styles for each button layout.
	 */
	private void Init()
	{
		if (MenuManager.Instance != null)
		{
			foreach (SlideButton slideButton in slideButtons)
			{
				slideButton.Init();
			}
		}
	}
	#endregion Init
	


	
	
	#region GUI
	
	/*
 	* Render the GUI controls
 	*/

	public void Render()
	{
		// Don't display buttons when we have an open modal dialog.
		bool modalActive = DialogManager.Instance.DialogActive;
		
		if (modalActive)
			return;

		foreach (SlideButton slideButton in slideButtons)
		{
			if (slideButton != null && slideButton.active)
			{
				// Draw the button.
				Rect buttonRect = slideButton.buttonARRect.GetRectAR();
				
				if (GUI.Button(buttonRect, slideButton.buttonTexture, buttonStyle))
				{
				     	// Clicking the open button closes it; clicking another closes the open one
				     	// first, so at most one slideout is open at a time.
				     	if (slideButton == activeButton) DeactivateButton(slideButton);
						else 
						{ 
							if (activeButton != null) DeactivateButton(activeButton);
							ActivateButton(slideButton);
					}
				   
				}
				
				// Called even when closed so the items keep drawing while they slide back.
				slideButton.Render();
			}
		}
	}
	#endregion GUI
	
	#region ButtonActivity		
	private void DeactivateButton(SlideButton slideButton)
	{
		slideButton.IsActive = false;
		activeButton = null;
	}
	
	private void ActivateButton(SlideButton slideButton)
	{
		slideButton.IsActive = true;
		activeButton = slideButton;
	}
	
	private void EnableAllButtons(bool isEnabled)
	{
		foreach (SlideButton slideButton in slideButtons)
		{
			// Buttons hidden through ShowSlideButtons are skipped and keep their previous
			// IsEnabled and IsActive.
			if (slideButton != null && slideButton.active)
			{
				slideButton.IsEnabled = isEnabled;
				slideButton.IsActive = false;
			}
		}
	}
	
	
	public void ShowSlideButtons(bool show)
	{
		foreach (SlideButton slideButton in slideButtons)
		{
			if(slideButton != null)
			{
				slideButton.active = show;
			}
		}
	}	
	

	
	/*
	 * Called by the items in the slideout when they are clicked to toggle it away
	 */
	public void SelectionMade(){
		// Does nothing when no slideout is open.
		if (activeButton != null)
			DeactivateButton(activeButton);
	}
	#endregion
	
	 
}
