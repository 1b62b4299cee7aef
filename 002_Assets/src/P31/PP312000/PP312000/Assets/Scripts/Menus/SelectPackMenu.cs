/*
 * Shows the current profile's game packs as a three-slot carousel in Unity's immediate-mode GUI,
 * and sends requests to download or redeem locked packs. The component disables itself in Awake.
 * Each time it is enabled, it copies the profile's packs into a local list, parents the per-pack
 * label rects to the shared button rect and builds text styles. On every GUI event, OnGUI draws
 * the banner, the ticket count, the pack container and a background window; DrawPacks reuses one
 * ARRect by moving it to each slot before rendering. Replies handled by GoThroughMessages can set
 * the refresh flag, which Update uses to reload the list on the next frame.
 */
using UnityEngine;
using Valtelor;
using System;
using System.Collections.Generic;

public class SelectPackMenu : MonoBehaviour
{
	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect backButtonARRect;
	public ARRect containerARRect;
	/// <summary>
	/// This rect is shared by all three slots. drawPack moves its screenPosition to the slot's
	/// position before each render, and InitRects makes it the parent of the title, description,
	/// levels, lock and ticket rects.
	/// </summary>
	public ARRect buttonRect;
	public ARRect iconRect;
	public ARRect dividerRect;
	public ARRect titleRect;
	public ARRect descriptionRect;
	public ARRect levelsRect;
	public ARRect leftArrowRect;
	public ARRect rightArrowRect;
	public ARRect lockRect;
	public ARRect ticketRect;
	public ARRect TicketAreaRect;
	public ARRect TicketRect;
	public ARRect TicketCountRect;
	
	
	/// <summary>
	/// These are the screen positions of the left, middle and right slots; Start and Update copy
	/// them into positions, indexed by slot 0, 1 and 2.
	/// </summary>
	public Vector2 leftButtonPos;
	public Vector2 middleButtonPos;
	public Vector2 rightButtonPos;
	
	public Texture2D leftArrowTexture;
	public Texture2D rightArrowTexture;
	public Texture2D playTexture;
	public Texture2D dividerTexture;
	public Texture2D lockTexture;
	public Texture2D TicketImage;
	
	private GUIStyle containerWindowStyle;
	private GUIStyle navButtonStyle;
	private GUIStyle bannerWindowStyle;
	private GUIStyle imageStyle;
	private GUIStyle titleStyle;
	private GUIStyle ticketStyle;
	
	
	private GUIStyle packTitleStyle;
	private GUIStyle packDescriptionStyle;
	private GUIStyle packLevelsStyle;
	/// <summary>
	/// This style is assigned from outside the class and is used for the ticket count label in
	/// OnGUI.
	/// </summary>
	public GUIStyle buttonTitleStyle;
	
	private Vector2[] positions = new Vector2[3];
	/// <summary>
	/// Local copy of the current profile's packs, refilled on enable and on refresh. It stays empty
	/// without a current profile, which hides the container window.
	/// </summary>
	private List<DefaultGamePack> packs = new List<DefaultGamePack>();
	/// <summary>
	/// GoThroughMessages sets this flag, and the next Update consumes and clears it.
	/// </summary>
	private bool refresh = false;
	
	public int maxDescriptionLength = 50;
	public int ticketFontSize = 18;
	public int titleFontSize = 24;
	public int descriptionFontSize = 16;
	public int levelsFontSize = 16;
	
	/// <summary>
	/// Index of the pack in the middle slot. Starting at 1 means three or more packs first show as
	/// 0, 1, 2 from left to right.
	/// </summary>
	private int startIndex = 1;
	
	void Awake()
	{
		// Starting disabled means OnEnable, and with it the pack loading, runs only when something
		// enables the component.
		this.enabled = false;
	}
	
	void Start () 
	{
		positions[0] = leftButtonPos;
		positions[1] = middleButtonPos;
		positions[2] = rightButtonPos;
	}
	
