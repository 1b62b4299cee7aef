/*
 * Draws an IMGUI shop screen with a banner showing the player's ticket balance, a scrollable list
 * of either money-priced store products or items redeemed for tickets, and an action bar that
 * switches between the two lists. OnEnable links the ARRect parent chain, loads styles from the
 * menu skin and starts a product fetch, while Update hides the loading dialog once that fetch
 * ends. Each OnGUI pass draws four windows; the container window calls ShowProducts or ShowPacks
 * by the toggle flags, and both draw rows by moving shared rect fields down one row height per
 * item through DropDown. Purchases pass a confirm dialog, then go either to the in-app purchase
 * script or to a ticket-redemption request whose success replaces the current profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

/// <summary>
/// Serves startup tutorials through ShowTutorial and TutorialToShow, which returns the public
/// tutorialToShow field.
/// </summary>
public class ShopMenu : MonoBehaviour, IShowsTutorialAtStartup
{
	private ScrollableView myScrollView;
	private InAppPurchaseScript inApp;
	
	/// <summary>
	/// Rows drawn by the Items tab; a null or empty list shows the zero-state message instead.
	/// </summary>
	public List<PurchaseItemData> items = new List<PurchaseItemData>();

	public static int tickets = 1000;
	
	public Vector2 backButtonPosition;        
	public Vector2 searchButtonPosition;
	
	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect TicketAreaRect;
	public ARRect TicketRect;
	public ARRect TicketCountRect;
	public ARRect searchARRect;
	public ARRect searchBarARRect;
	public ARRect searchButtonARRect;
	public ARRect navButtonARRect;
	public ARRect actionButtonARRect;
	public Vector2 ticketButtonPosition;        
	public Vector2 hintsButtonPosition;        
	public Vector2 packsButtonPosition;        
	public ARRect containerARRect;
	private ARRect dummycontainerARRect;
	public ARRect scrollARRect;
	public ARRect scrollAreaARRect;
	public ARRect actionBarARRect;
	public ARRect resultButtonARRect;
	public ARRect resultsARRect;
	public ARRect resultImageARRect;
	public ARRect resultNameARRect;
	public ARRect resultPurchaseARRect;	
	public ARRect resultDividerARRect;

	/// <summary>
	/// Layout of the next row to draw: ShowProducts and ShowPacks reset these from their ARRects
	/// each pass, and DropDown moves them down after every row.
	/// </summary>
	private Rect rowRect;
	private Rect imageRect;
	private Rect nameRect;
	private Rect purchaseRect;	
	private Rect dividerRect;
	
	/// <summary>
	/// Pick which list the container window draws; each action-bar button sets its own flag and
	/// clears the others, and hintsToggled is only ever cleared.
	/// </summary>
	public bool ticketsToggled;
	public bool hintsToggled;
	public bool packsToggled;

	public Texture2D TicketImage;
	public Texture2D DividerImage;
	
	private GUIStyle bannerWindowStyle; 
	private GUIStyle containerWindowStyle; 
	private GUIStyle actionBarWindowStyle;
	private GUIStyle navButtonStyle;
	private GUIStyle columnButtonStyle;
	private GUIStyle columnButtonToggledStyle;
	private GUIStyle shopButtonStyle;
	private GUIStyle imageStyle; 
	private GUIStyle titleStyle;
	private GUIStyle ticketCountStyle;
	private GUIStyle scrollViewDividerStyle;  

    void Awake()
    {
        // The component starts disabled, so OnEnable, Update and OnGUI run only after something
        // enables it.
        this.enabled = false;
    }
	
	// Use this for initialization
	void Start () 
	{
		// The ScrollableView on this GameObject keeps the scroll position between frames and a
		// selected flag that gates every button click in the list.
		myScrollView = gameObject.GetComponent<ScrollableView> ();
	}	

	void OnEnable()
	{
		// The purchase script is looked up again on every enable.
		inApp = IAPSingleton.Instance.purchaseScript;
		Valtelor.ValtelorAPI.SendAnalytic(Valtelor.AnalyticDefinedTags.Shop_Viewed);

		// Links container → scroll → results → row parts before LoadStyles and before any OnGUI
		// call uses these rects.
		scrollARRect.parent = containerARRect;
		scrollAreaARRect.parent = scrollARRect;
		
		resultsARRect.parent = scrollARRect;
		resultImageARRect.parent = resultsARRect;
		resultNameARRect.parent = resultsARRect;
		resultPurchaseARRect.parent = resultsARRect;
		resultDividerARRect.parent = resultsARRect;
		LoadStyles ();
		
		// load products from the store.
		if (!inApp.FetchingProducts) {
			inApp.Init (true, true);
		}
	}
	
	void OnDisable()
	{
		// Instance is checked since it can be null here; the loading dialog is hidden whenever the
		// shop is disabled.
		if(DialogManager.Instance != null)
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
		}
	}
	
	private void LoadStyles () 
	{
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle ("BannerWindow");
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle ("ContainerWindow");
		actionBarWindowStyle = MenuManager.Instance.menuSkin.FindStyle ("ActionBarWindow");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle ("NavButton");
		columnButtonStyle = MenuManager.Instance.menuSkin.FindStyle ("ColumnButton");
		columnButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle ("ColumnButtonToggled");
		shopButtonStyle = MenuManager.Instance.menuSkin.FindStyle ("ShopButton");
		imageStyle = MenuManager.Instance.menuSkin.FindStyle ("Image");	
		titleStyle = MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextLarge");	
		titleStyle.alignment = TextAnchor.MiddleLeft;
		// new GUIStyle(...) makes an independent copy of the skin style, so this instance can be
		// changed without touching the skin.
		ticketCountStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextLarge"));	
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle ("ScrollViewItem"));	
	}

	public void ShowTutorial()
	{		
		DialogManager.Instance.ShowTutorial( TutorialToShow, null );
	}
	
	public string TutorialToShow { get { return tutorialToShow; } }
	
	public string tutorialToShow = string.Empty;

	/// <summary>
	/// FetchingProducts as seen on the previous frame.
	/// </summary>
	private Boolean lastSearching = false;

	void Update() {
		// Hides the loading dialog once, on the frame FetchingProducts turns from true to false;
		// on a true, true frame nothing happens.
		if (lastSearching && !inApp.FetchingProducts) {
			DialogManager.Instance.HideDialog<LoadingDialog> ();
		}
		lastSearching = inApp.FetchingProducts;

	}
	
	void OnGUI () 
	{
		GUI.Window (1, bannerARRect.GetRectAR (), BannerWindow, "shop", bannerWindowStyle);
		
		if(TicketImage != null)
		{
			// This local hides the static field; N0 formats the profile balance with group
			// separators and no decimals, e.g. 12500 becomes "12,500" in an English culture.
			string tickets = MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable.ToString("N0");
			
			GUILayout.BeginArea(TicketAreaRect.GetRectAR());
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(TicketImage, imageStyle, GUILayout.Width(TicketRect.GetRectAR().width), GUILayout.Height(TicketRect.GetRectAR().height));
			GUILayout.Label(tickets, ticketCountStyle);		
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}

		GUI.Window (2, containerARRect.GetRectAR (), ContainerWindow, string.Empty, containerWindowStyle);
		GUI.Window (3, actionBarARRect.GetRectAR (), ActionBarWindow, string.Empty, actionBarWindowStyle);
	
		// The background window is drawn last but pushed behind the others each frame by
		// BackgroundWindow.
		GUI.Window (1000, windowRect.GetRectAR (), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle ("Background"));
	}
	
	private void BackgroundWindow (int id) {
		// Lowering depth and sending the window to the back keeps the full-screen background under
		// the banner, list and action bar.
		GUI.depth --;
		GUI.BringWindowToBack (id);
	}

	private void BannerWindow (int id) 
	{
		if(GUI.Button(navButtonARRect.GetRectAR (backButtonPosition), "back", navButtonStyle))
		{
			// hide spinner
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack ();
		}
	}

	private bool RenderFakeButton(ARRect rect, Texture2D texture, GUIStyle style)
	{
		bool ret = false;
		// The button is drawn with no text, and the texture is painted over the same rect
		// afterwards, so the texture sits on top of the button style.
		ret = GUI.Button (rect.GetRectAR (), string.Empty, style);
		GUI.DrawTexture(rect.GetRectAR(),texture);
		return ret;
	}
	
	
	private void ContainerWindow (int id) 
	{
		if(ticketsToggled)
			ShowProducts();
		if(packsToggled)
			ShowPacks();
	}

	private void ActionBarWindow (int id) 
	{
		bool toggled = false;
		
		// The toggled style marks the active tab; pressing this button starts a new product fetch
		// on every press.
		toggled = GUI.Button (actionButtonARRect.GetRectAR (ticketButtonPosition), MenuManager.Instance.AppSettings.TicketCurrencyString, (ticketsToggled == true) ? columnButtonToggledStyle : columnButtonStyle);
		
		if(toggled)
		{	
			ticketsToggled = true;
			hintsToggled = false;
			packsToggled = false;

			// load products from the store.
			inApp.Init (true, true);
		}
		
		toggled = GUI.Button (actionButtonARRect.GetRectAR (packsButtonPosition), "Items", (packsToggled == true) ? columnButtonToggledStyle : columnButtonStyle);
		
		if(toggled)
		{	
			ticketsToggled = false;
			hintsToggled = false;
			packsToggled = true;
			
		}	

	}
	
	private void ShowProducts()
	{
		rowRect = resultsARRect.GetRectAR();
		// Rows are shifted by the scroll area's x so they line up inside the scroll view.
		rowRect.x += scrollAreaARRect.GetRectAR().x;
		imageRect = resultImageARRect.GetRectAR();
		nameRect = resultNameARRect.GetRectAR();
		purchaseRect = resultPurchaseARRect.GetRectAR();
		dividerRect = resultDividerARRect.GetRectAR();
		
		if (inApp.products == null || inApp.products.Count == 0) {
			// Zero state
			scrollAreaARRect.rect.height = ARM.TargetAspectRatio.y;
		} else {		
			// Content height is one row per product, e.g. 5 products with 100-pixel rows give 500;
			// the empty case uses a fixed height so the zero-state label has room.
			scrollAreaARRect.rect.height = inApp.products.Count*resultsARRect.rect.height;
		}
		
		// The returned position is stored back so scrolling persists across frames.
		myScrollView.scrollPosition = GUI.BeginScrollView(scrollARRect.GetRectAR(), myScrollView.scrollPosition, scrollAreaARRect.GetRectAR(), GUIStyle.none, GUIStyle.none);
		
		// Zero state
		if (inApp.products == null || inApp.products.Count == 0) {
			ShowZeroStateIAP();
		} else {
			// normal
			DisplayIAPProducts(inApp.products);
		}
		
		GUI.EndScrollView();

	}
	
	/// <summary>
	/// Same layout as ShowProducts, but over the items list, with ticket-priced rows.
	/// </summary>
	private void ShowPacks()
	{
		rowRect = resultsARRect.GetRectAR();
		rowRect.x += scrollAreaARRect.GetRectAR().x;
		imageRect = resultImageARRect.GetRectAR();
		nameRect = resultNameARRect.GetRectAR();
		purchaseRect = resultPurchaseARRect.GetRectAR();
		dividerRect = resultDividerARRect.GetRectAR();
		
		if (items == null || items.Count == 0) {
			scrollAreaARRect.rect.height = ARM.TargetAspectRatio.y;
		} else {		
			scrollAreaARRect.rect.height = items.Count*resultsARRect.rect.height;
		}
		
		myScrollView.scrollPosition = GUI.BeginScrollView(scrollARRect.GetRectAR(), myScrollView.scrollPosition, scrollAreaARRect.GetRectAR(), GUIStyle.none, GUIStyle.none);

		// Zero state
		if (items == null || items.Count == 0) {
			ShowZeroStateItems();
		} else {
			// normal
			DisplayRedeemableProducts(items);
		}

		GUI.EndScrollView();
	}
		
	/// <summary>
	/// Prices are strings; a failed parse leaves 0, so unparseable prices sort first. "0.99"
	/// against "4.99" gives -1.
	/// </summary>
	private int sortProductsByPrice(PurchaseItemData one, PurchaseItemData two)
	{
		float oneDouble = 0;
		float twoDouble = 0;
		float.TryParse(one.Price, out oneDouble);
		float.TryParse(two.Price, out twoDouble);

		if (oneDouble == twoDouble) {
			return 0;
		} else if (oneDouble < twoDouble) {
			return -1;
		} else {
			return 1;
		}
	}
	
	private void DisplayIAPProducts(List<PurchaseItemData> products)
	{
		// sort products
		List<PurchaseItemData> sortedInAppProducts = new List<PurchaseItemData>(products);
		// Sorting a copy leaves the fetched list in its own order; the sort repeats on every OnGUI
		// call.
		sortedInAppProducts.Sort(sortProductsByPrice);
		
		foreach(PurchaseItemData product in sortedInAppProducts)
		{
			// Register cache item
			ImageAsset asset = MenuManager.Instance.caches.GetAsset("PurchaseItems", product.image.thumbnailURL);
			
			GUI.DrawTexture(imageRect, asset.GetImage(), ScaleMode.ScaleToFit);
			
			GUI.Label(nameRect, product.Name, titleStyle);
						
			// A limit of 0 means unlimited; otherwise once Quantity reaches the limit the row
			// shows a "purchased" button whose click does nothing.
			if(product.PurchaseLimit != 0 && product.Quantity >= product.PurchaseLimit)
			{
				if(GUI.Button(purchaseRect, "purchased", shopButtonStyle) && myScrollView.selected)
				{
				}				
			}
			else	
			{
				if(GUI.Button(purchaseRect, "$"+product.Price, shopButtonStyle) && myScrollView.selected)
				{
					// The row's product is copied into a local that the confirm callback uses to
					// buy it.
					PurchaseItemData purchaseItem = product;
					DialogManager.Instance.ShowConfirm(
						delegate(Boolean ok) { 
							if(ok) {
								inApp.PurchaseProduct(purchaseItem);
							}
						}, 
						"In-App Purchase", 
						string.Format("Do you want to buy {0} for {1}{2}?", 
						              purchaseItem.Name,
						              "$",
						              purchaseItem.Price, 
						              MenuManager.Instance.AppSettings.TicketCurrencyString));
				}
			}
			
			GUI.Label(dividerRect, DividerImage, imageStyle);
			
			// The full-row button is drawn only when the pointer is off the purchase button, so
			// the two buttons don't both take the same click.
			bool toggled = purchaseRect.Contains(Event.current.mousePosition);
			
			if(toggled == false)
			{
				if(GUI.Button(rowRect, string.Empty, scrollViewDividerStyle) && myScrollView.selected)
				{
					
				}
			}
			
			// Moves every row rect down so the next product draws one row lower.
			DropDown();
		}
	}
	
	private void DisplayRedeemableProducts(List<PurchaseItemData> products)
	{
		foreach(PurchaseItemData item in products)
		{
			// Register cache item
			ImageAsset asset = MenuManager.Instance.caches.GetAsset("PurchaseItems", item.image.thumbnailURL);
			
			GUI.DrawTexture(imageRect, asset.GetImage(), ScaleMode.ScaleToFit);
			
			GUI.Label(nameRect, item.Name, titleStyle);
			
			if(item.PurchaseLimit != 0 && item.Quantity >= item.PurchaseLimit)
			{
				if(GUI.Button(purchaseRect, "purchased", shopButtonStyle) && myScrollView.selected)
				{
				}				
			}
			else	
			{
				// Label is the ticket cost and currency name, e.g. 250 gives "250 " followed by
				// the currency string.
				string buttonString = String.Format("{0} {1}", item.Tickets.ToString(), MenuManager.Instance.AppSettings.TicketCurrencyString);
				
				if(GUI.Button(purchaseRect, buttonString, shopButtonStyle) && myScrollView.selected)
				{
					PurchaseItemData purchaseItem = item;
					DialogManager.Instance.ShowConfirm(
						delegate(Boolean ok) { 
							if(ok) {
								// On confirm the item is redeemed for tickets through the server
								// rather than the store.
								RedeemTickets (purchaseItem);
							}
						}, 
						"In-App Purchase", 
						string.Format("Do you want to buy {0} for {1} {3}?", 
						              purchaseItem.Name,
						              purchaseItem.Tickets,
						              purchaseItem.Price, 
						              MenuManager.Instance.AppSettings.TicketCurrencyString));
				}
			}
			
			GUI.Label(dividerRect, DividerImage, imageStyle);
			
			bool toggled = purchaseRect.Contains(Event.current.mousePosition);
			
			if(toggled == false)
			{
				if(GUI.Button(rowRect, string.Empty, scrollViewDividerStyle) && myScrollView.selected)
				{
					
				}
			}
			
			DropDown();
		}
	}
	
	/// <summary>
	/// Builds a ticket REDEEMED request carrying the item as internal data, hooks the loading
	/// dialog to its begin and end, sends it, then logs the attempt.
	/// </summary>
	private void RedeemTickets (PurchaseItemData product)
	{
		var request = new TicketUpdateRequest ();
		request.ExternalData = new APILoadingData (true, true, true, "updating profile...");
		request.ActionType = TicketActionType.REDEEMED;
		request.ObjectId = product.Id;
		request.ObjectType = TicketObjectType.TICKETS;
		request.PurchaseType = product.PurchaseType;
		request.InternalData = product;
		
		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		
		// Any request error shows a fixed alert and logs a failed purchase for the item's id.
		request.OnRequestError += (obj) => {
			DialogManager.Instance.ShowAlert("Couldn't reach server");
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Item_Failed, obj.GetInternalData<PurchaseItemData>().Id);
		};
		request.OnRequestCompletion += (obj) => {

			var response = obj.GetResponse<ProfileResponse> ();
			if (response.valid) {
				// A valid response rebuilds the profile with the current accountId and the
				// returned profile and app info, with no friend info, replacing the current
				// profile.
				MenuManager.Instance.profiles.UpdateProfile (new UserProfile (MenuManager.Instance.profiles.currentProfile.accountId,
					response.profileInfo,
					response.appInfo,
					(FriendInfo)null), true);
				ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Purchase_Item_Success, obj.GetInternalData<PurchaseItemData> ().Id);
			} else {

				var responseMessage = response.message;
				// The server's message is shown only when it is non-empty; the failure is logged
				// either way.
				if (responseMessage != null && responseMessage.Length > 0) {
					DialogManager.Instance.ShowAlert (responseMessage);
				}
				ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Purchase_Item_Failed, obj.GetInternalData<PurchaseItemData> ().Id);
			}
		};
		
		ValtelorAPI.UpdateTickets (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Purchase_Item, product.Id);
	}

	/// <summary>
	/// Shifts all row rects by one row height, e.g. with 120-pixel rows the third row draws 240
	/// pixels below the first.
	/// </summary>
	private void DropDown()
	{
		float dropDown = resultsARRect.GetRectAR().height;
		
		rowRect.y += dropDown;
		imageRect.y += dropDown;
		nameRect.y += dropDown;
		purchaseRect.y += dropDown;
		dividerRect.y += dropDown;
	}
	
	/// <summary>
	/// Fills the whole scroll area with a centred message naming the ticket currency.
	/// </summary>
	private void ShowZeroStateIAP()
	{
		String text = String.Format("No {0} available for purchase.\nCheck back soon!", 
		              MenuManager.Instance.AppSettings.TicketCurrencyString);	

		GUIStyle guiStyle = MenuManager.Instance.menuSkin.FindStyle ("MiddleCenterText");
		GUI.Label(scrollAreaARRect.GetRectAR(), text, guiStyle);
	}
	
	/// <summary>
	/// Zero-state message for the Items tab, drawn across the whole scroll area.
	/// </summary>
	private void ShowZeroStateItems()
	{
		String text = "No items available for purchase.\nCheck back soon for cool items, enhancements, and much more!";

		GUIStyle guiStyle = MenuManager.Instance.menuSkin.FindStyle ("MiddleCenterText");
		GUI.Label(scrollAreaARRect.GetRectAR(), text, guiStyle);
	}
}
