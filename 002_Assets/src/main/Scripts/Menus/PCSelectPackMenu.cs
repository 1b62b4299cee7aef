/*
 * Shows the pack selection screen: a banner with a back button, a ticket counter, and a scrollable
 * row of pack tiles drawn with Unity's immediate-mode GUI. OnEnable copies the current profile's
 * packs into a local list, loads pack textures and sums completed levels. OnGUI opens the windows,
 * and the container window asks the scroll viewer to render, which goes through the DrawPacks
 * callback that Start registers. Each tile decides from login state, list position and progress
 * whether tapping it opens, locks, downloads or asks for login. Download replies and message
 * callbacks can set a refresh flag that Update uses to rebuild the list on the next frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

public class PCSelectPackMenu : MonoBehaviour {
	
	/// <summary>
	/// The click outcome chosen per tile by renderButton: OPEN returns true so DrawPacks opens the
	/// level menu, and LOGIN and DOWNLOAD start their flows. COMPLETE only draws the lock and does
	/// nothing on click.
	/// </summary>
	enum Action {
		OPEN,
		LOGIN,
		COMPLETE,
		DOWNLOAD
	}
	
	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect backButtonARRect;
	
	public ARRect containerARRect;
	
	public ARRect buttonRect;
	public ARRect iconRect;
	public ARRect dividerRect;
	public ARRect titleRect;
	public ARRect messageRect;
	public ARRect descriptionRect;
	public ARRect levelsRect;
	public ARRect leftArrowRect;
	public ARRect rightArrowRect;
	public ARRect lockRect;
	public ARRect ticketRect;
	
	public ARRect TicketAreaRect;
	public ARRect TicketRect;
	public ARRect TicketCountRect;
	
	public ARRect scrollARRect;
	
	public Vector2 leftButtonPos;
	public Vector2 middleButtonPos;
	public Vector2 rightButtonPos;
	
	public Texture2D leftArrowTexture;
	public Texture2D rightArrowTexture;
	
	public Texture2D playTexture;
	
	public Texture2D dividerTexture;
	
	public Texture2D lockTexture;
	
	public Texture2D TicketImage;
	
	GUIStyle containerWindowStyle;
	GUIStyle navButtonStyle;
	GUIStyle bannerWindowStyle;
	
	GUIStyle imageStyle;
	GUIStyle titleStyle;
	GUIStyle packTitleStyle;
	GUIStyle packDescriptionStyle;
	GUIStyle packLevelsStyle;
	
	GUIStyle loginStyle;
	GUIStyle completedStyle;
	
	GUIStyle scrollViewDividerStyle;
	
	/// <summary>
	/// Filled from the three inspector button positions in Start, in left, middle, right order.
	/// </summary>
	Vector2[] positions = new Vector2[3];
	
	/// <summary>
	/// A local copy of the current profile's pack list, rebuilt in OnEnable and when refresh is
	/// set, so clearing it never touches the profile's own list.
	/// </summary>
	List<DefaultGamePack> packs = new List<DefaultGamePack>();
	
	public ScrollViewer viewer;
	/// <summary>
	/// Sum of completed levels over every pack at enable time; renderButton compares it with a
	/// pack's costToReedeem to decide whether that pack is still locked.
	/// </summary>
	int completedTotal;
	/// <summary>
	/// Set by GoThroughMessages; Update consumes it once and clears it every frame.
	/// </summary>
	bool refresh;
	
    public PCSelectPackMenu()
        : base()
    { }
	
	void Awake( )
	{
		// The component starts disabled, so the loading in OnEnable runs only when something
		// enables this menu.
		enabled = false;
	}
	
	// Use this for initialization
	void Start () {
		
		positions[0] = leftButtonPos;
		positions[1] = middleButtonPos;
		positions[2] = rightButtonPos;
		
		// Chains the layout rects so the scroll content is placed inside the viewer, and the
		// viewer inside the container window.
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		
		// The pack tiles are drawn from inside the viewer's list callback rather than directly
		// from OnGUI.
		viewer.onRenderList += DrawPacks;
	}
	
	void OnEnable()
	{
		MenuManager.Instance.SetToDefaultMission();
		
		ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Packs_Viewed );
		
		packs.Clear();
		// With no current profile, the list stays empty and OnGUI skips the container window.
		if (MenuManager.Instance.profiles.currentProfile != null)
		{
			packs.AddRange( MenuManager.Instance.profiles.currentProfile.packs );
		}
		
		TextureManager.Instance.LoadPacks();
		
		InitRects();
		InitStyles();
	
		// Runs after the packs are copied, because it sums over the local list.
		InitLevelCount();
	}
	
	void OnDisable()
	{
		if (TextureManager.Instance != null)
		{
			TextureManager.Instance.UnloadPacks();
		}
	}
	
	void InitRects()
	{
		// Every tile's sub-rects are placed relative to the shared button rect, so one rect sizes
		// all tiles.
		titleRect.parent = buttonRect;
		descriptionRect.parent = buttonRect;
		levelsRect.parent = buttonRect;
		lockRect.parent = buttonRect;
		ticketRect.parent = buttonRect;
	}
	
	void InitStyles()
	{

		// Copies of the skin styles are made here so setting the text colour to white doesn't
		// change the shared skin. The other styles are used by reference.
		packTitleStyle = new GUIStyle( MenuManager.Instance.menuSkin.FindStyle ( "PrimaryTextMedium" ) );
		packTitleStyle.normal.textColor = Color.white;
		
		packDescriptionStyle = new GUIStyle( MenuManager.Instance.menuSkin.FindStyle ( "SecondaryText2XSmall" ) );
		packDescriptionStyle.normal.textColor = Color.white;
		
		packLevelsStyle = new GUIStyle( MenuManager.Instance.menuSkin.FindStyle ( "SecondaryText2XSmall" ) );
		packLevelsStyle.normal.textColor = Color.white;

		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle( "BannerWindow" );
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle( "ContainerWindow" );
		
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		
		imageStyle = MenuManager.Instance.menuSkin.FindStyle( "Image" );
		titleStyle = MenuManager.Instance.menuSkin.FindStyle( "LevelTitle" );
		
		scrollViewDividerStyle = MenuManager.Instance.menuSkin.FindStyle( "ScrollViewItem" );
		
		completedStyle = MenuManager.Instance.menuSkin.FindStyle( "ColumnButtonToggled" );
	}
	
	void InitLevelCount()
	{
		completedTotal = 0;
		foreach(DefaultGamePack p in packs)
		{
			completedTotal += p.getLevelCompletedCount();
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		// The list is re-read from the profile only when a message callback asked for it;
		// completedTotal isn't recomputed here.
		if ( refresh )
		{
			packs.Clear();
			if (MenuManager.Instance.profiles.currentProfile != null)
			{
				packs.AddRange( MenuManager.Instance.profiles.currentProfile.packs );
			}
		}
		
		refresh = false;
		
		// Forwarded every frame so the scroll viewer can process its own input and motion.
		viewer.Update();
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0;
		
		GUI.Window ( 1, bannerARRect.GetRectAR(), BannerWindow, "choose a pack", bannerWindowStyle );
		
		if ( TicketImage != null )
		{
			// "N0" formats the count with group separators and no decimals, e.g. 12345 becomes
			// "12,345" under an English culture.
			string ticketCount = MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable.ToString("N0");
			
			GUILayout.BeginArea ( TicketAreaRect.GetRectAR() );
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			GUILayout.Label ( TicketImage, imageStyle, GUILayout.Width ( TicketRect.GetRectAR().width ), GUILayout.Height ( TicketRect.GetRectAR().height ) );
			GUILayout.Label ( ticketCount, imageStyle );
			
			GUILayout.EndHorizontal();
			GUILayout.EndArea();
		}
		
		// The container window is skipped entirely when there are no packs, so the viewer and
		// DrawPacks aren't called.
		if ( packs.Count > 0 ) GUI.Window ( 2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle );
		GUI.Window ( 3, messageRect.GetRectAR(), MessageWindow, "Tap on one of the unlocked packs to play!" , packTitleStyle );
		
		// The background window is declared last but pushes itself behind the others in
		// BackgroundWindow.
		GUI.Window ( 1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle( "Background" ) );
	}
	
	void MessageWindow( int id )
	{
		
	}
	
	void BackgroundWindow( int id )
	{
		GUI.depth--;
		
		// Keeps this full-screen window under the banner, container and message windows, so it
		// doesn't hide them or take their clicks.
		GUI.BringWindowToBack ( id );
	}
	
	void BannerWindow( int id )
	{
		if ( GUI.Button ( backButtonARRect.GetRectAR(), "back", navButtonStyle ) )
		{
			MenuManager.Instance.onBack();
		}
	}
	
	void ContainerWindow( int id )
	{
		viewer.Render();
	}
	
	/// <summary>
	/// Lays the tiles out left to right in one row whose height is capped by the scroll rect. A
	/// tapped OPEN tile stores its packId in the menu manager before switching to the level menu.
	/// </summary>
	void DrawPacks( )
	{
		GUILayout.BeginHorizontal( GUILayout.MaxHeight( scrollARRect.GetRectAR().height ) );
		
		int l = packs.Count;
		for ( int i = 0; i < l; i ++ )
		{
			DefaultGamePack pack = packs[i];
			if ( renderButton ( pack ) ) {
				MenuManager.Instance.PackId = pack.packId;
				MenuManager.Instance.ActivateMenu< SelectLevelMenu >( true );
			}
		}
		
		GUILayout.EndHorizontal ();
	}
	
	/// <summary>
	/// Draws one pack tile and returns true only when an unlocked tile is tapped while the viewer
	/// reports selected. The lock state comes from the pack's index in the profile's own pack list.
	/// </summary>
	bool renderButton( DefaultGamePack pack )
	{
		bool ret = false;
		
		string title = pack.title;
		
		// Default status label, e.g. "3/12 completed".
		string input = pack.getLevelCompletedCount () + "/" + pack.Levels.Count + " completed";
		
		Action act = Action.OPEN;
		
		// The index is looked up in the profile list, not in the local copy; a pack missing from
		// it gets -1.
		int index = MenuManager.Instance.profiles.currentProfile.packs.IndexOf( pack );
		
		bool restore = false;
		
		// Rules applied only when logged in and the summary title is empty or doesn't start with
		// 'G'. Otherwise every pack except index 0 asks for login.
		if ( MenuManager.Instance.LoginStatus && (string.IsNullOrEmpty(MenuManager.Instance.profiles.currentProfile.profileInfo.summaryTitle) || MenuManager.Instance.profiles.currentProfile.profileInfo.summaryTitle[0] != 'G' ) )
		{
			// Packs at indexes 1 to 5 unlock by progress: with completedTotal 7 and costToReedeem
			// 10, the tile shows "finish 10 levels" and stays locked. At 10 or more, it falls
			// through to OPEN.
			if ( index >= 1 && index <= 5 && completedTotal < pack.costToReedeem )
			{
				act = Action.COMPLETE;
				input = string.Format("finish {0} levels", pack.costToReedeem);
			}
			else if ( index > 5 && !pack.downloaded )
			{
				// Packs past index 5 that aren't downloaded yet must be fetched, and cost tokens
				// when costToReedeem is positive.
				act = Action.DOWNLOAD;
				if ( pack.costToReedeem > 0 )
				{
					input = string.Format("costs {0} tokens", pack.costToReedeem);
				}
				else
				{
					input = "download now";
				}
			}
		}
		else if ( index != 0 )
		{
			act = Action.LOGIN;
			input = "log in";
			// Only login-locked tiles get the extra Restore button under the tile.
			restore = true;
		}
		
		// Must run before the vertical group below, because it sets the background on the shared
		// titleStyle that this tile is drawn with.
		SetPackTexture( pack );
		
		GUILayout.BeginVertical();
		GUILayout.BeginVertical( string.Empty, titleStyle, GUILayout.MinWidth ( buttonRect.GetRectAR().width ), GUILayout.MinHeight ( buttonRect.GetRectAR().height ) );
		
		if ( act != Action.OPEN )
		{
			// Locked tiles draw the lock texture over the pack art; open tiles use an empty image
			// layer of the same size.
			GUILayout.BeginVertical( lockTexture, imageStyle, GUILayout.MinWidth ( buttonRect.GetRectAR().width ), GUILayout.MinHeight ( buttonRect.GetRectAR().height ) );
		}
		else
		{
			GUILayout.BeginVertical( string.Empty, imageStyle, GUILayout.MinWidth ( buttonRect.GetRectAR().width ), GUILayout.MinHeight ( buttonRect.GetRectAR().height ) );
		}

		GUILayout.FlexibleSpace();
		
		GUILayout.Label(title, packTitleStyle, GUILayout.ExpandWidth(true));
		
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginHorizontal();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.Label(input, completedStyle, GUILayout.MinWidth ( buttonRect.GetRectAR().width * 0.75f ), GUILayout.MinHeight( buttonRect.GetRectAR().height * 0.15f ) );
		
		GUILayout.FlexibleSpace();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.EndVertical();
		
		// After both groups close, the last rect is the whole tile. An invisible button laid over
		// it catches the tap for the entire tile.
		Rect r = GUILayoutUtility.GetLastRect();
		
		if ( GUI.Button ( r, string.Empty, scrollViewDividerStyle ) )
		{
			// Taps are acted on only while the viewer's selected flag is set.
			if ( viewer.selected )
			{
				switch ( act )
				{
					case Action.COMPLETE:
						// Locked by progress, so the tap is ignored.
						ret = false;
					break;
					
					case Action.DOWNLOAD:
						DownloadPack ( pack );
					break;
					
					case Action.LOGIN:
						ShowLogInOrCreatePrompt();
					break;
					
					case Action.OPEN:
						ret = true;
					break;
				}
			}
		}
		
		if ( restore )
		{
			// Empty boxes add spacing above and below the centred Restore button.
			GUILayout.Box(string.Empty, GUIStyle.none);
			GUILayout.BeginHorizontal();
			
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			
			if ( GUILayout.Button("Restore", completedStyle, GUILayout.MinWidth ( buttonRect.GetRectAR().width * 0.75f ), GUILayout.MinHeight( buttonRect.GetRectAR().height * 0.15f ) ) )
			{
				if ( viewer.selected )
				{
					// When logged in, Restore logs out first, and the logout success handler opens
					// the login menu. When logged out, it goes there directly.
					if ( MenuManager.Instance.LoginStatus )
					{
						performLogOut();
					}
					else
					{
						MenuManager.Instance.clearBackStack();
						MenuManager.Instance.ActivateMenu( MenuManager.Instance.LogInMenuName, false );
					}
				}
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.FlexibleSpace();
			
			GUILayout.EndHorizontal();
			GUILayout.Box(string.Empty, GUIStyle.none);
		}
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndVertical();
		
		return ret;
	}
	
	/// <summary>
	/// Picks the tile art. It takes the icon when high resolution is on and an icon path exists,
	/// otherwise the background path. It checks the loaded pack textures first, then the asset
	/// caches, and ends on the default pack texture.
	/// </summary>
	void SetPackTexture( DefaultGamePack pack )
	{
		string loc = pack.backgroundLocation;
		
		if ( TextureManager.Instance.UseHighResolution )
		{
			if ( !string.IsNullOrEmpty( pack.iconLocation ) )
			{
				loc = pack.iconLocation;
			}
		}
		
		Texture2D image = null;
		if ( !string.IsNullOrEmpty ( loc ) )
		{
			if ( TextureManager.Instance.packTextures.ContainsKey ( loc ) )
			{
				image = TextureManager.Instance.packTextures[loc];
			}
		}	
		
		if ( image == null )
		{
			bool assetCheck = true;
			// fallback on default asset
			if ( string.IsNullOrEmpty ( loc ) )
			{
				// With no path at all, the cache is asked for a "default" entry and the asset
				// check is turned off.
				loc = "default";
				assetCheck = false;
			}
			
			// The cache lookup by loc runs only when no valid predefined image exists for the pack
			// title. When one does exist, image stays null here and the default pack texture is
			// used.
			ImageAsset asset = MenuManager.Instance.caches.GetPredefinedAsset("PackImages", pack.title);
			if ( asset.assetStatus == AssetStatus.INVALID )
			{
				image = MenuManager.Instance.caches.GetAsset("PackImages", loc, assetCheck ).GetImage();
			}
		}
		
		if ( image != null )
		{
			titleStyle.normal.background = image;
		}
		else
		{
			titleStyle.normal.background = TextureManager.Instance.defaultPackTexture;
		}
	}
	
	void ShowLogInOrCreatePrompt( )
	{
		// Both choices clear the back stack first, so leaving to login or sign-up can't return to
		// this menu with Back.
		DialogManager.Instance.ShowChoice("Not Logged In", "Please log in or create an account in order to access the rest of the app!", false, true,
		                                  "log in", delegate {
												MenuManager.Instance.clearBackStack();
												MenuManager.Instance.ActivateMenu< LogInMenu >();
											},
										  "create", delegate {
												MenuManager.Instance.clearBackStack();
												MenuManager.Instance.ActivateMenu< SignUpMenu >();
											} );
	}
	
	void DownloadPack( DefaultGamePack pack )
	{
		if ( !MenuManager.Instance.LoginStatus )
		{
			ShowLogInOrCreatePrompt();
		}
		else
		{
			// Both messages go to every component on this GameObject; DontRequireReceiver keeps
			// Unity from logging an error when no component handles them.
			SendMessage( "SetPack", pack, SendMessageOptions.DontRequireReceiver );
			SendMessage( "GetPack", "SendTicketRequest", UnityEngine.SendMessageOptions.DontRequireReceiver );
		}
	}
	
	/// <summary>
	/// Builds and sends a ticket redeem request for the pack, carrying the pack as internal data so
	/// the completion handler can mark it downloaded.
	/// </summary>
	void SendTicketRequest( DefaultGamePack pack )
	{
		TicketUpdateRequest request = new TicketUpdateRequest();
		request.ExternalData = new APILoadingData( true, true, false, "downloading pack...");
		request.ActionType = TicketActionType.REDEEMED;
		request.ObjectId = pack.packId;
		request.ObjectType = TicketObjectType.PACK;
		request.PurchaseType = PurchaseType.VALTELOR;
		request.InternalData = pack;
		
		
		
		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		request.OnRequestError += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Couldn't reach server");
			
			PurchaseItemData data = (PurchaseItemData) obj.GetInternalData<PurchaseItemData>();
			ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack_Failed, data.Id );
		};
		request.OnRequestCompletion += delegate(APIRequest obj) {
			TicketUpdateRequest lobj = obj as TicketUpdateRequest;
			DefaultGamePack pack1 = (DefaultGamePack) obj.GetInternalData<DefaultGamePack>();
			
			// When the server returns a profile, the local profile is replaced before checking
			// validity, so token counts update even on a refused redeem.
			if ( lobj.ReturnProfileResponse )
			{
				ProfileResponse response = obj.GetResponse<ProfileResponse>();
				if ( response != null )
				{
					MenuManager.Instance.profiles.UpdateProfile( new UserProfile( MenuManager.Instance.profiles.currentProfile.accountId, response.profileInfo, response.appInfo, null ), true );
					
					if ( response.valid )
					{
						pack1.downloaded = true;
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack_Success, pack1.packId );
					}
					else
					{
						string message = response.message;
						if ( message != null && message.Length > 0 )
						{
							DialogManager.Instance.ShowAlert( message );
						}
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
				}
				else
				{
					// A reply that doesn't parse as the expected type is read as a generic reply
					// so its message can still be shown.
					DefaultGSONResponse response1 = obj.GetResponse<DefaultGSONResponse>();
					
					if ( response1 != null )
					{
						string message = response1.message;
						if ( message != null && message.Length > 0 )
						{
							DialogManager.Instance.ShowAlert( message );
						}
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
					else
					{
						DialogManager.Instance.ShowAlert( "server error", "the server response was not formatted correctly" );
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
				}
			}
			else
			{
				// Without a profile reply, the app reply is parsed with no message callback, and
				// the pack is marked downloaded only when the reply is valid.
				AppResponse response = obj.GetResponse<AppResponse>();
				if ( response != null )
				{
					if ( response.valid )
					{
						AppDataHelper helper = new AppDataHelper();
						helper.ParseAppResponse( response, null );

						pack1.downloaded = true;
						
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack_Success, pack1.packId );
					}
					else
					{
						string message = response.message;
						if ( message != null && message.Length > 0 )
						{
							DialogManager.Instance.ShowAlert( message );
						}
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
				}
				else
				{
					DefaultGSONResponse response1 = obj.GetResponse<DefaultGSONResponse>();

					if ( response1 != null )
					{
						string message = response1.message;
						if ( message != null && message.Length > 0 )
						{
							DialogManager.Instance.ShowAlert( message );
						}
						
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
					else
					{
						DialogManager.Instance.ShowAlert( "server error", "the server response was not formatted correctly" );
						ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Tickets_Failed, pack1.packId );
					}
				}
			}
		};
		

		// The download and purchase analytics below are sent as soon as the request is handed off,
		// before any reply arrives.
		ValtelorAPI.UpdateTickets( request );
		ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Download_Pack, pack.packId );
		
		if ( pack.costToReedeem > 0 )
		{
			ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack, pack.packId );
		}
	}
	
	/// <summary>
	/// Handles an app-data reply: a valid reply is parsed with GoThroughMessages as its message
	/// callback, and otherwise the raw response text is shown. Purchase analytics are sent only for
	/// packs with a positive cost.
	/// </summary>
	void TicketRequestResponse(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
		
		if ( response != null && response.valid )
		{
			AppDataHelper helper = new AppDataHelper();
			helper.ParseAppResponse( response, GoThroughMessages );
			
			ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Download_Pack_Success, request.GetInternalData<DefaultGamePack>().packId );
			
			if ( request.GetInternalData<DefaultGamePack>().costToReedeem > 0 )
			{
				ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack_Success, request.GetInternalData<DefaultGamePack>().packId );
			}
		}
		else
		{
			DialogManager.Instance.ShowAlert( "fetch error", request.Response );
			ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Download_Pack_Failed, request.GetInternalData<DefaultGamePack>().packId );
			
			if ( request.GetInternalData<DefaultGamePack>().costToReedeem > 0 )
			{
				ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Purchase_Pack_Failed, request.GetInternalData<DefaultGamePack>().packId );
			}
		}
	}
	
	public void GoThroughMessages( MessageData message )
	{
		// Code 2002 makes the next Update rebuild the pack list from the profile; other codes are
		// ignored.
		if ( message.code == 2002 )
		{
			refresh = true;
		}
	}
	
	/// <summary>
	/// Starts a logout call with a loading dialog. The outcome arrives in onLogOutSuccess or
	/// OnLogoutFailed.
	/// </summary>
	public void performLogOut()
	{
		LogoutRequest request = new LogoutRequest();
		request.ExternalData = new APILoadingData( true, true, false, "logging out" );
		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		request.OnRequestError += OnLogoutFailed;
		request.OnRequestCompletion += onLogOutSuccess;
		
		APIHandler.Instance.MakeAPIRequest( request );
	}
	
	/// <summary>
	/// A reply that is missing or not valid is treated like a failed request.
	/// </summary>
	public void onLogOutSuccess(APIRequest obj)
	{
		DefaultGSONResponse response = obj.GetResponse<DefaultGSONResponse>();
		if ( response != null && response.valid )
		{
			ValtelorAPI.SendAnalytic( AnalyticDefinedTags.Logged_Out );
			
			MenuManager.Instance.LoginStatus = false;
			// The account id is set to 0 before the disk lookup below, so the lookup uses 0. If
			// that fails, the guest profile is tried, and then a new empty profile.
			MenuManager.Instance.LoginAccountId = 0;
			
			UserProfile profile = null;
			
			if ( !MenuManager.Instance.profiles.LoadProfileFromDisk( MenuManager.Instance.LoginAccountId, out profile ) )
			{
				if ( !MenuManager.Instance.profiles.LoadGuestProfile( out profile ) )
				{
					profile = new UserProfile();
				}
			}
			
			MenuManager.Instance.profiles.currentProfile = profile;
			
			MenuManager.Instance.clearBackStack();
			// The back stack is cleared so Back from the login menu doesn't return to a screen
			// built for the old profile.
			MenuManager.Instance.ActivateMenu( MenuManager.Instance.LogInMenuName, false );
		}
		else
		{
			ShowLogoutFailure();
		}
	}
	
	void OnLogoutFailed( APIRequest obj )
	{
		ShowLogoutFailure();
	}
	
	void ShowLogoutFailure()
	{
		DialogManager.Instance.ShowAlert( "Not Logged Out", "We're sorry but we were unable to log you out. Please try again later." );
	}
}
