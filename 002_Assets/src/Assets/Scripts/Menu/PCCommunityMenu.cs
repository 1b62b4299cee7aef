/*
 * Shows a searchable, sortable list of community levels as a set of immediate-mode GUI windows,
 * and opens a level preview when a row is clicked. A search from the text field, or from the sort
 * buttons, goes through FindLevels to the remote API; PerformSearch handles a valid reply and
 * widens the visible count. The list itself is drawn by the ScrollViewer, which calls back into
 * ShowResults and DisplayEnd. Search state is held in static fields, so it outlives each enable
 * and disable of the menu, and the DeleteSearchCache menu variable decides whether OnEnable throws
 * it away.
 */
using System;
using System.Collections.Generic;
using Valtelor;
using UnityEngine;
using Object = UnityEngine.Object;

public class PCCommunityMenu : MonoBehaviour, IShowsTutorialAtStartup {
    /// <summary>
    /// Static, so paging state and the typed query survive leaving and re-entering the menu;
    /// ResetSearch is the only shown place that clears them together.
    /// </summary>
    private static List<LevelResponse> searchResults = new List<LevelResponse>();
    private static int lastPage = 0;
    private static SortFields lastSearchType = SortFields.LEVEL_CREATED;
    private static string lastSearchString = string.Empty;
    /// <summary>
    /// Number of rows ShowResults may draw; it grows by showResultIncrement per valid reply or
    /// "show me more" click and drops to 0 on reset.
    /// </summary>
    private static int showResultCount = 0;
    private static bool searchHasMoreResults = false;

    private ScrollableView myScrollView;

    public Vector2 backButtonPosition;
    public Vector2 levelsButtonPosition;
    public Vector2 usersButtonPosition;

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
    /// <summary>
    /// Rebuilt every OnGUI from containerARRect, so the offset and height change below never build
    /// up across frames.
    /// </summary>
    private ARRect dummycontainerARRect;
    public ARRect scrollARRect;
    public ARRect scrollAreaARRect;
    public ARRect actionBarARRect;

    public ARRect clearSearchXARRect;
    public ARRect scrollViewButtonARRect;
    public ARRect listButtonARRect;
    public ARRect scrollViewArrowARRect;

    /* Control Variables */
    public ScrollViewer viewer;
    public LevelResponse[] results;
    private LevelResponse[] responseData;
    public Vector2 SearchBarDiff;

    private static string searchString = string.Empty;

    public Texture2D searchTexture;
    public Texture2D defaultDisplayImage;
    public Texture2D clearSearchXImage;
    public Texture2D levelSeparator;
    public Texture2D arrow;

    public bool recentToggled;
    public bool downloadToggled;
    public bool likeToggled;

    /* Options */
    public int searchPageSize = 10;
    public int showResultIncrement = 10;
    public bool IncludeGameDataInSearch = true;

    /* GUI Styles */
    private GUIStyle navButtonStyle;
    private GUIStyle columnButtonStyle;
    private GUIStyle columnButtonToggledStyle;
    private GUIStyle bannerWindowStyle;
    private GUIStyle containerWindowStyle;
    private GUIStyle actionBarWindowStyle;
    private GUIStyle searchBarStyle;
    private GUIStyle titleStyle;
    private GUIStyle subtitleStyle;
    private GUIStyle imageStyle;
    private GUIStyle scrollViewDividerStyle;

    public string tutorialToShow = string.Empty;

    public void ShowTutorial() {
        DialogManager.Instance.ShowTutorial(TutorialToShow, null);
    }

    public string TutorialToShow {
        get { return this.tutorialToShow;  }
    }

    private void Awake() {
        // Starts disabled so OnEnable's analytics, pack switch and style lookup run only when
        // something else enables the menu.
        this.enabled = false;
    }
    
