/*
 * Draws the current player's profile screen with Unity's immediate-mode GUI: a banner with back
 * and edit buttons, a profile summary with a friends link, and a scrolling list of the player's
 * own community levels. OnEnable resets the paging state, builds text styles from the menu skin
 * and starts a level search; request callbacks toggle a loading flag that hides the list until the
 * request ends. OnGUI opens one window per region each frame. Start hooks DisplayLevels and
 * DisplayEnd into the ScrollViewer, which Update and LevelsWindow drive. The list shows fetched
 * levels a few at a time and fetches another server page only after every fetched level is
 * visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

public class PCProfileMenu : MonoBehaviour, IShowsTutorialAtStartup
{
	int selectedLevel;
	Texture [] myLevels;
	ScrollableView myScrollView;

	GUIStyle levelArrowStyle = new GUIStyle();

	GUIStyle levelTitleStyle;
	GUIStyle subtitleStyle;
	GUIStyle largeTextStyle;
	GUIStyle smallTextStyle;
	GUIStyle navButtonStyle;
	GUIStyle middleLeftText;
	GUIStyle middleCenterText;
	GUIStyle scrollViewDividerStyle;
	GUIStyle imageStyle;

	Vector2 scrollViewVectorLevel;

	public ARRect windowRect;

	public ARRect bannerRect;
	public Vector2 backButtonPosition;
	public Vector2 settingsButtonPosition;

	public ARRect navButtonARRect;

	public ARRect infoContainerRect;
	public ARRect profilePictureARRect;
	public Vector2 profilePicturePosition;
	public ARRect nameARRect;
	public Vector2 namePosition;
	public ARRect informationARRect;
	public Vector2 informationPosition;

	public ARRect containerARRect;
	public ARRect listButtonARRect;
	public ScrollViewer viewer;
	
	public ARRect dividerARRect;
	public Vector2 topDividerPosition;
	public Vector2 bottomDividerPosition;
	
	public ARRect actionArrowARRect;
	public Vector2 friendsArrowPosition;

	public ARRect actionTextARRect;
	public Vector2 friendsTextPosition;

	public ARRect actionClickableARRect;
	public Vector2 friendsClickablePosition;

	public ARRect levelTitleRect;
	public ARRect titleLevelsARRect;
	public Vector2 titleLevelsPosition;
	
	public ARRect levelsGridARRect;
	public Vector2 levelsGridPosition;

	public ARRect Add_RemoveFriendARRect;
	public Vector2 Add_RemoveFriendPosition;
	
	public ARRect FollowARRect;
	public Vector2 FollowPosition;
	public ARRect checkMarkARRect;
	public Vector2 friendCheckMarkPosition;
	public Vector2 followCheckMarkPosition;
	
	public ARRect scrollViewButtonARRect;
	public ARRect scrollViewArrowARRect;
	
	public Texture2D profilePicture;
	public Texture2D placeholderProfilePicture;
	public Texture2D placeholderLevelPicture;
	public Texture2D arrow;
	public Texture2D edit;
	public Texture2D trash;
	public Texture2D playArrow;
	public Texture2D underline;
	public Texture2D friendsIcon;
	public Texture2D empty;
	public Texture2D checkMark;
	
	public Texture2D levelSeparator;
	
	bool profileImageLoaded = true, profileImageLoading = false;
	
	WWWForm form;
	
	ProfileInfoData profileInfo;
	FriendInfoData friendInfo;
	
	string levelTitle = "My Published Levels";
	
	public ARRect scrollARRect;
	
	/// <summary>
	/// Number of fetched levels the list may show; it grows by showResultIncrement on each
	/// successful fetch and on each "show me more" click.
	/// </summary>
	int showResultCount = 0;
	/// <summary>
	/// Rows revealed per step. getResultIncrement is the number of levels asked from the server per
	/// page, so with 10 and 20 one fetched page takes two reveal steps.
	/// </summary>
	public int showResultIncrement = 10;
	public int getResultIncrement = 20;
	/// <summary>
	/// Page index of the most recent request; "load me more" asks for lastPage + 1.
	/// </summary>
	int lastPage = 0;
	/// <summary>
	/// True between a request's begin and end callbacks; while set, LevelsWindow skips rendering
	/// the list.
	/// </summary>
	bool loadingLevels = false;

		void Awake()
		{   
				// The component starts disabled, so OnEnable's reset and level fetch run only once
				// it is enabled later.
				this.enabled = false;
		}

	void Start () 
	{
		myScrollView = this.GetComponent<ScrollableView>(); 
		// Chains the rectangles so the viewer's scroll area is placed inside the levels container
		// and scrollARRect inside the scroll area.
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		// The viewer calls DisplayLevels to draw the rows and DisplayEnd after them. These hooks
		// are added once in Start, while OnEnable may run many times.
		viewer.onRenderList += this.DisplayLevels;
		viewer.onRenderListEnd += this.DisplayEnd;
	}

	void Update () 
	{
		// The viewer is a plain field, not a component Unity updates, so this menu forwards its
		// per-frame update.
		viewer.Update();
	}

	void OnEnable ()
	{
		// Empties the level list before a fresh search starts at page 0, so levels from a previous
		// visit are not shown again.
		MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
		profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;
		friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
		
		// Resets paging and loading state on each enable so a revisit starts with an empty list
		// and page 0.
		profileImageLoaded = true;
		profileImageLoading = false;
		
		showResultCount = 0;
		lastPage = 0;
		loadingLevels = false;
		
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");

		// Most styles are copies of the skin's styles, so changing their alignment does not change
		// the shared skin. navButtonStyle and imageStyle are used as they are and are not copied.
		subtitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
		subtitleStyle.alignment = TextAnchor.MiddleLeft;
		subtitleStyle.stretchHeight = true;
		
		levelTitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		levelTitleStyle.alignment = TextAnchor.UpperLeft;

		middleLeftText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
		middleLeftText.alignment = TextAnchor.MiddleLeft;

		middleCenterText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));

		imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");

		smallTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
		smallTextStyle.alignment = TextAnchor.UpperLeft;

		largeTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		largeTextStyle.alignment = TextAnchor.UpperLeft;

		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));

		// The arrow style is given the empty texture as its background and set to draw only its
		// image.
		levelArrowStyle.normal.background = empty;
		levelArrowStyle.imagePosition = ImagePosition.ImageOnly;

		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Viewed);

		performGetLevels(0, SortFields.LEVEL_UPDATED);
	}

	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;

		// Window ids keep each region separate between frames. The background window has id 1000
		// and is pushed behind the others inside its own callback.
		GUI.Window(1, bannerRect.GetRectAR(), BannerWindow, "My Profile", GUI.skin.FindStyle("BannerWindow"));

		GUI.Window(2, infoContainerRect.GetRectAR(), InformationWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));

		GUI.Window(3, levelTitleRect.GetRectAR(), LevelsTitleWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window(4, containerARRect.GetRectAR(), LevelsWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}

	void BackgroundWindow(int id)
	{
		// Each window callback lowers GUI.depth by one.
		GUI.depth -= 1;
		GUI.BringWindowToBack(id);
	}

	void BannerWindow(int id)
	{
		GUI.depth -= 1;

		Rect rect;
		rect = navButtonARRect.GetRectAR(backButtonPosition);
		if (GUI.Button(rect, "back", navButtonStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}
		rect = navButtonARRect.GetRectAR(settingsButtonPosition);
		// The edit button appears only when profile info exists and its summaryTitle is empty or
		// does not start with 'G'.
		if (MenuManager.Instance.profiles.currentProfile.profileInfo != null && (string.IsNullOrEmpty(MenuManager.Instance.profiles.currentProfile.profileInfo.summaryTitle) || MenuManager.Instance.profiles.currentProfile.profileInfo.summaryTitle[0] != 'G'))
		{
			if (GUI.Button(rect, "edit", navButtonStyle))
			{
				DialogManager.Instance.HideDialog("LoadingDialog");
				MenuManager.Instance.ActivateMenu<EditProfileMenu>(true, null);
			}
		}

	}

	void InformationWindow(int id)
	{
		GUI.depth -= 1;

		// Nothing is drawn in this window until profile info is available.
		if (profileInfo == null)
		{
			return;
		}

		// The picture is taken from the "ProfileImages" cache using the profile's image key.
		ImageAsset imageAsset = MenuManager.Instance.caches.GetAsset("ProfileImages", profileInfo.getProfileImage());
		GUI.Label(profilePictureARRect.GetRectAR(profilePicturePosition), imageAsset.GetImage(), GUIStyle.none);

		GUI.Label(nameARRect.GetRectAR(namePosition), profileInfo.getDisplay(), largeTextStyle);

		// The information line takes one of four forms. With a gender and a location it reads
		// "Gender | City, ST". With only one of them, that part alone is shown. With neither, it
		// shows "No Information". A location counts as present unless both city and state are
		// empty.
		if (profileInfo.getGender().Equals(string.Empty))
		{
			if (profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null)
			{
				if (profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty))
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle );
				}
				else
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.contact.contactInfo.address.getCity() + ", " + profileInfo.contact.contactInfo.address.getStateCode(), smallTextStyle );
				}
			}
			else
			{
				GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
			}
		}
		else
		{
			if (profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null)
			{
				if (profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty))
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender(), smallTextStyle);
				}
				else
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender() + " | " + profileInfo.contact.contactInfo.address.getCity() + ", " + profileInfo.contact.contactInfo.address.getStateCode(), smallTextStyle);
				}
			}
			else
			{
				GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender(), smallTextStyle);
			}
		}
		
		GUI.DrawTexture(dividerARRect.GetRectAR(topDividerPosition), underline);

		// With no friend info loaded, the count shows as "0 friends".
		int friendCount = 0;
		
		if (friendInfo != null)
		{
			friendCount = friendInfo.friendCount;
		}

		GUI.Label(actionTextARRect.GetRectAR(friendsTextPosition), friendCount + " friends", middleLeftText);
		GUI.DrawTexture(actionArrowARRect.GetRectAR(friendsArrowPosition), arrow);
		
		GUI.DrawTexture(dividerARRect.GetRectAR(bottomDividerPosition), underline);
		
		// A button drawn with no style and the empty texture covers the friends row, so the whole
		// row is clickable.
		if (GUI.Button(actionClickableARRect.GetRectAR(friendsClickablePosition), empty, GUIStyle.none))
		{
			friendsClicked();
		}
	}

	void LevelsTitleWindow(int id)
	{
		GUI.depth -= 1;
		GUI.Label(titleLevelsARRect.GetRectAR(titleLevelsPosition), levelTitle, levelTitleStyle);
	}

	void LevelsWindow(int id)
	{
		// While a request is in flight the list is not rendered, so rows are not drawn while the
		// level list is being reloaded.
		if (loadingLevels)
			return;

		viewer.Render();
	}

		void DisplayLevels()
		{
			// Iterates over a copy of the level list, so changes made during this pass, such as in
			// the play handler, do not disturb the loop.
			List<DefaultGameLevel> levelsList = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
	
			if (levelsList.Count == 0)
			{
				ShowZeroState();
			}
			else
			{
			// Loops up to showResultCount and skips indexes past the list's end. For example, with
			// 10 allowed and 4 levels, only 4 rows are drawn.
			for (int i = 0; i < showResultCount; i++)
			{
				if (i >= levelsList.Count)
					continue;
				DefaultGameLevel level = levelsList[i];

				string levelName = level.LevelName;
				
				if (string.IsNullOrEmpty(levelName))
				{
					levelName = "Untitled Level";
				}
				

				// Each row is sized by layout options: its width is capped at the scroll area's
				// width and its height at the arrow icon's height.
				GUILayout.BeginVertical(GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.MaxHeight(scrollViewArrowARRect.GetRectAR().height));
				GUILayout.BeginHorizontal();
				GUILayout.Label(string.Format("{0}", levelName), subtitleStyle);
				GUILayout.FlexibleSpace();
				
				//EDIT
				GUILayout.Label(edit, imageStyle, GUILayout.Width(scrollViewArrowARRect.GetRectAR().width), GUILayout.Height(scrollViewArrowARRect.GetRectAR().height));
				// Each icon is drawn as a layout label, and an invisible button is then placed
				// over that label's rectangle to make it clickable.
				Rect r = GUILayoutUtility.GetLastRect();
				if (GUI.Button(r, "", scrollViewDividerStyle))
				{
					if (myScrollView.selected)
					{
					}
				}
				//TRASH
				GUILayout.Label(trash, imageStyle, GUILayout.Width(scrollViewArrowARRect.GetRectAR().width), GUILayout.Height(scrollViewArrowARRect.GetRectAR().height));
				r = GUILayoutUtility.GetLastRect();
				if (GUI.Button(r, "", scrollViewDividerStyle))
				{
					if (myScrollView.selected)
					{
					}
				}
				
				//PLAY
				GUILayout.Label(playArrow, imageStyle, GUILayout.Width(scrollViewArrowARRect.GetRectAR().width), GUILayout.Height(scrollViewArrowARRect.GetRectAR().height));
				r = GUILayoutUtility.GetLastRect();
				if (GUI.Button(r, "", scrollViewDividerStyle))
				{
					// The play action runs only while the scroll view reports selected as true.
					if (myScrollView.selected)
					{
					    // Before the preview menu opens, the level is added to the community pack
					    // and the manager's mission, game, pack and level ids are set, with the
					    // pack set to COMMUNITY.
					    MenuManager.Instance.profiles.currentProfile.AddLevelToCommunity(level);
						MenuManager.Instance.MissionId = 0;
						MenuManager.Instance.GameId = 0;
						MenuManager.Instance.PackId = (int)DefaultPackId.COMMUNITY;
						MenuManager.Instance.LevelId = level.GameLevelId;
						MenuManager.Instance.levelToPreview = level;
						MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true, null);
					}
				}
								
				GUILayout.EndHorizontal();
				GUILayout.Label(levelSeparator, imageStyle, GUILayout.Width(scrollARRect.GetRectAR().width), GUILayout.ExpandWidth(true));

				GUILayout.EndVertical();
			}
			}
		}

		void DisplayEnd()
		{
			float height = listButtonARRect.GetRectAR().height;
			List<DefaultGameLevel> levelsList = MenuManager.Instance.profiles.currentProfile.communityPack.Levels;
			if (levelsList.Count != 0)
			{
				// "show me more" reveals levels already fetched. "load me more" appears only once
				// all fetched levels are visible and the pack reports more results. Example with
				// 10 and 20: the first fetch gives 20 levels and showResultCount 10. One click
				// raises it to 20. The next click requests page 1, and a successful result raises
				// it to 30.
				if (showResultCount < levelsList.Count)
				{
					if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
					{
						showResultCount += showResultIncrement;
					}
				}
				else if (MenuManager.Instance.profiles.currentProfile.communityPack.hasMoreResults)
				{
					if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
					{
						performGetLevels(lastPage+1, SortFields.LEVEL_UPDATED);
					}
				}
			}


		}

	void gamesClicked()
	{
		Debug.Log("Games Clicked");
	}
	
	void levelsClicked()
	{
		Debug.Log("Levels Clicked");

		// The back stack passes the profile info and an empty account id to the levels list menu.
		BackStackObject backStack = new BackStackObject();
		backStack.add(LevelsListMenu.PROFILE_INFO, profileInfo);
		backStack.add(LevelsListMenu.ACCOUNT_ID, string.Empty);
		MenuManager.Instance.ActivateMenu<LevelsListMenu>(true, null, backStack);
	}
	
	void groupsClicked()
	{
		Debug.Log("Groups Clicked");

		MenuManager.Instance.ActivateMenu<GroupsListMenu>(true, null);
	}
	
	void friendsClicked()
	{
		Debug.Log("Friends Clicked!");
		// Clears userProfileId before opening the friends list.
		MenuManager.Instance.userProfileId = string.Empty;
		MenuManager.Instance.ActivateMenu<FriendsListMenu>(true, null);
	}
	

	/// <summary>
	/// Yields each frame until the download finishes or reports an error. It then loads the result
	/// into a new ARGB32 texture, sized to the picture's rectangle, with no mipmaps.
	/// </summary>
	IEnumerator PerformLoadImage(WWW www)
	{
		Debug.Log ("LOAD IMAGE: " + www.url.ToString());
		while(!www.isDone && www.error == null)
		{
			yield return null;
		}
		profilePicture = new Texture2D((int)profilePictureARRect.GetRectAR(profilePicturePosition).width, (int)profilePictureARRect.GetRectAR(profilePicturePosition).height, TextureFormat.ARGB32, false);
		www.LoadImageIntoTexture(profilePicture);	
		profileImageLoaded = true;
	}
	
	private void performGetLevels(int page, SortFields sortField)
	{
		lastPage = page;
		FindLevelRequest request = new FindLevelRequest();
		request.SortField = sortField;
		// Page is sent as an offset: page 1 with 20 per page sends 20.
		request.Page = page * getResultIncrement;
		request.PageSize = getResultIncrement;
		request.ResultsInDescendingOrder = true;
		request.ReturnScores = true;
		// Restricts the search to levels the player owns in the COMMUNITY pack, newest update
		// first, with scores and object counts returned.
		request.AddOwnershipFilters(Ownership.MINE);
		request.ReturnGameObjectCount = true;
		request.AddPackIds((int)DefaultPackId.COMMUNITY);
		
		request.AddResponseGroups(new ResponseGroup[]{ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY, ResponseGroup.PROFILE});
		
		request.OnRequestCompletion += getLevelsSuccess;
		request.OnRequestError += ServerDown;
		
		// The begin and end callbacks switch the loading flag and the title text, which
		// LevelsTitleWindow shows as "Loading..." during the request.
		request.OnRequestBegin += delegate(APIRequest obj) {
			loadingLevels = true;
			levelTitle = "My Published Levels - Loading...";
		};
		request.OnRequestEnd += delegate(APIRequest obj) {
			loadingLevels = false;
			levelTitle = "My Published Levels";
		};
		// Failed and invalid requests show their own alerts, and request errors go to ServerDown.
		request.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet",
			                                 "Please turn on wifi or you Internet connection");
		};
		request.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Invalid Identifier",
			                                 "Please ensure that you are logged in!");
		};
		
		ValtelorAPI.FindLevels(request);
	}
	
	private void getLevelsSuccess(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
		// A null or invalid response shows an alert and leaves showResultCount unchanged.
		if (response != null && response.valid)
		{
			AppDataHelper dataHelper = new AppDataHelper();
			MissionResponse temp = dataHelper.ParseAppResponse(response);
			
			// Reveals one more step of rows for the newly fetched page.
			showResultCount += showResultIncrement;
			
			// Profile and friend info are read from the current profile again after a successful
			// parse.
			profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;
			friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
		}
		else
		{
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		}
	}
	
	private void ServerDown(APIRequest request)
	{
		DialogManager.Instance.ShowAlert("Server Unavailable");
	}

	public bool HasInternetConnection
	{
		// Reports a connection whenever reachability is anything other than NotReachable.
		get { return iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable;}
	}

	public string TutorialToShow
	{
		get { return tutorialToShow; }
	}
	/// <summary>
	/// The tutorial name is empty unless it is set on the component.
	/// </summary>
	public string tutorialToShow = string.Empty;

	public void ShowTutorial()
	{
		DialogManager.Instance.ShowTutorial(TutorialToShow, null);
	}

	void ShowZeroState()
	{
		string screenText = "You haven't created any levels yet!\nClick here to create some now!";
		// The zero-state text fills the whole list area as one button. Clicking it sets the pack
		// to REAL_DEACTIVATED and the level id to 0, then opens the level object menu.
		if (GUILayout.Button(screenText, middleCenterText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true))) 
		{
			MenuManager.Instance.PackId = (int)DefaultPackId.REAL_DEACTIVATED;
			MenuManager.Instance.LevelId = 0;
			MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu", false, null);
		}
	}
}
