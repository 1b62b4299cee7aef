/*
 * Draws the current user's profile screen with Unity's immediate-mode GUI: a banner with back and
 * edit buttons, an info panel with picture, name, a gender/location line and friends, groups and
 * levels links, and a scrolling list of the user's own published levels. Enabling the menu clears
 * the community pack's level list, resets paging state, rebuilds styles and sends the first level
 * request. The request's begin and end callbacks toggle loadingLevels, which hides the list while
 * a request runs, and a valid response raises showResultCount so more rows show. The ScrollViewer
 * calls DisplayLevels and DisplayEnd to draw the rows and a trailing button that either reveals
 * rows already loaded or asks the server for the next page.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using UnityEngine;
using Valtelor;

public class ProfileMenu : MonoBehaviour {

    
    private int selectedLevel;
    private GUIStyle levelArrowStyle = new GUIStyle();
    private bool profileImageLoaded = true;
    /// <summary>
    /// Title shown above the list; the request's begin and end callbacks switch it to a loading
    /// variant and back.
    /// </summary>
    private string levelTitle = "My Published Levels";

    #region Properties
    
    private Texture[] myLevels;
	/// <summary>
	/// Found on the same GameObject in Start; its selected flag must also be set for a tapped level
	/// row to open the preview.
	/// </summary>
	private ScrollableView myScrollView;
    private GUIStyle levelTitleStyle;
    private GUIStyle titleStyle;
    private GUIStyle subtitleStyle;
    private GUIStyle largeTextStyle;
    private GUIStyle smallTextStyle;
    private GUIStyle navButtonStyle;
    private GUIStyle middleLeftText;
    private GUIStyle middleCenterText;
    private GUIStyle scrollViewDividerStyle;
    private GUIStyle imageStyle;

    private Vector2 scrollViewVectorLevel = Vector2.zero;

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

    public ARRect verticalDividerARRect;
    public Vector2 leftVerticalDividerPosition;
    public Vector2 rightVerticalDividerPosition;

    public ARRect actionArrowARRect;
    public Vector2 friendsArrowPosition;
    public Vector2 groupsArrowPosition;
    public Vector2 levelsArrowPosition;

    public ARRect actionTextARRect;
    public Vector2 friendsTextPosition;
    public Vector2 groupsTextPosition;
    public Vector2 levelsTextPosition;

    public ARRect actionClickableARRect;
    public Vector2 friendsClickablePosition;
    public Vector2 groupsClickablePosition;
    public Vector2 levelsClickablePosition;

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

    public Texture2D profilePicture;
    public Texture2D placeholderProfilePicture;
    public Texture2D placeholderLevelPicture;
    public Texture2D arrow;
    public Texture2D underline;
    public Texture2D divider;
    public Texture2D friendsIcon;
    public Texture2D empty;
    public Texture2D checkMark;
    public Texture2D levelSeparator;

    private bool profileImageLoading = false;
    private WWWForm form;
    private ProfileInfoData profileInfo;
    private FriendInfoData friendInfo;
    
    public ARRect scrollARRect;
    /// <summary>
    /// How many loaded levels the list draws; reset to 0 on enable and raised by
    /// showResultIncrement on each successful load and each "show me more" tap.
    /// </summary>
    private int showResultCount = 0;
    /// <summary>
    /// Page index of the most recent request, so "load me more" can ask for lastPage + 1.
    /// </summary>
    private int lastPage = 0;
    
    /// <summary>
    /// True unless the device reports no network reachability.
    /// </summary>
    public bool HasInternetConnection
    {
        get
        {
            return (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable);
        }
    }
    
    /// <summary>
    /// True between a request's begin and end callbacks; LevelsWindow draws nothing while it is
    /// set.
    /// </summary>
    private bool loadingLevels = false;
    /// <summary>
    /// Rows revealed per step versus rows fetched per server page: with 10 and 20, one fetched page
    /// of 20 levels is shown 10 rows at a time.
    /// </summary>
    public int showResultIncrement = 10;
    public int getResultIncrement = 20;
    #endregion

    #region Methods
    void Awake()
    {
        // Starts disabled so OnGUI, Update and the level request stay idle until the menu is
        // enabled.
        enabled = false;
    }

    void Start()
    {
        myScrollView = GetComponent<ScrollableView>();
        
        // Chains the layout rects so the scroll area is placed inside the levels container and
        // scrollARRect inside the scroll area; the width limits in DisplayLevels and DisplayEnd
        // read scrollARRect.
        viewer.scrollARRect.parent = containerARRect;
        scrollARRect.parent = viewer.scrollARRect;
        
        // The viewer calls these back to draw the level rows and then the paging button after
        // them.
        viewer.onRenderList += DisplayLevels;
        viewer.onRenderListEnd += DisplayEnd;
    }
    
    void Update()
    {
        viewer.Update();
    }

    void OnEnable()
    {
        // Clears levels left from an earlier visit so the list fills only from the requests this
        // visit sends.
        MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
        profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;
        friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
        
        profileImageLoaded = true;
        profileImageLoading = false;
        
        // Paging restarts so the first request is page 0 and no rows show until it succeeds.
        showResultCount = 0;
        lastPage = 0;
        loadingLevels = false;

        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        
        // Copies of skin styles are made wherever alignment or color is changed, so the shared
        // skin styles stay untouched; navButtonStyle and imageStyle are used as found.
        subtitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
        subtitleStyle.alignment = TextAnchor.MiddleLeft;
        subtitleStyle.stretchWidth = true;
        
        levelTitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("PrimaryTextMedium"));
        levelTitleStyle.alignment = TextAnchor.UpperLeft;
        
        titleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("Title"));
        middleLeftText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        middleLeftText.alignment = TextAnchor.MiddleLeft;
        middleCenterText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");
        
        smallTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
        smallTextStyle.alignment = TextAnchor.UpperLeft;
        
        largeTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        largeTextStyle.alignment = TextAnchor.UpperLeft;
        
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
        levelArrowStyle.normal.background = empty;
        levelArrowStyle.imagePosition = ImagePosition.ImageOnly;
        
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Viewed);
        // First request: page 0, sorted by last update.
        performGetLevels(0, SortFields.LEVEL_UPDATED);
    }
    
    void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;
        // Each window has its own id; the background uses 1000 and sends itself to the back every
        // frame, so the other windows stay above it.
        GUI.Window(1, bannerRect.GetRectAR(), BannerWindow, "My Profile", GUI.skin.FindStyle("BannerWindow"));
        GUI.Window(2, infoContainerRect.GetRectAR(), InformationWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(3, levelTitleRect.GetRectAR(), LevelsTitleWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(4, containerARRect.GetRectAR(), LevelsWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }
    
    void BackgroundWindow(int id)
    {
        // Lowers GUI depth and pushes this window behind all others.
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }
    
    void BannerWindow(int id)
    {
        GUI.depth--;
        
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
        {
            // The loading dialog is hidden before navigating so it does not stay over the next
            // menu.
            DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
        }
        if (GUI.Button(navButtonARRect.GetRectAR(settingsButtonPosition), "edit", navButtonStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.ActivateMenu<EditProfileMenu>(true);
        }
    }
    
    void InformationWindow(int id)
    {
        GUI.depth--;
        
        // Nothing is drawn until a profile is known; OnEnable and a successful load both read it
        // from the current profile.
        if (profileInfo == null)
            return;

        // The picture comes from the ProfileImages cache, keyed by the profile's image value.
        ImageAsset profileSprite = MenuManager.Instance.caches.GetAsset("ProfileImages", profileInfo.getProfileImage());

        GUI.Label(profilePictureARRect.GetRectAR(profilePicturePosition), profileSprite.GetImage(), GUIStyle.none);
        
        GUI.Label(nameARRect.GetRectAR(namePosition), profileInfo.getDisplay(), largeTextStyle);
     
        // Builds the info line from gender and location: gender G with city C and state code S
        // gives "G | C, S"; without gender it is "C, S"; without location it is just G; with
        // neither it is "No Information". Location counts as missing when contact, contactInfo or
        // address is null, or when city and state are both empty.
        if (profileInfo.getGender().Equals(string.Empty))
        {
            if (profileInfo.contact!=null && profileInfo.contact.contactInfo!=null && profileInfo.contact.contactInfo.address!=null)
            {
                if (profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty))
                {
                    GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
                }
                else
                {
                    GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.contact.contactInfo.address.getCity() + ", " + profileInfo.contact.contactInfo.address.getStateCode(), smallTextStyle);
                }
            }
            else
            {
                GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
            }
        }
        else
        {
            if (profileInfo.contact !=null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null)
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
        
        // Counts fall back to 0 when no friend data is loaded.
        int currentFriendsCount = 0;
        if (friendInfo != null)
            currentFriendsCount = friendInfo.friendCount;
        
        GUI.Label(actionTextARRect.GetRectAR(friendsTextPosition), currentFriendsCount + " friends", middleLeftText);
        GUI.DrawTexture(actionArrowARRect.GetRectAR(friendsArrowPosition), arrow);
        
        GUI.DrawTexture(verticalDividerARRect.GetRectAR(leftVerticalDividerPosition), divider);
        
        int currentGroupsCount = 0;
        if (friendInfo != null)
            currentGroupsCount = friendInfo.privateGroupCount;
        
        GUI.Label(actionTextARRect.GetRectAR(groupsTextPosition), currentGroupsCount + " groups", middleLeftText);
        GUI.DrawTexture(actionArrowARRect.GetRectAR(groupsArrowPosition), arrow);
        
        GUI.DrawTexture(verticalDividerARRect.GetRectAR(rightVerticalDividerPosition), divider);
        
        GUI.Label(actionTextARRect.GetRectAR(levelsTextPosition), "levels", middleLeftText);
        GUI.DrawTexture(actionArrowARRect.GetRectAR(levelsArrowPosition), arrow);
        
        GUI.DrawTexture(dividerARRect.GetRectAR(bottomDividerPosition), underline);
        
        // Invisible buttons drawn after the labels and arrows, over each of the three rows, so a
        // tap anywhere on a row triggers its action.
        if (GUI.Button(actionClickableARRect.GetRectAR(friendsClickablePosition), empty, GUIStyle.none))
            friendsClicked();
        
        if (GUI.Button(actionClickableARRect.GetRectAR(groupsClickablePosition), empty, GUIStyle.none))
            groupsClicked();
        
        if (GUI.Button(actionClickableARRect.GetRectAR(levelsClickablePosition), empty, GUIStyle.none))
            levelsClicked();
    }
    
    void LevelsTitleWindow(int id)
    {
        GUI.depth--;
        GUI.Label(titleLevelsARRect.GetRectAR(titleLevelsPosition), levelTitle, levelTitleStyle);
    }
    
    void LevelsWindow(int id)
    {
        // The list is hidden while a request is running.
        if (loadingLevels)
            return;
        
        viewer.Render();
    }
    
    void DisplayLevels()
    {
        // Iterates a copy, so any change the click handler makes to the pack's list does not
        // disturb this loop.
        List<DefaultGameLevel> levelsList = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
        
        if (levelsList.Count == 0)
        {
            ShowZeroState();
        }
        else
        {
            // Draws at most showResultCount rows and skips indexes past the end: 25 loaded levels
            // with showResultCount 30 draw 25 rows.
            for (int i = 0; i < showResultCount; i++)
            {
                if (i >= levelsList.Count)
                    continue;
                
                DefaultGameLevel level = levelsList[i];
                
                string name = level.LevelName;
                
                if (string.IsNullOrEmpty(name))
                    name = "Untitled Level";
                
                // Each row is one vertical layout group capped at the scroll area's width: name,
                // then author with an arrow, then likes, dislikes and plays, then a separator
                // image.
                GUILayout.BeginVertical(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label(string.Format("{0}", name, level.Author), titleStyle);
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Format("by {1}", name, level.Author), subtitleStyle);
                GUILayout.FlexibleSpace();
                GUILayout.Label(arrow, imageStyle);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
                // Singular only for exactly one: 1 gives "1 like", 0 gives "0 likes".
                string likesText = level.likesCount == 1 ? "like" : "likes";
                string dislikesText = level.dislikesCount == 1 ? "dislike" : "dislikes";
                // subtitleStyle is shared by every row's labels, so its color is changed to green
                // for likes and red for dislikes, then restored before the plays label and the
                // next row.
                Color currentTextColor = subtitleStyle.normal.textColor;
                subtitleStyle.normal.textColor = new Color(0f, 0.44f, 0f);
                GUILayout.Label(string.Format("{0} {1}", level.likesCount, likesText), subtitleStyle);
                subtitleStyle.normal.textColor = Color.red;
                GUILayout.Label(string.Format("{0} {1}", level.dislikesCount, dislikesText), subtitleStyle);
                subtitleStyle.normal.textColor = currentTextColor;
                GUILayout.Label(string.Format("{0} Plays", level.downloadCount), subtitleStyle);
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();
                GUILayout.Label(levelSeparator, imageStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
                GUILayout.EndVertical();
                
                // After EndVertical this is the whole row's rect; a transparent button laid over
                // it makes the entire row tappable.
                Rect r = GUILayoutUtility.GetLastRect();
                
                // A row opens only when the ScrollableView's selected flag is also set.
                if (GUI.Button(r, string.Empty, scrollViewDividerStyle) && myScrollView.selected)
                {
					// Stores the level and selection ids on the MenuManager before opening the
					// preview; PackId -2 is the same pack id the level request filters on.
					MenuManager.Instance.profiles.currentProfile.AddLevelToCommunity(level);
                    MenuManager.Instance.MissionId = 0;
                    MenuManager.Instance.GameId = 0;
					MenuManager.Instance.PackId = -2;
                    MenuManager.Instance.LevelId = level.GameLevelId;
                    MenuManager.Instance.levelToPreview = level;
                    MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true);
                }
            }
        }
    }
    
    void DisplayEnd()
    {
        float height = listButtonARRect.GetRectAR().height;
        
        List<DefaultGameLevel> levelsList = MenuManager.Instance.profiles.currentProfile.communityPack.Levels;
        
        // With no levels nothing is drawn here; DisplayLevels shows the zero state instead.
        if (levelsList.Count == 0)
            return;
        
        // While loaded rows are still hidden the button reveals showResultIncrement more; once all
        // are shown and the pack reports more results, it requests the next page. Example: 20
        // loaded and showResultCount 10 shows "show me more"; at 20 it becomes "load me more" if
        // hasMoreResults is set.
        if (showResultCount < levelsList.Count)
        {
            if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
            {
                showResultCount += showResultIncrement;
            }
        }
        else
        {
            if (MenuManager.Instance.profiles.currentProfile.communityPack.hasMoreResults)
            {
                if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
                {
                    // A successful load then raises showResultCount again, revealing the first
                    // rows of the new page.
                    performGetLevels(lastPage + 1, SortFields.LEVEL_UPDATED);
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
        
        // The levels list receives this profile and an empty account id through the back-stack
        // object.
        BackStackObject bkStackObj = new BackStackObject();
        bkStackObj.add(LevelsListMenu.PROFILE_INFO, profileInfo);
        bkStackObj.add(LevelsListMenu.ACCOUNT_ID, string.Empty);
        
        MenuManager.Instance.ActivateMenu<LevelsListMenu>(true, null, bkStackObj);
    }
    
    void groupsClicked()
    {
        Debug.Log("Groups Clicked");
        MenuManager.Instance.userProfileId = string.Empty;
        MenuManager.Instance.ActivateMenu<GroupsListMenu>(true);
    }
    
    void friendsClicked()
    {
        Debug.Log("Friends Clicked!");
        MenuManager.Instance.userProfileId = string.Empty;
        MenuManager.Instance.ActivateMenu<FriendsListMenu>(true);
    }
    
    /// <summary>
    /// Coroutine that polls once per frame until the download finishes or reports an error, then
    /// loads the result into a new ARGB32 texture sized to the picture rect and marks the image
    /// loaded.
    /// </summary>
    IEnumerator PerformLoadImage(WWW www)
    {
        Debug.Log("LOAD IMAGE: " + www.url.ToString());
        while (!www.isDone && www.error == null)
        {
            yield return null;
        }
        profilePicture = new Texture2D((int)(profilePictureARRect.GetRectAR(profilePicturePosition)).width,
                                       (int)(profilePictureARRect.GetRectAR(profilePicturePosition)).height,
                                       TextureFormat.ARGB32, false);
        
        www.LoadImageIntoTexture(profilePicture);
        profileImageLoaded = true;
    }
    
    void performGetLevels(int page, SortFields sortField)
    {
        // Saved first so "load me more" can ask for the page after this one.
        lastPage = page;

        FindLevelRequest request = new FindLevelRequest ();
        request.SortField = sortField;
        // Page is sent as an item offset: page 2 with getResultIncrement 20 gives Page 40 and
        // PageSize 20.
        request.Page = page * getResultIncrement;
        request.PageSize = getResultIncrement;
        request.ResultsInDescendingOrder = true;
        request.ReturnScores = true;
        
        // Only the user's own levels in pack -2, with community levels and profile data grouped
        // into the response.
        request.AddOwnershipFilters(new [] {Ownership.MINE});

        request.ReturnGameObjectCount = true;
        request.AddPackIds(new int[] {-2});
        
        request.AddResponseGroups(new [] {ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY, ResponseGroup.PROFILE});
        
        request.OnRequestCompletion += this.getLevelsSuccess;
        request.OnRequestError += this.ServerDown;
        
        // Begin and end callbacks frame the request: the list is hidden and the title shows a
        // loading suffix until the request ends.
        request.OnRequestBegin += delegate(APIRequest obj) {
            loadingLevels = true;
            levelTitle = "My Published Levels - Loading...";
        };
        request.OnRequestEnd += delegate(APIRequest obj) {
            loadingLevels = false;
            levelTitle = "My Published Levels";
        };
        
        // Failed and invalid-identifier outcomes each raise their own alert; request errors go to
        // ServerDown.
        request.OnRequestFailed += delegate(APIRequest obj) {
            DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
        };
        
        request.OnRequestInvalid += delegate(APIRequest obj) {
            DialogManager.Instance.ShowAlert("Invalid Identifier", "Please ensure that you are logged in!");
        };

        ValtelorAPI.FindLevels(request);
    }
    
    void getLevelsSuccess(APIRequest request)
    {
        AppResponse response = request.GetResponse<AppResponse> ();
        // Only a non-null, valid response counts; it reveals one more step of rows and refreshes
        // the profile and friend data that InformationWindow draws.
        if (response != null && response.valid)
        {
            AppDataHelper helper = new AppDataHelper();
            MissionResponse levelResponse = helper.ParseAppResponse(response);
            showResultCount += showResultIncrement;
            
            profileInfo = MenuManager.Instance.profiles.currentProfile.profileInfo;
            friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
        }
        else
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        }
    }
    
    void ServerDown(APIRequest request)
    {
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }
    //display message when user does not have any levels yet
    void ShowZeroState()
    {
        // Tapping the message sets PackId -1 and LevelId 0 on the MenuManager, then opens
        // UserLevelObjectsMenu.
        string message = "You haven't created any levels yet!\nClick here to create some now!";
        if (GUILayout.Button(message, middleCenterText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true)))
        {
            MenuManager.Instance.PackId = -1;
            MenuManager.Instance.LevelId = 0;
            MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu", false);
        }
    }

    #endregion
}
