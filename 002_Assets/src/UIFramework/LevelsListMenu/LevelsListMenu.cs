/*
 * Shows an immediate-mode GUI list of community levels for either the logged-in user or another
 * account, with a search bar, three mutually exclusive filters on the user's own list, and
 * two-stage paging. OnEnable restores filter and search state from a back-stack entry, or reads
 * the target account from a forward-stack entry, and requests page 0 through FindLevels when that
 * profile's level list is empty. FindLevels builds a FindLevelRequest whose completion handler,
 * PerformSearch, hands the response to AppDataHelper. DisplayLevels and DisplayEnd are registered
 * on the ScrollViewer in Start and draw rows from the profile's community pack levels. Paging
 * state lives in static fields, so it survives between enables, and GoToLevelPreview saves the
 * filter state for the return trip.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;
using System;

public class LevelsListMenu : MonoBehaviour {

    public Vector2 backButtonPosition;
    
    /// <summary>
    /// Layout rectangles. containerARRect is the template that OnGUI duplicates into
    /// dummycontainerARRect on every frame.
    /// </summary>
    public ARRect windowRect;
    public ARRect bannerARRect;
    public ARRect searchARRect;
    public ARRect searchBarARRect;
    public ARRect searchButtonARRect;
    public ARRect navButtonARRect;
    public ARRect actionButtonARRect;
    public Vector2 recentButtonPosition;
    public Vector2 downloadedButtonPosition;
    public Vector2 likedButtonPosition;
    public ARRect containerARRect;
    public ARRect dummycontainerARRect;
    public ARRect scrollARRect;
    public ARRect scrollAreaARRect;
    public ARRect actionBarARRect;
    /// <summary>
    /// Keys under which GoToLevelPreview stores state in a BackStackObject and OnEnable reads it
    /// back on return, so both sides must use the same keys.
    /// </summary>
    public static string PUBLISHED_TOGGLE = "Published_Toggle";
    public static string FAVORITES_TOGGLE = "Favorites_Toggle";
    public static string SHARED_TO_ME_TOGGLE = "Shared_To_Me_Toggle";
    public static string PROFILE_INFO = "Profile_Info";
    public static string SEARCH_STRING = "Search_String";
    public static string SCROLL_POSITION = "Scroll_Position";
    public static string ACCOUNT_ID = "Account_ID";
    public ARRect clearSearchXARRect;
    public ARRect listButtonARRect;

    public ScrollViewer viewer;

    public LevelResponse[] results;
    /// <summary>
    /// Pending batch that Update consumes on the next frame and then sets to null, so each batch is
    /// added once.
    /// </summary>
    private LevelResponse[] responseData;

    /// <summary>
    /// Static search state shared by every instance and kept while the menu is disabled.
    /// ResetSearch returns all of it to the empty, page-0 state, and lastPage with lastSearchType
    /// lets DisplayEnd request the next page of the same query.
    /// </summary>
    private static List<LevelResponse> searchResults = new List<LevelResponse>();
    private static int lastPage = 0;
    private static SortFields lastSearchType = SortFields.LEVEL_UPDATED;
    private static string lastSearchString = string.Empty;
    public int searchPageSize = 20;
    /// <summary>
    /// Caps how many loaded rows DisplayLevels draws. It grows by showResultIncrement after each
    /// valid response and each "show me more" press.
    /// </summary>
    private static int showResultCount = 0;
    public int showResultIncrement = 10;
    private static bool searchHasMoreResults = false;
    /// <summary>
    /// Static, so the typed query survives the menu being disabled. OnEnable also restores it from
    /// the back stack.
    /// </summary>
    private static string searchString = string.Empty;
    /// <summary>
    /// Set to "Loading..." between a request's begin and end events. DisplayLevels checks for that
    /// exact text so it does not overwrite it with an empty-list message.
    /// </summary>
    private string zeroStateText = string.Empty;
    public bool IncludeGameDataInSearch = true;
    public Vector2 SearchBarDiff;

    public Texture2D searchTexture;
    public Texture2D defaultDisplayImage;
    public Texture2D clearSearchXImage;
    public Texture2D levelSeparator;
    public Texture2D arrow;


    public bool publishedToggled;
    public bool favoritesToggled;
    public bool sharedWithMeToggled;

    private GUIStyle navButtonStyle;
    private GUIStyle columnButtonStyle;
    private GUIStyle columnButtonToggledStyle;
    private GUIStyle bannerWindowStyle;
    private GUIStyle containerWindowStyle;
    private GUIStyle actionBarWindowStyle;
    private GUIStyle searchBarStyle;
    private GUIStyle titleStyle;
    private GUIStyle subtitleStyle;    
    private GUIStyle scrollViewDividerStyle;
    private GUIStyle imageStyle;

    private string userAccountId;
    
    private bool isLoggedInUsersLevelsList;
    private string titleString;

    private ProfileInfoData profileInfo;

    private Valtelor.UserProfile thisProfile;

    /// <summary>
    /// Disabling here keeps OnEnable, Start and Update from running until something enables the
    /// component.
    /// </summary>
    private void Awake() {        
        this.enabled = false;
    }

    // Use this for initialization
    void Start() {
        // Start runs once, after the first OnEnable. On that first enable it therefore resets the
        // filter to published, even if OnEnable restored a different one.
        publishedToggled = true;
        // Chains the viewer's scroll rect under the container rect, and this menu's scrollARRect
        // under the viewer's. OnGUI re-points the viewer's parent each frame.
        viewer.scrollARRect.parent = dummycontainerARRect;
        scrollARRect.parent = viewer.scrollARRect;
        // The viewer calls DisplayLevels to draw the rows and DisplayEnd to draw the paging button
        // at the end of the list.
        viewer.onRenderList += this.DisplayLevels;
        viewer.onRenderListEnd += this.DisplayEnd;       
    }

    // Update is called once per frame
    void Update() {
        if (responseData != null) {
            AddResults(new List<LevelResponse>(responseData));
            responseData = null;
        }
        
        viewer.Update();
    }

    void OnEnable() {
        // The cache is kept only when returning through the back stack with DeleteSearchCache
        // false. GoToLevelPreview sets that flag to false before leaving, so coming back from a
        // preview shows the same list without a new request.
        bool keepCache = MenuManager.Instance.tempBackStackObject != null && !MenuManager.Instance.GetVariable<bool>("DeleteSearchCache");
        if (!keepCache)
        {
            ResetSearch();
        }

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Levels_Viewed);

        // Defaults for a fresh open. The back-stack branch below overwrites them.
        publishedToggled = true;
        favoritesToggled = false;
        sharedWithMeToggled = false;
        MenuManager.Instance.PackId = MenuManager.Instance.profiles.currentProfile.communityPack.packId;

        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        columnButtonStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButton");
        columnButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButtonToggled");
        bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        actionBarWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
        searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");
        // titleStyle and scrollViewDividerStyle are built as separate GUIStyle copies. The other
        // fields hold the styles that FindStyle returns from the skin.
        titleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        subtitleStyle = MenuManager.Instance.menuSkin.FindStyle("Subtitle");
        imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");

        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem")); 
        
        DialogManager.Instance.HideDialog("LoadingDialog");        

        if(MenuManager.Instance.tempBackStackObject == null)
        {
            Debug.Log("tempBackStackObject was null...");

            // Forward navigation supplies the account to show and its ProfileInfoData. profileInfo
            // is assigned only here, and the title and zero-state text for another user read it.
            if(MenuManager.Instance.tempForwardStackObject != null)
            {
                userAccountId = MenuManager.Instance.tempForwardStackObject.getString(ACCOUNT_ID);
                profileInfo = MenuManager.Instance.tempForwardStackObject.getProfileInfoData(PROFILE_INFO);
            }
            else
            {
                Debug.Log("tempForwardStackObject was ALSO null...");
                //we probably did a hard refresh.. lets just show our profile
                userAccountId = MenuManager.Instance.userProfileId;
            }
        }
        else
        {
            Debug.Log("Response get bypassed because of on back");
            // Restores exactly what GoToLevelPreview stored before opening the preview.
            publishedToggled = MenuManager.Instance.tempBackStackObject.getBool(PUBLISHED_TOGGLE);
            favoritesToggled = MenuManager.Instance.tempBackStackObject.getBool(FAVORITES_TOGGLE);
            sharedWithMeToggled = MenuManager.Instance.tempBackStackObject.getBool(SHARED_TO_ME_TOGGLE);
            searchString = MenuManager.Instance.tempBackStackObject.getString(SEARCH_STRING);
            userAccountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);
        }

        // Both an id matching LoginAccountId and an empty id are treated as the logged-in user's
        // own list.
        if(userAccountId.Equals(MenuManager.Instance.LoginAccountId.ToString()) || userAccountId.Equals(string.Empty))
        {
            isLoggedInUsersLevelsList = true;
            titleString = "Your Levels";

            // An emptied level list makes the count check below issue a fresh page-0 request.
            if (!keepCache)
            {
                MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
            }

            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Levels_Viewed);
        }
        else
        {
            isLoggedInUsersLevelsList = false;

            titleString = profileInfo.getDisplay() + "'s Levels";

            // thisProfile, looked up by account id, is the source of rows when showing another
            // user's levels.
            thisProfile = MenuManager.Instance.profiles.getProfile(userAccountId);
            if (!keepCache)
            {
                thisProfile.communityPack.Levels.Clear();
            }

            long userId;

            // TryParse keeps a non-numeric id from throwing here. For such an id, the analytic is
            // simply skipped.
            if(Int64.TryParse(userAccountId, out userId))
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.TheirProfile_Levels_Viewed, userId);
            }
        }

        // ResetSearch also clears the logged-in user's level list, so when this flag is set that
        // list is empty for the check below.
        if (MenuManager.Instance.GetVariable<bool>("DeleteSearchCache"))
        {
            ResetSearch();            
        }

        List<DefaultGameLevel> tempList = null;

        if (isLoggedInUsersLevelsList)
        {
            tempList = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
        }
        else
        {
            tempList = new List<DefaultGameLevel>(thisProfile.communityPack.Levels);
        }

        // Only an empty list triggers a request. All three filter branches ask for the same sort,
        // and if no filter is set, no request is made. A non-empty cached list shows its first 10
        // rows instead.
        if (tempList.Count == 0)
        {
            if (publishedToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
            else if (favoritesToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
            else if (sharedWithMeToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
        }
        else
        {
            showResultCount = 10;
        }
    }

    private void OnGUI() {
        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;

        // Window ids 0–3 and 1000 must stay distinct for GUI.Window. The background window at 1000
        // pushes itself behind the others in BackgroundWindow.
        GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, titleString, bannerWindowStyle);
        GUI.Window(3, searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);

        // Duplicated from containerARRect every frame, so the action-bar height is subtracted once
        // rather than piling up. For example, a 600-high container with a 60-high bar gives 540 on
        // every frame.
        dummycontainerARRect = containerARRect.Duplicate();
        if (isLoggedInUsersLevelsList)
        {
            dummycontainerARRect.rect.height -= actionBarARRect.rect.height;
        }
        // Making the viewer's scroll rect follow the shrunken copy makes the list end above the
        // action bar.
        viewer.scrollARRect.parent = dummycontainerARRect;

        Rect r = dummycontainerARRect.GetRectAR();
            GUI.Window(1, r, ContainerWindow, string.Empty, containerWindowStyle);
        
        
        // Filter buttons exist only on the user's own list. Other users' lists always use the
        // FRIENDS and PUBLIC filters set in FindLevels.
        if (isLoggedInUsersLevelsList)
        {
            GUI.Window(2, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);
        }


        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    private void BackgroundWindow(int id) {
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    private void BannerWindow(int id) {
        GUI.depth--;
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle)) {
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }        
    }

    private void SearchWindow(int id) {
        bool clearFocus = false;

        // This invisible button sits under the X texture drawn further down. Pressing it empties
        // the query and returns focus to the text field.
        if (GUI.Button(clearSearchXARRect.GetRectAR(), clearSearchXImage, GUIStyle.none))
        {
            searchString = string.Empty;            
            clearFocus = true;
        }

        GUI.SetNextControlName("searchBar");
        // Input is capped at 20 characters and written straight into the static searchString,
        // which FindLevels reads.
        searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);
        // Starts a search at page 0. IsNewSearch treats every page-0 call as new, so earlier
        // results are cleared first.
        if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle)) {
            if (publishedToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
            else if (favoritesToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
            else if (sharedWithMeToggled)
            {
                FindLevels(0, SortFields.LEVEL_UPDATED);
            }
        }

        // While the field holds text, the X is drawn and focus is requested on every frame.
        if (!string.IsNullOrEmpty(searchString))
        {
            GUI.DrawTexture(clearSearchXARRect.GetRectAR(), clearSearchXImage);
            clearFocus = true;
        }

        if (clearFocus)
        {
            GUI.FocusControl("searchBar");            
        }


    }

    private void ContainerWindow(int id) {        
        GUI.depth--;
        viewer.Render();
    }

    private void ActionBarWindow(int id) {
        GUI.depth--;

        bool isPressed = false;

        // Each button sets its own flag and clears the other two, so exactly one filter stays on,
        // then requests page 0 for that filter.
        isPressed = GUI.Button(actionButtonARRect.GetRectAR(recentButtonPosition), "published", publishedToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (isPressed)
        {
            publishedToggled = true;
            favoritesToggled = false;
            sharedWithMeToggled = false;
            FindLevels(0, SortFields.LEVEL_UPDATED);
        }

        isPressed = GUI.Button(actionButtonARRect.GetRectAR(downloadedButtonPosition), "favorites", favoritesToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (isPressed)
        {
            publishedToggled = false;
            favoritesToggled = true;
            sharedWithMeToggled = false;
            FindLevels(0, SortFields.LEVEL_UPDATED);
        }

        isPressed = GUI.Button(actionButtonARRect.GetRectAR(likedButtonPosition), "shared to me", sharedWithMeToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (isPressed)
        {
            publishedToggled = false;
            favoritesToggled = false;
            sharedWithMeToggled = true;
            FindLevels(0, SortFields.LEVEL_UPDATED);
        }
    }

    /// <summary>
    /// Resets the static paging state and clears the logged-in user's community pack levels. The
    /// list of another user's thisProfile is not touched here.
    /// </summary>
    private void ResetSearch() {
        searchHasMoreResults = false;
        lastSearchString = string.Empty;
        lastPage = 0;
        lastSearchType = SortFields.LEVEL_UPDATED;
        showResultCount = 0;
        responseData = null;
        searchResults.Clear();

        MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
    }
    /// <summary>
    /// Only a later page of the same query and sort continues a search. For example, ("cave",
    /// LEVEL_UPDATED, page 1) after ("cave", LEVEL_UPDATED, page 0) returns false, while any page-0
    /// call, or an edited query, returns true and causes FindLevels to reset.
    /// </summary>
    private bool IsNewSearch(int page, string search, SortFields type) {
        bool isNewSearch = true;

        if (search.Equals(lastSearchString) && type == lastSearchType && page != 0) {
            isNewSearch = false;
        }
        return isNewSearch;
    }
    private void FindLevels(int page, SortFields sortField)
    {
        if (IsNewSearch(page, searchString, sortField))
        {
            ResetSearch();
        }
        // Recorded after any reset, so the next "load me more" is compared against this query.
        lastSearchString = searchString;
        lastPage = page;
        lastSearchType = sortField;

        FindLevelRequest request = new FindLevelRequest();
        request.SortField = sortField;
        request.IncludeGameData = IncludeGameDataInSearch;
        // Page carries an item offset, not a page number: page 2 with searchPageSize 20 sends 40.
        request.Page = page * searchPageSize;
        request.PageSize = searchPageSize;
        request.SearchString = searchString;
        request.ResultsInDescendingOrder = true;

        request.ReturnScores = true;

        if (isLoggedInUsersLevelsList)
        {
            // On the own list, shared and favorites map to FRIENDS and LIKED, and published uses
            // the enum's default value.
            if (sharedWithMeToggled)
            {
                request.AddOwnershipFilters(new Ownership[] { Ownership.FRIENDS });
            }
            else if (favoritesToggled)
            {
                request.AddOwnershipFilters(new Ownership[] { Ownership.LIKED });
            }
            else
            {
                request.AddOwnershipFilters(new Ownership[] { default(Ownership) });
            }
        }
        else
        {
            // long.Parse throws a FormatException for a non-numeric id, unlike the TryParse used
            // for the analytics calls.
            request.OwnerId = long.Parse(userAccountId);
            request.AddOwnershipFilters(new Ownership[] {Ownership.FRIENDS, Ownership.PUBLIC});            
        }
        
        request.ReturnGameObjectCount = true;
       
        request.AddPackIds(new int[] { -2 });
        request.AddResponseGroups(new ResponseGroup[] {
            ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY,
            ResponseGroup.PROFILE
        });

        // The handlers belong to this request object, so its begin and end events drive the
        // loading dialog and set zeroStateText to "Loading..." and back to empty.
        request.OnRequestCompletion += PerformSearch;
        request.OnRequestError += ServerDown;
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestBegin += PerformSearch =>
        {
            zeroStateText = "Loading...";
        };
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestEnd += PerformSearch =>
        {
            zeroStateText = string.Empty;
        };

        // Sent only after every handler is attached. PerformSearch runs when the request
        // completes, and ServerDown runs on error.
        ValtelorAPI.FindLevels(request);

        if(isLoggedInUsersLevelsList)
        {
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Levels_Searched);
        }
        else
        {
            long userId;

            if (Int64.TryParse(userAccountId, out userId))
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.TheirProfile_Levels_Searched, userId);
            }
        }
    }

    private void ServerDown(APIRequest request)
    {
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }

    /// <summary>
    /// For a valid response, this parses it with AppDataHelper, passing thisProfile when showing
    /// another user, then fetches thisProfile again by account id so the draw callbacks read the
    /// stored profile. Each valid response widens showResultCount by showResultIncrement. A null or
    /// invalid response shows an alert and leaves the count unchanged.
    /// </summary>
    private void PerformSearch(APIRequest request) {
        
        AppResponse response = request.GetResponse<AppResponse>();
        if (response != null && response.valid)
        {
            AppDataHelper responseHelper = new AppDataHelper();
            MissionResponse managedRespose = null;
            if (isLoggedInUsersLevelsList)
            {
                managedRespose = responseHelper.ParseAppResponse(response);                
            }
            else
            {
                managedRespose = responseHelper.ParseAppResponse(thisProfile, response);

                thisProfile = MenuManager.Instance.profiles.getProfile(userAccountId);
            }

            showResultCount += showResultIncrement;
        }
        else {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        }
    }
        
    private void SearchComplete() {
    }

    /// <summary>
    /// Appends to the static searchResults and widens the visible count. Update calls this for a
    /// pending responseData batch.
    /// </summary>
    private void AddResults(List<LevelResponse> newResults) {
        searchResults.AddRange(newResults);
        showResultCount += showResultIncrement;
    }

    private void ShowZeroState() {
    }

    /// <summary>
    /// The viewer calls this while rendering its list. It copies the profile's level list on every
    /// call.
    /// </summary>
    private void DisplayLevels() {


        List<DefaultGameLevel> tempList = null;
        if (isLoggedInUsersLevelsList)
        {
            tempList = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
        }
        else
        {
            tempList = new List<DefaultGameLevel>(thisProfile.communityPack.Levels);
        }

        if (tempList.Count == 0)
        {
            // While a request is in flight, the "Loading..." text stays. Otherwise, the empty-list
            // message matches the active filter, or names the other user.
            if (!zeroStateText.Equals("Loading..."))
            {
                if (isLoggedInUsersLevelsList)
                {
                    if (publishedToggled)
                    {
                        zeroStateText = "You have no published levels.";
                    }
                    else if (favoritesToggled)
                    {
                        zeroStateText = "You have no favorite levels.";
                    }
                    else if (sharedWithMeToggled)
                    {
                        zeroStateText = "You have no levels shared with you.";
                    }
                }
                else
                {
                    zeroStateText = profileInfo.getDisplay() + " has no published levels.";
                }
            }
            GUILayout.Label(zeroStateText, subtitleStyle);
        }
        else
        {

            // Runs up to showResultCount and skips indices past the list end. With showResultCount
            // 30 and 25 levels, only rows 0–24 are drawn.
            for (int i = 0; i < showResultCount; i++)
            {
                if (i >= tempList.Count)
                {
                    continue;
                }

                DefaultGameLevel spot = tempList[i];
                string name = spot.LevelName;
                if (string.IsNullOrEmpty(name))
                {
                    name = "Untitled Level";
                }
                // A count of 1 gives "like", while 0 or 2 give "likes"; dislikes follow the same
                // rule.
                string likeString = spot.likesCount == 1 ? "like" : "likes";
                string dislikeString = spot.dislikesCount == 1 ? "dislike" : "dislikes";


                GUILayout.BeginVertical(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();


                // This format uses only argument {0}, and the next label uses only {1}. So the
                // title shows the level name and the subtitle shows "by" and the author.
                GUILayout.Label(string.Format("{0}", name, spot.Author), titleStyle);
                GUILayout.BeginHorizontal();
                GUILayout.Label(string.Format("by {1}", name, spot.Author), subtitleStyle);
                GUILayout.FlexibleSpace();
                GUILayout.Label(arrow, imageStyle);
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();

                // The colour is changed only for the two count labels, then restored, so later
                // labels drawn with the same style object use the original colour.
                Color tempColor = subtitleStyle.normal.textColor;
                subtitleStyle.normal.textColor = new Color(0f, 0.44f, 0f);
                GUILayout.Label(string.Format("{0} {1}", spot.likesCount, likeString), subtitleStyle);
                subtitleStyle.normal.textColor = Color.red;
                GUILayout.Label(string.Format("{0} {1}", spot.dislikesCount, dislikeString), subtitleStyle);
                subtitleStyle.normal.textColor = tempColor;

                GUILayout.Label(string.Format("{0} Plays", spot.downloadCount), subtitleStyle);

                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                GUILayout.Label(levelSeparator, imageStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));

                GUILayout.EndVertical();


                // An invisible button over the row's layout rect makes the whole row clickable. It
                // opens the preview only when viewer.selected is true.
                Rect last = GUILayoutUtility.GetLastRect();
                if (GUI.Button(last, string.Empty, scrollViewDividerStyle) && viewer.selected)
                {       
                    GoToLevelPreview(spot);
                }
            }
        }
    }

    /// <summary>
    /// Drawn after the rows: it first reveals rows that are already loaded, then fetches more from
    /// the server. For example, with 20 loaded and showResultCount at 10, "show me more" raises it
    /// to 20. At 20 of 20 with hasMoreResults, "load me more" requests lastPage + 1 with the last
    /// sort, which IsNewSearch keeps as a continuation if the query is unchanged.
    /// </summary>
    private void DisplayEnd() {
        float listButtonHeight = listButtonARRect.GetRectAR().height;

        UserProfile profile = null;

        if (isLoggedInUsersLevelsList)
        {
            profile = MenuManager.Instance.profiles.currentProfile;
        }
        else
        {
            profile = thisProfile;
        }

        List<DefaultGameLevel> tempList = new List<DefaultGameLevel>(profile.communityPack.Levels);

        if(tempList.Count != 0)
        { 
            if (showResultCount < tempList.Count)
            {                
                if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(listButtonHeight)))
                {
                    showResultCount += showResultIncrement;
                }
            }
                    
            else if (profile.communityPack.hasMoreResults)
            {  
                if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(listButtonHeight)))
                {
                    FindLevels(lastPage + 1, lastSearchType);
                }
            }
        }
    }

    private void GoToLevelPreview(DefaultGameLevel result) {


        // Setting this to false makes OnEnable keep the cached list when the user comes back from
        // the preview.
        MenuManager.Instance["DeleteSearchCache"] = false;


        // These entries are exactly what OnEnable's back-stack branch reads when the user returns.
        BackStackObject levelsListMenu = new BackStackObject("LevelsListMenu");
        levelsListMenu.add(PUBLISHED_TOGGLE, publishedToggled);
        levelsListMenu.add(FAVORITES_TOGGLE, favoritesToggled);
        levelsListMenu.add(SHARED_TO_ME_TOGGLE, sharedWithMeToggled);
        levelsListMenu.add(SEARCH_STRING, searchString);
        levelsListMenu.add(ACCOUNT_ID, userAccountId);

        
        MenuManager.Instance.levelToPreview = result;
        // Opens the preview for the chosen level and hands over the back-stack entry built above.
        MenuManager.Instance.ActivateMenu("LevelPreviewMenu",
              true, levelsListMenu);

    }



}
