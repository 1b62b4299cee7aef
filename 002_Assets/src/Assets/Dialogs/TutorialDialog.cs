/*
 * Shows a multi-page tutorial in a window with previous, next and confirm buttons. Activating it
 * with tutorial set runs Init, which links the rects, copies skin styles, loads page images from
 * Resources and selects the first page. Activation then hooks RenderMessage into the ScrollViewer,
 * so each PageItem is laid out with its image and text. Page buttons only record a pending page
 * number; Update applies it, resets the scroll and refreshes CurrentPage and title. Confirm may
 * disable the tutorial, then deactivates the dialog and fires onConfirmPressed once.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Tutorial Dialog
 * 
 * used to display a tutorial screen with an image and text.
 */

public class TutorialDialog : MonoBehaviour, IDialogRenderer {

	public event System.Action onConfirmPressed;

	public string buttonText = string.Empty;
	public string prevText = string.Empty;
	public string nextText = string.Empty;

	public ARRect overlayRect;
	public ARRect dialogRect;
	public ARRect dividerRect;
	public ARRect subtitleRect;
	public ARRect buttonRect;
	public ARRect prevRect;
	public ARRect nextRect;

	public ScrollViewer viewer;

	private string currentMsg;
	private GUIStyle titleStyle;
	private GUIStyle subtitleStyle;
	private GUIStyle overlayStyle;
	private GUIStyle dialogStyle;
	private GUIStyle imageStyle;

	private bool dialogActive;
	private int depth = 0;
	private string title;
	private string message;

	/// <summary>
	/// Pending page chosen by the buttons; Update copies it into pageNum, so the page switches on
	/// the next frame rather than during the draw.
	/// </summary>
	private int pageNumTemp = 0;
	public int pageNum = 0;
	

	//Renderer Interface Implementation

	public int getDialogId() 
	{
		return 201;
	}

	public bool isActive()
	{
		return dialogActive;
	}

	public void setActive(bool active)
	{
		dialogActive = active;
		if(active)
		{
			Init ();

			// Clearing first keeps repeated activation from registering RenderMessage twice.
			viewer.ClearRenderingEvents();
			viewer.onRenderList += RenderMessage;
		}
		else
		{
			viewer.ClearRenderingEvents();

			tutorial = null;
		}
	}

	public int getDepth()
	{
		return depth;
	}

	public void setDepth(int depth)
	{
		this.depth = depth;
	}

	public string getTitle()
	{
		return title;
	}
	
	public void setTitle(string title)
	{
		this.title = title;
	}
	
	public string getMessage()
	{
		return message;
	}
	
	public void setMessage(string message)
	{
		this.message = message;
	}

	public Page CurrentPage
	{
		get;
		set;
	}

	public Tutorial tutorial
	{
		get;
		set;
	}

	private int PageCount
	{
		get
		{
			// A missing tutorial or page list counts as zero pages, which hides the next button.
			if(tutorial == null)
			{
				return 0;
			}

			if(tutorial.pages == null)
			{
				return 0;
			}

			return tutorial.pages.Count;
		}
	}

	//Init

	/**
	 * initializes the screen
	 */
	private void Init()
	{
		dialogRect.parent = overlayRect;
		dividerRect.parent = dialogRect;
		subtitleRect.parent = dialogRect;
		buttonRect.parent = dialogRect;
		nextRect.parent = dialogRect;
		prevRect.parent = dialogRect;
		viewer.scrollARRect.parent = dialogRect;

		viewer.scrollPosition = Vector2.zero;

		// Copies are taken so that changing alignment here and in RenderText leaves the skin's
		// shared styles untouched.
		subtitleStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("Subtitle"));
		subtitleStyle.alignment = TextAnchor.UpperCenter;

		overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
		dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
		imageStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("Image"));

		// pageNum is not reset here; with the pending value at 0, the next Update returns to the
		// first page and scrolls to the top.
		pageNumTemp = 0;

		if(tutorial != null)
		{
			HandleTextures(true);

			if(PageCount > 0)
			{
				title = tutorial.pages[0].title;
				CurrentPage = tutorial.pages[0];
			}

		}
		else
		{
			HandleTextures(false);
			// Without a tutorial, the dialog deactivates itself again during activation.
			setActive(false);
		}

	}

	/**
	 * loads or unloads the textures for this tutorial and all its pages
	 */
	private void HandleTextures(bool load)
	{
		if(tutorial == null || tutorial.pages == null)
		{
			return;
		}

		foreach(Page page in tutorial.pages)
		{
			foreach(PageItem item in page.messages)
			{
				// Only items with a Resources path are loaded or unloaded here; items using
				// imageData get their image from the cache while rendering.
				if(!string.IsNullOrEmpty(item.imagePath))
				{
					if(load)
					{
						item.image = Resources.Load(item.imagePath) as Texture2D;
					}
					else
					{
						Resources.UnloadAsset(item.image);
						item.image = null;
					}
				}


			}
		}
	}

	//Render
	/**
	 * renders this screen
	 */
	public void Draw()
	{
		GUI.depth = getDepth();

		GUI.Window(getDialogId(), overlayRect.GetRectAR(), DrawWindow, string.Empty , overlayStyle);
	}

	//Draws the actual window
	private void DrawWindow(int id)
	{
		Rect pos = dialogRect.GetRectAR();

		GUI.BeginGroup (pos, title, dialogStyle);

		pos = dividerRect.GetRectAR();

		viewer.Render();

		pos = prevRect.GetRectAR();

		// Previous shows from the second page on, and Next shows until the last page; with 3 pages
		// and pageNum 2, only Previous appears.
		if(pageNum > 0)
		{
			if(GUI.Button (pos, prevText))
			{
				PreviousPage();
			}
		}

		pos = nextRect.GetRectAR();

		if(pageNum + 1 < PageCount)
		{
			if(GUI.Button (pos, nextText))
			{
				NextPage();
			}
		}

		pos = buttonRect.GetRectAR();

		if(GUI.Button (pos, buttonText))
		{
			// On confirm, a tutorial with a positive id is disabled unless its object type is
			// GAME_LEVEL.
			if(tutorial.tutorialId > 0 && tutorial.ObjectType != Valtelor.TicketObjectType.GAME_LEVEL)
			{
				TutorialContainer.DisableTutorial(tutorial.tutorialId);
			}

			setActive(false);
			
			if(onConfirmPressed != null)
			{
				onConfirmPressed();
			}
			
			// Cleared after invoking, so the handler runs only for this confirmation.
			onConfirmPressed = null;
		}

		GUI.EndGroup ();
	}

	private void PreviousPage()
	{
		pageNumTemp = pageNum - 1;

	}

	private void NextPage()
	{
		// Counts from the pending value, while PreviousPage counts from the applied pageNum.
		pageNumTemp = pageNumTemp + 1;
	}

	void Update () 
	{
		if(tutorial != null)
		{
			if(pageNumTemp != pageNum)
			{
				pageNum = pageNumTemp;
				viewer.scrollPosition = Vector2.zero;
			}

			CurrentPage = tutorial.pages[pageNum];
			title = CurrentPage.title;

		}

		viewer.Update();
	}

	private void RenderMessage()
	{
		foreach(PageItem item in CurrentPage.messages)
		{
			if(item != null)
			{
				// imageRect is parented to dialogRect only while the item is drawn, then detached.
				item.imageRect.parent = dialogRect;
				RenderPageItem(item);
				item.imageRect.parent = null;
			}
		}
	}

	private void RenderPageItem(PageItem item)
	{
		Rect pos = item.imageRect.GetRectAR();
		// scale is read before the cached image resizes imageRect, so a new size shows from the
		// next render; a 200 by 100 image sets the rect to 100 by 50.
		Vector2 scale = new Vector2(pos.width, pos.height);

		if(string.IsNullOrEmpty(item.imagePath) && item.imageData != null)
		{
			// Items with no Resources path but with imageData are fetched from the TutorialImages
			// cache by URL on every render.
			Valtelor.ImageAsset asset = MenuManager.Instance.caches.GetAsset("TutorialImages", item.imageData.fullURL);

			item.image = asset.GetImage();

			if(item.image != null)
			{
				item.imageRect.rect.width = (item.image.width / 2);
				item.imageRect.rect.height = (item.image.height / 2);
			}
		}

		// Flexible space on both sides centres the image; a location not listed here draws
		// nothing.
		switch(item.imagePosition)
		{
		case PageItem.ImageLocation.IMAGE_ABOVE:
			GUILayout.BeginHorizontal(new GUILayoutOption[]{});
			GUILayout.FlexibleSpace();
			RenderImage(item, scale);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			RenderText(item.text, TextAnchor.UpperCenter);
			break;
		case PageItem.ImageLocation.IMAGE_BELOW:
			RenderText(item.text, TextAnchor.UpperCenter);
			
			GUILayout.BeginHorizontal(new GUILayoutOption[]{});
			GUILayout.FlexibleSpace();
			RenderImage(item, scale);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			break;
		case PageItem.ImageLocation.IMAGE_ONLY:
			GUILayout.BeginHorizontal(new GUILayoutOption[]{});
			GUILayout.FlexibleSpace();
			RenderImage(item, scale);
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			break;
		case PageItem.ImageLocation.TEXT_ONLY:
			RenderText(item.text, TextAnchor.UpperCenter);
			break;
		case PageItem.ImageLocation.IMAGE_LEFT:
			GUILayout.BeginHorizontal(new GUILayoutOption[]{});
			GUILayout.BeginVertical(new GUILayoutOption[]{});
			RenderImage(item, scale);
			GUILayout.EndVertical();
			RenderText(item.text, TextAnchor.MiddleLeft);
			
			GUILayout.EndHorizontal();
			break;
		case PageItem.ImageLocation.IMAGE_RIGHT:
			GUILayout.BeginHorizontal(new GUILayoutOption[]{});
			
			RenderText(item.text, TextAnchor.MiddleRight);
			
			GUILayout.BeginVertical(new GUILayoutOption[]{});
			RenderImage(item, scale);
			GUILayout.EndVertical();
			
			GUILayout.EndHorizontal();
			break;
		}
	}

	private void RenderImage(PageItem item, Vector2 scale)
	{
		if(item.image != null)
		{
			GUILayout.Label(item.image, imageStyle, GUILayout.Width (scale.x), GUILayout.Height (scale.y), GUILayout.ExpandHeight (true));
		}
	}

	private void RenderText(string text, TextAnchor alignment)
	{
		if(!string.IsNullOrEmpty(text))
		{
			TextAnchor prevAlign = subtitleStyle.alignment;
			
			subtitleStyle.alignment = alignment;

			GUILayout.Label(text, subtitleStyle, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight (true));

			// The previous alignment is restored because every item shares subtitleStyle.
			subtitleStyle.alignment = prevAlign;
		}
	}

	public void showDialog(Dictionary<string, object> data)
	{
		//do nothing
	}

}