    void Start () {
        this.recentToggled = true;
        // Chains the rect parents container → viewer scroll rect → scrollARRect so the list layout
        // follows the container window.
        this.viewer.scrollARRect.parent = containerARRect;
        this.scrollARRect.parent = viewer.scrollARRect;
        // The viewer calls ShowResults for the rows and DisplayEnd for the footer while it renders
        // inside ContainerWindow.
        viewer.onRenderList += ShowResults;
        viewer.onRenderListEnd += DisplayEnd;
    }
    
    void Update () {
        // Pending results are appended once and then cleared, so the same batch is not added again
        // on the next frame.
        if (responseData != null) { 
            AddResults (new List<LevelResponse> (responseData));
            responseData = null;
        }
        viewer.Update ();
    }

    private void OnEnable() {
        MenuManager.Instance.SetToDefaultMission();
        myScrollView = this.GetComponent<ScrollableView>();

        // Make sure the analytic will be reported only when the player is done with reaching the community scene        
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Community_Viewed);

        ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Pack_Chosen, -2L);

        // Set the pack ID to community pack
        MenuManager.Instance.PackId = MenuManager.Instance.profiles.currentProfile.communityPack.packId;

        // A copy, not the skin's shared instance, because the row button style is owned by this
        // menu.
        this.scrollViewDividerStyle     = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
        this.imageStyle                 = MenuManager.Instance.menuSkin.FindStyle("Image");
        this.navButtonStyle             = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        this.columnButtonStyle          = MenuManager.Instance.menuSkin.FindStyle("ColumnButton");
        this.columnButtonToggledStyle   = MenuManager.Instance.menuSkin.FindStyle("ColumnButtonToggled");
        this.bannerWindowStyle          = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
        this.containerWindowStyle       = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        this.actionBarWindowStyle       = MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
        this.searchBarStyle             = MenuManager.Instance.menuSkin.FindStyle("SearchBar");
        this.titleStyle                 = MenuManager.Instance.menuSkin.FindStyle("Title");
        // A copy, because ShowResults changes this style's alignment and colour on every row; a
        // shared skin style would spread those changes to other menus.
        this.subtitleStyle              = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("Subtitle"));
        this.subtitleStyle.alignment    = TextAnchor.MiddleLeft;

        DialogManager.Instance.HideDialog("LoadingDialog");

		// GoToLevelPreview sets this flag to false, so coming back from a preview keeps the
		// earlier results and scroll position; any other entry with the flag set starts a fresh
		// "most recent" search.
		if(MenuManager.Instance.GetVariable<bool>("DeleteSearchCache") ) {
    		ResetSearch();
            FindLevels(0, SortFields.LEVEL_CREATED);
		}
    }

    private void OnGUI() {

        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;
        // Window ids must be distinct per frame; the background uses 1000 and pushes itself behind
        // the others.
        GUI.Window(0, this.bannerARRect.GetRectAR(), BannerWindow, "ZalvaZo Academy", bannerWindowStyle);

        this.dummycontainerARRect = this.containerARRect.Duplicate();
        // Moves the list down by SearchBarDiff so it sits below the search bar.
        this.dummycontainerARRect.screenPosition += this.SearchBarDiff;

        /* SubstractHeight so search bar can fit in this window instead of moving actual height */
        this.dummycontainerARRect.rect.height -= this.searchARRect.rect.height;

        GUI.Window(4, this.searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);

        Rect r = this.dummycontainerARRect.GetRectAR();
        GUI.Window(1, r, ContainerWindow, string.Empty, containerWindowStyle);

        GUI.Window(2, this.actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);
        GUI.Window(1000, this.windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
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
        if (GUI.Button(navButtonARRect.GetRectAR(usersButtonPosition), "users", navButtonStyle)) {
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityUserMenu, false, null);
        }
    }

    private void SearchWindow(int id) {
        // Set when the field was just cleared or holds text, so the text field keeps keyboard
        // focus on later frames.
        bool forceFocus = false;

        // Clear
        if (GUI.Button(clearSearchXARRect.GetRectAR(), clearSearchXImage, GUIStyle.none)) {
            searchString = string.Empty;
            forceFocus = true;
        }

        GUI.SetNextControlName("searchBar");
        // Limits the query to 20 characters; the value is stored in the static field, so it
        // persists between visits.
        searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);

        // Start Search
        if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle)) {
            // The search button reuses the active sort; if no sort flag is set it does nothing.
            if (recentToggled) {
                FindLevels(0, SortFields.LEVEL_CREATED);
            } else if (downloadToggled) {
                FindLevels(0, SortFields.LEVEL_DOWNLOADS);
            } else if (likeToggled) {
                FindLevels(0, SortFields.LEVEL_LIKES);
            }
        }

        if (!string.IsNullOrEmpty(searchString)) {
            GUI.DrawTexture(clearSearchXARRect.GetRectAR(), clearSearchXImage);
            forceFocus = true;
        }

        if (forceFocus) {
            GUI.FocusControl("searchBar");
        }
    }

    private void ContainerWindow(int id) {
        GUI.depth--;
        viewer.Render();
    }

    private void ActionBarWindow(int id) {
        GUI.depth--;
        bool forceRefresh = false;
        // The three sort buttons act as radio buttons: pressing one sets its flag, clears the
        // other two, and starts from page 0, which always counts as a new search.
        forceRefresh = GUI.Button(actionButtonARRect.GetRectAR(recentButtonPosition), "most recent", recentToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (forceRefresh) {
            this.recentToggled = true;
            this.downloadToggled = false;
            this.likeToggled = false;
            FindLevels(0, SortFields.LEVEL_CREATED);
        }
        forceRefresh = GUI.Button(actionButtonARRect.GetRectAR(downloadedButtonPosition), "most downloaded", downloadToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (forceRefresh) {
            this.recentToggled = false;
            this.downloadToggled = true;
            this.likeToggled = false;
            FindLevels(0, SortFields.LEVEL_DOWNLOADS);
        }
        forceRefresh = GUI.Button(actionButtonARRect.GetRectAR(likedButtonPosition), "most liked", likeToggled ? columnButtonToggledStyle : columnButtonStyle);
        if (forceRefresh) {
            this.recentToggled = false;
            this.downloadToggled = false;
            this.likeToggled = true;
            FindLevels(0, SortFields.LEVEL_LIKES);
        }
    }

    private void ResetSearch() {
        // Also clears the community pack's level list, because ShowResults and DisplayEnd read
        // rows from that list, not from searchResults.
        searchHasMoreResults = false;
        lastSearchString = string.Empty;
        lastPage = 0;
        lastSearchType = SortFields.LEVEL_CREATED;
        showResultCount = 0;
        responseData = null;
        searchResults.Clear();
        // Jumps back to the top so a new result set does not open scrolled partway down.
        this.myScrollView.scrollPosition = new Vector2(0, 0);
        MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
    }
    
    private void SendSearchAnalytic(APIRequest request) {
        // Send out an analytic every time a community level is searched/listed
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Community_Searched);
    }

    /// <summary>
    /// Only a request for a later page with the same query and sort continues the current search.
    /// Example: after "cats" by likes page 0, asking for "cats" by likes page 1 keeps results; page
    /// 0, a changed query or a different sort resets.
    /// </summary>
    private bool IsNewSearch(int page, string search, SortFields type) {
        bool isNewSearch = true;
        if (search.Equals(lastSearchString) && type == lastSearchType && page != 0) {
            isNewSearch = false;
        }
        return isNewSearch;
    }

    private void FindLevels(int page, SortFields sortField) {
        // Must run before the last* fields are overwritten below, since IsNewSearch compares
        // against the previous values.
        if (IsNewSearch (page, searchString, sortField)) {
            ResetSearch ();
        }
        lastSearchString = searchString;
        lastPage = page;
        lastSearchType = sortField;

        FindLevelRequest request = new FindLevelRequest();
        request.SortField                 = sortField;
        request.IncludeGameData           = IncludeGameDataInSearch;
        // Page is sent as a row offset, not a page number. Example: page 2 with searchPageSize 10
        // sends offset 20 and asks for 10 rows.
        request.Page                      = page * searchPageSize;
        request.PageSize                  = searchPageSize;
        request.SearchString              = searchString;
        request.ResultsInDescendingOrder  = true;
        request.ReturnScores              = true;
        request.AddOwnershipFilters(new Ownership[] { Ownership.PUBLIC });
        request.ReturnGameObjectCount     = true;
        // Restricts results to the community pack, id -2, and asks for public levels only.
        request.AddPackIds(new int[]{ -2 });
        request.AddResponseGroups (new ResponseGroup[] { ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY, ResponseGroup.PROFILE});
        // Completion parses the reply; begin and end show and hide the loading dialog and log a
        // search analytic; failed and invalid requests show an alert.
        request.OnRequestCompletion += PerformSearch;
        request.OnRequestBegin      += DialogManager.Instance.ShowLoading;
        request.OnRequestBegin      += SendSearchAnalytic;
        request.OnRequestEnd        += DialogManager.Instance.HideLoading;
        request.OnRequestFailed     += delegate(APIRequest obj) {
            DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
        };
        request.OnRequestInvalid    += delegate(APIRequest obj) {
            DialogManager.Instance.ShowAlert("Invalid Identifier", "Please ensure that you are logged in!");
        };
        ValtelorAPI.FindLevels (request);
    }

    private void ServerDown(APIRequest request) {
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }

    private void PerformSearch(APIRequest request) {
        AppResponse response = request.GetResponse<AppResponse>();
        // A null or invalid reply leaves showResultCount and the level list as they were and only
        // shows an alert.
        if (response != null && response.valid) {
            AppDataHelper helper = new AppDataHelper ();
            MissionResponse missionResponse = helper.ParseAppResponse (response);

            // Example: after a reset showResultCount is 0, so the first valid page makes 10 rows
            // visible; each "load me more" page adds another 10.
            showResultCount += showResultIncrement;
        } else {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        }
    }

    private void SearchComplete() {
    }

    /// <summary>
    /// Adds to the static searchResults list, which ShowResults does not read; the visible count
    /// still grows by one increment.
    /// </summary>
    private void AddResults(List<LevelResponse> newResults) {
        searchResults.AddRange(newResults);
        showResultCount += showResultIncrement;
    }

    private void ShowZeroState () {
        string text = "We're sorry, but we couldn't find any levels.\nChange your search to find some levels!";
        GUIStyle style = MenuManager.Instance.menuSkin.FindStyle("MiddleCenterText");

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(text, style);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void ShowResults() {
        // Works on a copy so the row loop indexes a fixed snapshot even if the pack's list changes
        // while the GUI is drawn.
        List<DefaultGameLevel> levels = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
        if (levels.Count == 0) {
            ShowZeroState();
        } else {
            myScrollView.resetSpacerCount();

            // Loops up to the visible count but skips indexes past the loaded rows. Example: count
            // 20 with 14 levels draws 14 rows.
            for (int i = 0; i < showResultCount; i++) {
                if (i >= levels.Count) {
                    continue;
                }
                DefaultGameLevel result = levels[i];
                string name = result.LevelName;
                if (string.IsNullOrEmpty(name)) {
                    name = "Untitled Level";
                }
                // Singular only for exactly one: "1 like", but "0 likes" and "2 likes".
                string likesLabel = result.likesCount == 1 ? "like" : "likes";

                GUILayout.BeginVertical();
                GUILayout.Space(scrollViewArrowARRect.GetRectAR().height / 6);
                GUILayout.BeginHorizontal();
                GUILayout.BeginVertical();
                GUILayout.Label(name, titleStyle);
                GUILayout.BeginHorizontal(GUILayout.ExpandWidth(true));
                // Format index {1} picks the author, so the subtitle reads "by: " followed by the
                // author name.
                GUILayout.Label(string.Format("by: {1}", name, result.Author), subtitleStyle);
                GUILayout.Space(scrollViewArrowARRect.GetRectAR().width * 2);
                Color previousColor = subtitleStyle.normal.textColor;
                // The likes label is temporarily right-aligned and green; both settings are
                // restored after it so the next row's author label is left-aligned in the normal
                // colour.
                subtitleStyle.alignment = TextAnchor.MiddleRight;
                subtitleStyle.normal.textColor = new Color(0f, 0.99f, 0f);
                GUILayout.Label(string.Format("{0} {1}", result.likesCount, likesLabel), subtitleStyle);
                subtitleStyle.normal.textColor = previousColor;
                subtitleStyle.alignment = TextAnchor.MiddleLeft;
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(arrow, imageStyle, GUILayout.Width(scrollViewArrowARRect.GetRectAR().width), GUILayout.Height(scrollViewArrowARRect.GetRectAR().height));
                GUILayout.EndHorizontal();
                GUILayout.Space(scrollViewArrowARRect.GetRectAR().height / 6);
                GUILayout.BeginHorizontal();
                GUILayout.Label(levelSeparator, imageStyle, GUILayout.Width(scrollARRect.GetRectAR().width), GUILayout.ExpandWidth(true));
                GUILayout.Space(scrollViewArrowARRect.GetRectAR().width / 6);
                GUILayout.EndHorizontal();

                GUILayout.EndVertical();

                // The last layout rect is the whole row's vertical group, so an invisible button
                // over it makes the entire row clickable.
                Rect div = GUILayoutUtility.GetLastRect();
                // Trimmed by the same sixth of the arrow width as the trailing space after the
                // separator, so the button stops at the separator's edge.
                div.width -= scrollViewArrowARRect.GetRectAR().width / 6;
                // The click counts only while viewer.selected is true, so a press that the viewer
                // does not treat as a selection does not open a preview.
                if (GUI.Button(div, string.Empty, scrollViewDividerStyle) && viewer.selected) {
                    GoToLevelPreview(result);
                }
            }
        }
    }
    
    private void DisplayEnd() {
        float buttonHeight = listButtonARRect.GetRectAR().height;
        List<DefaultGameLevel> levels = MenuManager.Instance.profiles.currentProfile.communityPack.Levels;
        if (levels.Count != 0) { 
            GUILayout.Space(scrollViewArrowARRect.GetRectAR().width / 3);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // "show me more" only reveals rows already loaded, with no request. Example: 10 shown
            // of 25 loaded gives 20, then 30. When all loaded rows are shown and the pack reports
            // more, "load me more" fetches the next page instead.
            if (showResultCount < levels.Count) {
                if (GUILayout.Button("show me more", navButtonStyle, 
                GUILayout.MaxWidth(scrollARRect.GetRectAR().width / 2.5f), GUILayout.Height(buttonHeight))) {
                    showResultCount += showResultIncrement;
                }
            } else if (MenuManager.Instance.profiles.currentProfile.communityPack.hasMoreResults) {
                if (GUILayout.Button("load me more", navButtonStyle, 
                GUILayout.MaxWidth(scrollARRect.GetRectAR().width / 2.5f), GUILayout.Height(buttonHeight))) {
                    // Reuses the last sort and page + 1; IsNewSearch keeps the results only if the
                    // text field still matches the last query, so editing the field without
                    // searching makes this a fresh search.
                    FindLevels(lastPage + 1, lastSearchType);
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.Space(scrollViewArrowARRect.GetRectAR().width / 4);
        }
    }

    private void GoToLevelPreview(DefaultGameLevel result) {    
		// Keeps the search cache so that OnEnable on return from the preview shows the same
		// results.
		MenuManager.Instance["DeleteSearchCache"] = false;
        MenuManager.Instance.levelToPreview = result;
        MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true, null);
    }

}
