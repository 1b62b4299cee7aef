/*
 * Runs the community level browser: it draws a banner, a search box, a scrolling list of community
 * levels and sort toggles with immediate-mode GUI windows. Searches go through FindLevels, which
 * builds a paged request and hands the reply to PerformSearch. ShowResults and DisplayEnd are
 * hooked to the scroll viewer and draw rows from the current profile's community pack, with
 * showResultCount capping how many rows appear. Search state is kept in static fields, so it
 * survives when the menu is disabled and re-enabled. It is rebuilt only when the
 * "DeleteSearchCache" menu variable is true at enable time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtelor;
using LitJson;

public class CommunityMenu : MonoBehaviour
{
	//Variables for Back Button
	public Vector2 backButtonPosition;
	
	//variables for levels button
	public Vector2 levelsButtonPosition;
	
	//variables for users button
	public Vector2 usersButtonPosition;
	
	// "Community" title screen rect
	public ARRect windowRect;
	
	// Banner rect.
	public ARRect bannerARRect;
	
	// Search box rect
	public ARRect searchARRect;
	
	// Search bar rect (text box)
	public ARRect searchBarARRect;
	
	// Search button rect
	public ARRect searchButtonARRect;
	
	// Nav button area rect (for back, levels, users buttons)
	public ARRect navButtonARRect;
	
	// Action button area rect (recent, downloaded, liked)
	public ARRect actionButtonARRect;
	
	public Vector2 recentButtonPosition;
	public Vector2 downloadedButtonPosition;
	public Vector2 likedButtonPosition;
	
	// Container window rect (contains the scroll area)
	public ARRect containerARRect;
	/// <summary>
	/// Rebuilt every OnGUI from containerARRect, so any edits made to it are discarded on the next
	/// frame.
	/// </summary>
	private ARRect dummycontainerARRect;
	
	//Padding for the scroll area
	public ARRect scrollARRect;
	
	// The scroll area 
	public ARRect scrollAreaARRect;
	
	// Action bar rect
	public ARRect actionBarARRect;
	
	public ARRect clearSearchXARRect;
	
	// Button in scroll view
	public ARRect scrollViewButtonARRect;
	
	// For floating buttons below scrollview
	public ARRect listButtonARRect;
	public ScrollViewer viewer;
	
	public LevelResponse [] results;
	/// <summary>
	/// Drained by Update into searchResults and then set back to null, so a batch is appended only
	/// once.
	/// </summary>
	private LevelResponse[]	responseData;
	
	/// <summary>
	/// Rows per server page; FindLevels also uses it to turn a page number into a result offset.
	/// </summary>
	public	int		searchPageSize = 10;
	/// <summary>
	/// How many more rows become visible after each reply or each "show me more" press.
	/// </summary>
	public	int		showResultIncrement = 10;
	public 	bool IncludeGameDataInSearch = true;
	
	/// <summary>
	/// Offset added to the container's screen position each frame so the scroll area starts below
	/// the search bar.
	/// </summary>
	public  Vector2 SearchBarDiff;
	
	public Texture2D searchTexture;
	public Texture2D defaultDisplayImage;
	public Texture2D clearSearchXImage;
	public Texture2D levelSeparator;
	public Texture2D arrow;
	
	public bool recentToggled = false;
	public bool downloadToggled = false;
	public bool likeToggled = false;
	
	/// <summary>
	/// Static so the loaded results and the paging position outlive this component being disabled
	/// while another menu is shown.
	/// </summary>
	static List<LevelResponse>		searchResults 		= new List<LevelResponse>();
	static int 						lastPage 			= 0;
	static SortFields				lastSearchType 		= SortFields.LEVEL_CREATED;
	static string 					lastSearchString 	= string.Empty;
	/// <summary>
	/// Upper bound on the rows ShowResults draws; it can exceed the number of loaded levels, and
	/// the extra indices are skipped.
	/// </summary>
	static int						showResultCount 	= 0;
	static bool						searchHasMoreResults = false;
	static string					searchString		= string.Empty;
	//Styles
	GUIStyle navButtonStyle;
	GUIStyle navButtonToggledStyle;
	GUIStyle columnButtonStyle;
	GUIStyle columnButtonToggledStyle;
	GUIStyle bannerWindowStyle;
	GUIStyle containerWindowStyle;
	GUIStyle actionBarWindowStyle;
	GUIStyle searchBarStyle;
	GUIStyle titleStyle;
	GUIStyle subtitleStyle;
	GUIStyle imageStyle;
	GUIStyle scrollViewDividerStyle;
	
		
	void Awake()
	{
		// Because of this, OnEnable and the GUI only run after another component enables this one.
		enabled = false; //only way to prevent this from showing up without an OnScreen() call
	}
		
	// Use this for initialization
	void Start ()
	{
		recentToggled = true;
		// Nests the scroll rects inside the container so their positions are computed relative to
		// it.
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		// The viewer calls these while rendering: ShowResults draws the rows, then DisplayEnd
		// draws the paging button under them.
		viewer.onRenderList += ShowResults;
		viewer.onRenderListEnd += DisplayEnd;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (responseData != null) 
		{
			// Copies the array into a list before appending, then clears the field so the same
			// batch is not added again next frame.
			AddResults(new List<LevelResponse>(responseData));
			responseData = null;
		}
		viewer.Update();
	}
	
	void OnEnable()
	{
		//Ensure that no mission references are accidentally passed around
		MenuManager.Instance.SetToDefaultMission();
		
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Community_Viewed);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Pack_Chosen, (long)-2);
		// Uses the community pack's id as the menu's current pack while this screen is open.
		MenuManager.Instance.PackId = (int) MenuManager.Instance.profiles.currentProfile.communityPack.packId;
		
		// A copy rather than the shared skin style, so changes made here do not leak into other
		// menus.
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
		imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		navButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("NavButtonToggled");
		columnButtonStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButton");
		columnButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButtonToggled");
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		actionBarWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
		searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");
		
		titleStyle = MenuManager.Instance.menuSkin.FindStyle("Title");
		// Copied because this method sets its alignment and ShowResults recolours it on every row.
		subtitleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle("Subtitle"));
		subtitleStyle.alignment = TextAnchor.MiddleLeft;
		
		DialogManager.Instance.HideDialog("LoadingDialog");
		
		// Only a fresh entry rebuilds the list; GoToLevelPreview sets this flag to false so that
		// coming back from a preview keeps the current results.
		if (MenuManager.Instance.GetVariable<bool>("DeleteSearchCache"))
		{
			ResetSearch();
			FindLevels(0, SortFields.LEVEL_CREATED);
		}
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.depth = 0; //bring to front
		
		// Window ids have to stay distinct; the background uses id 1000 and sends itself to the
		// back each frame.
		GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "the community", bannerWindowStyle);
		
		//Hack to get search bar on top of the scroll area but stay in z sorting
		//so that popups will still appear on top
		dummycontainerARRect = containerARRect.Duplicate();
		// The duplicate is shifted and shortened by the search box height, so the list fills the
		// space under the search bar without overlapping it.
		dummycontainerARRect.screenPosition += SearchBarDiff;
		dummycontainerARRect.rect.height -= searchARRect.rect.height;
		
		GUI.Window(4, searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);
		Rect containerRect = dummycontainerARRect.GetRectAR();
		GUI.Window(1, containerRect, ContainerWindow, string.Empty, containerWindowStyle);
		GUI.Window(2, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
		
		
	}
	
	void BackgroundWindow(int id)
	{	
		GUI.depth--;
		// Keeps the full-screen background behind the banner, search, list and action bar windows.
		GUI.BringWindowToBack(id);
	}
	
	void BannerWindow(int id)
	{
		GUI.depth--;
		if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}
		
		if (GUI.Button(navButtonARRect.GetRectAR(levelsButtonPosition), "levels", navButtonToggledStyle))
		{
		}
		if (GUI.Button(navButtonARRect.GetRectAR(usersButtonPosition), "users", navButtonStyle))
		{
			// Switches to the user browser. Here false is passed, while GoToLevelPreview passes
			// true.
			MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityUserMenu, false, null);
		}
	}
	
	void SearchWindow(int id)
	{
		bool refocusKeyboard = false;
		//Clear Search X
		if(GUI.Button(clearSearchXARRect.GetRectAR(), clearSearchXImage, GUIStyle.none))
		{
			searchString = string.Empty;
			// Clearing the text also puts the keyboard focus back on the search bar.
			refocusKeyboard = true;
		}
		
		GUI.SetNextControlName("searchBar");
		// Input is limited to 20 characters; the named control lets FocusControl find it below.
		searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);
		// Magnifying Glass
		if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle))
		{
			// Re-runs the search from page 0 using whichever sort toggle is active; if none is
			// set, nothing is sent.
			if (recentToggled)
			{
				FindLevels(0, SortFields.LEVEL_CREATED);				
			}
			else if(downloadToggled)
			{
				FindLevels(0, SortFields.LEVEL_DOWNLOADS);				
			}
			else if(likeToggled)
			{
				FindLevels(0, SortFields.LEVEL_LIKES);				
			}
		}
		
		
		if (!string.IsNullOrEmpty(searchString))
		{
			GUI.DrawTexture(clearSearchXARRect.GetRectAR(), clearSearchXImage);
			// Whenever the field holds text, focus is held on the search bar every frame.
			refocusKeyboard = true;
		}
		
		if (refocusKeyboard)
		{
			GUI.FocusControl("searchBar");
		}
		
	}
	
	void ContainerWindow(int id)
	{
		GUI.depth--;
		
		viewer.Render();
	}
	
	void ActionBarWindow(int id)
	{
		GUI.depth--;
		
		// The three toggles exclude each other: each press sets its own flag, clears the other two
		// and restarts the search at page 0 with the matching sort field.
		bool selected = false;
		selected = GUI.Button(actionButtonARRect.GetRectAR(recentButtonPosition), "most recent", recentToggled ? columnButtonToggledStyle : columnButtonStyle);
		if (selected)
		{
			recentToggled = true;
			downloadToggled = false;
			likeToggled = false;
			FindLevels(0, SortFields.LEVEL_CREATED);
		}
		selected = false;
		selected = GUI.Button(actionButtonARRect.GetRectAR(downloadedButtonPosition), "most downloaded", downloadToggled ? columnButtonToggledStyle : columnButtonStyle);
		if (selected)
		{
			recentToggled = false;
			downloadToggled = true;
			likeToggled = false;
			FindLevels(0, SortFields.LEVEL_DOWNLOADS);
		}
		selected = false;
		selected = GUI.Button(actionButtonARRect.GetRectAR(likedButtonPosition), "most liked", likeToggled ? columnButtonToggledStyle : columnButtonStyle);
			
		if (selected)
		{
			recentToggled = false;
			downloadToggled = false;
			likeToggled = true;
			FindLevels(0, SortFields.LEVEL_LIKES);
		}
	}
	
	void ResetSearch()
	{
		// Clears both the static paging state and the profile's community pack levels, which
		// ShowResults and DisplayEnd read.
		searchHasMoreResults = false;
		lastSearchString 	= string.Empty;
		lastPage 			= 0;
		lastSearchType		= SortFields.LEVEL_CREATED;
		showResultCount		= 0;
		responseData		= null;
		searchResults.Clear();
		MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear();
	}
	
	void SendSearchAnalytic(APIRequest request)
	{
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Community_Searched);
	}
	
	bool IsNewSearch(int page, string search, SortFields type)
	{
		bool isNewSearch = true;
		// Only a page above 0 with an unchanged search string and sort counts as a continuation.
		// For example, page 1 with the same text and LEVEL_LIKES returns false, while page 0
		// always returns true.
		if (search.Equals(lastSearchString) && type == lastSearchType && page != 0)
		{
			isNewSearch = false;
		}
		return isNewSearch;
	}
	
	/// <summary>
	/// Finds the levels.
	/// </summary>
	/// <param name="page">Page.</param>
	/// <param name="sortField">Sort field.</param>
	void FindLevels(int page, SortFields sortField)
	{
		if (IsNewSearch(page, searchString, sortField))
		{
			ResetSearch();
		}
		// Recorded after the optional reset so that DisplayEnd can ask for lastPage + 1 with the
		// same sort.
		lastSearchString  = searchString;
		lastPage 		  = page;
		lastSearchType	  = sortField;
		
		FindLevelRequest request = new FindLevelRequest();
		
		request.SortField = sortField;
		request.IncludeGameData = IncludeGameDataInSearch;
		// The page is sent as a result offset. For example, page 2 with searchPageSize 10 asks the
		// server to start at result 20.
		request.Page = page * searchPageSize;
		request.PageSize = searchPageSize;
		request.SearchString = searchString;
		request.ResultsInDescendingOrder = true;
		request.ReturnScores = true;
		request.AddOwnershipFilters(Ownership.PUBLIC);
		request.ReturnGameObjectCount = true;
		// The -2 pack id is also sent in the Pack_Chosen analytic in OnEnable.
		request.AddPackIds((int)-2); //only show from the community pack
		
		//Get the default levels
		request.AddResponseGroups(ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY);
		
		// The loading dialog and the search analytic are attached to the request's begin and end
		// events, so they follow the request's own lifecycle.
		request.OnRequestCompletion += PerformSearch;
		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestBegin += SendSearchAnalytic;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		// A failed request and an invalid request each show their own alert.
		request.OnRequestFailed += obj => DialogManager.Instance.ShowAlert("Not Connected To Internet",
																		"Please turn on wifi or you Internet connection");
		request.OnRequestInvalid += obj => DialogManager.Instance.ShowAlert("Invalid Identifier", "Please ensure that you are logged in!");
		
		ValtelorAPI.FindLevels(request);
	}
	
	void ServerDown(APIRequest request)
	{
		DialogManager.Instance.ShowAlert("Server Unavailable");
	}
	
	void PerformSearch(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
		// A missing or invalid reply shows an alert and leaves the row count unchanged.
		if (response != null && response.valid)
		{
			//first load all of the results from the appdata response
			AppDataHelper helper = new AppDataHelper();
			MissionResponse preserveMissionResponse = helper.ParseAppResponse(response);
			// Shows one more increment of rows once the reply has been parsed.
			showResultCount += showResultIncrement;
		}
		else
		{
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		}
	}
	
	void SearchComplete()
	{		
	}
	
	void AddResults(List<LevelResponse> newResults)
	{
		// Appends to the static list and shows one more increment of rows.
		searchResults.AddRange(newResults);
		showResultCount += showResultIncrement;
	}
	
	void ShowZeroState()
	{
		string message = "We're sorry, but we couldn't find any levels.\n" +
						 "Change your search to find some levels!";
		GUIStyle centerLabelStyle = MenuManager.Instance.menuSkin.FindStyle("MiddleCenterText");
		
		// Flexible space on all four sides centres the message in the scroll area.
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label(message, centerLabelStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	
	void ShowResults()
	{
		//create a clone of the result list
		List<DefaultGameLevel> temp = new List<DefaultGameLevel>(MenuManager.Instance.profiles.currentProfile.communityPack.Levels);
		
		if (temp.Count == 0)
		{
			ShowZeroState();
		}
		else
		{
			DefaultGameLevel result;
			// Runs up to showResultCount and skips indices past the end. For example, with 20
			// allowed and 12 levels, rows 0 to 11 are drawn.
			for (int i = 0; i < showResultCount; i++)
			{
				if (i >= temp.Count)
				{
					continue;
				}
				result = temp[i];
				string title = result.LevelName;
				if (string.IsNullOrEmpty(title))
				{
					title = "Untitled Level";
				}
				
				string likeLabel = (result.likesCount == 1) ? "like" : "likes";
				string dislikeLabel = (result.dislikesCount == 1) ? "dislike" : "dislikes";;
		
			
			
				GUILayout.BeginVertical(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
				GUILayout.BeginHorizontal();
				GUILayout.BeginVertical();
				GUILayout.Label(string.Format("{0}", title, result.Author), titleStyle);
				GUILayout.BeginHorizontal();
				GUILayout.Label(string.Format("by {1}", title, result.Author), subtitleStyle);
				
				GUILayout.FlexibleSpace();
				
				GUILayout.Label(arrow, imageStyle);
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				
				Color subtitleColor = subtitleStyle.normal.textColor;
				// Like and dislike counts use temporary colours on the shared subtitle style; the
				// original colour is restored before the plays label.
				subtitleStyle.normal.textColor = new Color(0f,0.44f,0f);
				GUILayout.Label(string.Format("{0} {1}",result.likesCount,(result.likesCount != 1)?  "likes" : "like") , subtitleStyle);
				subtitleStyle.normal.textColor = Color.red;
				GUILayout.Label(string.Format("{0} {1}", result.dislikesCount, (result.dislikesCount != 1) ? "dislikes" : "dislike"), subtitleStyle);
				subtitleStyle.normal.textColor = subtitleColor;
				GUILayout.Label(string.Format("{0} Plays", result.downloadCount), subtitleStyle);
				
				
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				GUILayout.EndHorizontal();
				GUILayout.Label(levelSeparator, imageStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
				GUILayout.EndVertical();
					
				// The rect of the row's outer vertical group, so an invisible button covers the
				// whole row.
				Rect buttonSize = GUILayoutUtility.GetLastRect();
				if (GUI.Button(buttonSize, string.Empty, scrollViewDividerStyle))
				{
					// Opens the preview only when the viewer reports a selection, so a press does
					// not by itself open a level.
					if (viewer.selected)
					{
						GoToLevelPreview(result);
					}
				}
			}
		}
	}
	
	void DisplayEnd()
	{
		float height = listButtonARRect.GetRectAR().height;
		List<DefaultGameLevel> temp = MenuManager.Instance.profiles.currentProfile.communityPack.Levels;
		if (temp.Count != 0)
		{
			// Fewer rows shown than loaded means more can be revealed locally with no server call.
			if (showResultCount < temp.Count)
			{
				if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
				{
					showResultCount += showResultIncrement;
				}
			}
			else if (MenuManager.Instance.profiles.currentProfile.communityPack.hasMoreResults)
			{
				// Asked only once every loaded row is visible and the pack reports more on the
				// server.
				if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
				{
					// Asks for the next page with the last sort. If the search text was edited
					// since, IsNewSearch treats this as a new search and clears the list first.
					FindLevels(lastPage + 1, lastSearchType);
				}
			}
		}
	}
	
	void GoToLevelPreview(DefaultGameLevel result)
	{
		// Makes OnEnable keep the cached results when the user returns from the preview.
		MenuManager.Instance["DeleteSearchCache"] = false;
		MenuManager.Instance.levelToPreview = result;
		MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true, null);
	}
}