	/// <summary>
	/// Every enable rebuilds the pack list, rect parents and styles, so returning to this menu
	/// picks up the profile's latest packs.
	/// </summary>
	void OnEnable(){
		MenuManager.Instance.SetToDefaultMission();
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Packs_Viewed);
		packs.Clear ();
		if (MenuManager.Instance.profiles.currentProfile != null) {
			packs.AddRange (MenuManager.Instance.profiles.currentProfile.packs);
		}
		InitRects();
		InitStyles();
	}
	
	/// <summary>
	/// Parenting makes these rects follow buttonRect as drawPack moves it between slots.
	/// </summary>
	void InitRects()
	{
		titleRect.parent = buttonRect;
		descriptionRect.parent = buttonRect;
		levelsRect.parent = buttonRect;
		lockRect.parent = buttonRect;
		ticketRect.parent = buttonRect;
	}
	
	/// <summary>
	/// The styles are copied from the skin so that forcing white text does not alter the skin's
	/// shared styles.
	/// </summary>
	void InitStyles()
	{
	
		ticketStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ShopButtonPack"));
		packTitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("PrimaryTextMedium"));
		packTitleStyle.normal.textColor = Color.white;		
		
		packDescriptionStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryText2XSmall"));
		packDescriptionStyle.normal.textColor = Color.white;
		packLevelsStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryText2XSmall"));
		packLevelsStyle.normal.textColor = Color.white;
	}
	 
	
	/// <summary>
	/// Copying the positions every frame lets edits to the three public slot positions take effect
	/// without re-enabling.
	/// </summary>
	void Update () 
	{
		positions[0] = leftButtonPos;
		positions[1] = middleButtonPos;
		positions[2] = rightButtonPos;
		// The reload happens here rather than in the callback that sets the flag, and refresh is
		// cleared whether or not it was set.
		if (refresh) {
			packs.Clear ();	
			if (MenuManager.Instance.profiles.currentProfile != null) {
				packs.AddRange (MenuManager.Instance.profiles.currentProfile.packs);
			}
		}
		refresh = false;
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		bannerWindowStyle = GUI.skin.FindStyle("BannerWindow");
		containerWindowStyle = GUI.skin.FindStyle("ContainerWindow");
		navButtonStyle = GUI.skin.FindStyle("NavButton");
		imageStyle = GUI.skin.FindStyle("Image");
		titleStyle = GUI.skin.FindStyle("LevelTitle");
		GUI.depth = 0;
		// Window ids 1, 2 and 1000 must stay distinct; the id 1000 background window pushes itself
		// behind the others.
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, "choose a pack", bannerWindowStyle);
		if(TicketImage!=null)
		{
			// "N0" formats with group separators and no decimals, so 12345 becomes "12,345" in an
			// English culture.
			string tickets = MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable.ToString("N0");
			GUILayout.BeginArea(TicketAreaRect.GetRectAR());
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(TicketImage, imageStyle,GUILayout.Width(TicketRect.GetRectAR().width),GUILayout.Height(TicketRect.GetRectAR().height) );
			GUILayout.Label(tickets, buttonTitleStyle);
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		if(packs.Count > 0)
		{	
			GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);
		}
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background") );			
	}
	
	/// <summary>
	/// This runs each time the background window is drawn; BringWindowToBack keeps it behind the
	/// banner and container windows.
	/// </summary>
	void BackgroundWindow(int id)
	{
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}	
	
	void BannerWindow(int id)
	{
		
		if(GUI.Button(backButtonARRect.GetRectAR(), "back", navButtonStyle))
		{
			MenuManager.Instance.onBack();
		}
	}
	
	void ContainerWindow(int id)
	{
		DrawPacks();
	}
	
	/// <summary>
	/// Shows up to three packs around startIndex with wraparound. With count 4 and startIndex 0,
	/// the slots show packs 3, 0, 1. With fewer than three packs there are no arrows, and the
	/// initial startIndex of 1 puts pack 0 in slot 0 and pack 1 in slot 1.
	/// </summary>
	private void DrawPacks()
	{
		int count  = packs.Count;
	
		if(packs.Count >= 3)
		{
			if(GUI.Button(leftArrowRect.GetRectAR(), leftArrowTexture, imageStyle))
			{
				// Stepping back from 0 wraps to count-1, so with 5 packs index 0 becomes 4.
				startIndex--;
				if(startIndex < 0)
				{
					startIndex = count-1;
				}
			}	
		}
		
		if(packs.Count >=1)
		{
			// startIndex 0 wraps to the last pack. An index past the end, left over after the list
			// shrinks, is caught by drawPack.
			int index =(startIndex-1) < 0 ? count-1 : (startIndex-1);
			drawPack(index,0);
		}
		
		if(packs.Count >= 2)
		{
			drawPack(startIndex,1);			
		}
		if(packs.Count >= 3)
		{
			// Wraps to 0 past the last pack, so with 3 packs and startIndex 2 the right slot shows
			// pack 0.
			int index =(startIndex + 1) >= count ? 0 : (startIndex+1);
			drawPack(index, 2);
		}
		
		
		if(packs.Count >= 3)
		{
			if(GUI.Button(rightArrowRect.GetRectAR(), rightArrowTexture, imageStyle))
			{
				startIndex++;
				if(startIndex > count-1)
				{
					startIndex = 0;
				}
			}
		}
		
	}
	
	
	// Render a pack to the screen in the given slots
	private void drawPack(int index, int slot)
	{
		// Guards against a startIndex left over from a longer list.
		if(index >= packs.Count)
		{
			return;
		}
		DefaultGamePack pack = packs[index]; 
		// Moving the shared rect also moves the child rects parented in InitRects.
		buttonRect.screenPosition = positions[slot];
		if(renderButton(buttonRect, pack))
		{
			// Only a click on a downloaded pack reaches this point; it records the pack id and
			// opens the level menu.
			MenuManager.Instance.PackId = pack.packId;
			MenuManager.Instance.ActivateMenu<SelectLevelMenu>();
		}
	}
	
	
	
	// Render the Pack buttons
	private bool renderButton(ARRect buttonArea, DefaultGamePack pack)
	{
		bool result = false;
		Rect buttonRect = buttonArea.GetRectAR();
		
		string title = pack.title;
		string description = pack.description;
		string levels = "completed: " + pack.getLevelCompletedCount() + "/" + pack.Levels.Count;

		// Inside the group, coordinates are relative to the button, so the full-size button below
		// starts at 0,0.
		GUI.BeginGroup(buttonRect);
		
		
		bool displayImage = true;
		string imageName = pack.backgroundLocation;
		if(string.IsNullOrEmpty(imageName))
		{
			imageName = "default";
			displayImage = false;
		}
		
		// The predefined image keyed by pack title is tried first. The lookup by
		// backgroundLocation, or by "default" with displayImage false when that is empty, runs
		// only when the predefined asset is INVALID.
		ImageAsset imageAsset = MenuManager.Instance.caches.GetPredefinedAsset("PackImages", pack.title);
		if(imageAsset.assetStatus == AssetStatus.INVALID)
		{
			imageAsset = MenuManager.Instance.caches.GetAsset("PackImages", imageName, displayImage);
		}

		// Setting the image as titleStyle's background makes the whole button show the pack art.
		titleStyle.normal.background = imageAsset.GetImage();  
		if(GUI.Button(new Rect(0, 0, buttonRect.width, buttonRect.height),string.Empty, titleStyle))
		{
			// A click on a locked pack starts the download instead of returning true.
			if(pack.downloaded)
			{
				result = true;		
			}
			else
			{
				DownloadPack(pack);	

			}	
		}


		String ticketString = string.Empty;
		
		// A cost of 0 or below reads "download"; otherwise the label shows cost and currency, so 5
		// with a currency string of "tickets" gives "5 tickets". Being logged out overrides both
		// with "log in".
		if(pack.costToReedeem <= 0)
		{
			ticketString = "download";
		}
		else
		{
			ticketString = string.Format("{0} {1}", pack.costToReedeem, MenuManager.Instance.AppSettings.TicketCurrencyString);
		}
		
		if(MenuManager.Instance.LoginStatus == false)
		{
			ticketString = "log in";	
		}	
		
		GUI.Label(titleRect.GetRectAR(), title, packTitleStyle);
		GUI.Label(descriptionRect.GetRectAR(), description, packDescriptionStyle);
		GUI.Label (levelsRect.GetRectAR(), levels, packLevelsStyle);
		
		// Locked packs get the lock image and a second button that also calls DownloadPack.
		if(pack.downloaded == false)
		{
			GUI.DrawTexture(lockRect.GetRectAR(), lockTexture);	
			if(GUI.Button(ticketRect.GetRectAR(), ticketString, ticketStyle))
			{
				DownloadPack(pack);	
			}
		}
	
		GUI.EndGroup();
		return result;
	}
	
	
	/// <summary>
	/// Both choices clear the back stack before opening the log-in or sign-up menu.
	/// </summary>
	void showLogInOrCreatePrompt()
	{
		DialogManager.Instance.ShowChoice(
			"Not Logged In", 
			"Please log in or create an account in order to access the rest of the app!",
			false, 
			true, 
			"log in", delegate(){
				MenuManager.Instance.clearBackStack();
				MenuManager.Instance.ActivateMenu<LogInMenu>();
			}, 
			"create", delegate(){
				MenuManager.Instance.clearBackStack();
				MenuManager.Instance.ActivateMenu<SignUpMenu>();
			}
		);
	}

	private void DownloadPack(DefaultGamePack pack)
	{
		if(MenuManager.Instance.LoginStatus == false)
		{
			showLogInOrCreatePrompt();
			return;
		}
		
		
		
		// SendMessage calls the named method on every component of this GameObject, and
		// DontRequireReceiver makes a missing receiver no error. GetPack receives
		// SendTicketRequest's name as a string, so renaming that method means changing this
		// string.
		SendMessage("SetPack", pack, SendMessageOptions.DontRequireReceiver);
		SendMessage("GetPack","SendTicketRequest", SendMessageOptions.DontRequireReceiver);
		
	}
	
	/// <summary>
	/// Builds and sends a redeem request for the pack, with a loading dialog shown while it runs.
	/// The pack is carried as InternalData so the callbacks can read it back.
	/// </summary>
	void SendTicketRequest(DefaultGamePack pack)
	{	
		TicketUpdateRequest apiResult = new TicketUpdateRequest();
		apiResult.ExternalData = new APILoadingData(true, true, false, "downloading pack...");
		apiResult.ActionType = TicketActionType.REDEEMED;
		apiResult.ObjectId = pack.packId;
		apiResult.ObjectType = TicketObjectType.PACK;
		apiResult.PurchaseType = PurchaseType.VALTELOR;
		apiResult.InternalData = pack;
		
		apiResult.OnRequestBegin += DialogManager.Instance.ShowLoading;
		apiResult.OnRequestEnd += DialogManager.Instance.HideLoading;
		
		apiResult.OnRequestError += delegate(APIRequest obj)
		{
			DialogManager.Instance.ShowAlert("Couldn't reach server");
			
			PurchaseItemData internalData = obj.GetInternalData<PurchaseItemData>();
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack_Failed, internalData.Id);
		};
		
		// The reply is read as ProfileResponse or AppResponse depending on ReturnProfileResponse.
		// A null typed reply is retried as DefaultGSONResponse for its message, and a null there
		// gives the generic server error alert.
		apiResult.OnRequestCompletion += delegate(APIRequest result)
		{
			TicketUpdateRequest request = result as TicketUpdateRequest;
			DefaultGamePack internalData = result.GetInternalData<DefaultGamePack>();
		
			//should we return the update based on the profile or app call
			if(request.ReturnProfileResponse)
			{
				ProfileResponse successResult = result.GetResponse<ProfileResponse>();
				if(successResult != null)
				{
					// The profile is updated before valid is checked, so stored tickets and app
					// info follow the server even when the redemption fails.
					UserProfile newProfileData = new UserProfile(MenuManager.Instance.profiles.currentProfile.accountId, successResult.profileInfo, successResult.appInfo, null);
					
					MenuManager.Instance.profiles.UpdateProfile(newProfileData, true);		
					
					if(successResult.valid)
					{
						// renderButton draws a pack with downloaded set without the lock, and a
						// click on it opens the level menu.
						internalData.downloaded = true;
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack_Success, internalData.packId);		
					}
					//ticket purchase failure, throw up error alert
					else
					{
						string message = successResult.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);	
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}
				}
				else
				{
					DefaultGSONResponse failResult = result.GetResponse<DefaultGSONResponse>();
					if(failResult != null)
					{
						string message = failResult.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);		
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}
					else
					{
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");		
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}				
				}
			}
			else
			{
				AppResponse successResult = result.GetResponse<AppResponse>();
				if(successResult != null)
				{			
					if(successResult.valid)
					{
						AppDataHelper appHelper = new AppDataHelper();
						// App data is parsed only on a valid reply, with no message callback.
						appHelper.ParseAppResponse(successResult, null);	
						internalData.downloaded = true;
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack_Success, internalData.packId);		
					}
					//ticket purchase failure, throw up error alert
					else
					{
						string message = successResult.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);	
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}
				}
				else
				{
					DefaultGSONResponse failResult = result.GetResponse<DefaultGSONResponse>();
					if(failResult != null)
					{
						string message = failResult.message;
						if(message != null && message.Length > 0)
							DialogManager.Instance.ShowAlert(message);		
						
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}
					else
					{
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");		
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Tickets_Failed, internalData.packId);
					}				
				}				
			}
		};
		
		
		ValtelorAPI.UpdateTickets(apiResult);		
		// These analytics fire as soon as the request is sent, before any reply; Purchase_Pack is
		// logged only for packs with a positive cost.
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Download_Pack, pack.packId);
		if(pack.costToReedeem > 0)
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack, pack.packId);
		
	}
	
	
	/// <summary>
	/// A valid AppResponse is parsed with GoThroughMessages as the per-message callback and logs
	/// download success, plus purchase success for a priced pack. Otherwise the raw response text
	/// is shown in an alert, and failures are logged the same way.
	/// </summary>
	void TicketRequestResponse(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
	
		if(response != null && response.valid == true)
		{
			AppDataHelper appHelper = new AppDataHelper();
			appHelper.ParseAppResponse(response, GoThroughMessages);
			
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Download_Pack_Success, request.GetInternalData<DefaultGamePack>().packId);
			if(request.GetInternalData<DefaultGamePack>().costToReedeem > 0)
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack_Success, request.GetInternalData<DefaultGamePack>().packId);
		}
		else
		{
			DialogManager.Instance.ShowAlert("fetch error", request.Response);					
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Download_Pack_Failed, request.GetInternalData<DefaultGamePack>().packId);
			if(request.GetInternalData<DefaultGamePack>().costToReedeem > 0)
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Purchase_Pack_Failed, request.GetInternalData<DefaultGamePack>().packId);
		}
	}
	
	/// <summary>
	/// A message with code 2002 sets refresh, so the next Update reloads packs from the current
	/// profile; any other code is ignored.
	/// </summary>
	public void GoThroughMessages(MessageData message)
	{
		if(message.code == 2002)
		{
			refresh = true;
		}
	}
}
