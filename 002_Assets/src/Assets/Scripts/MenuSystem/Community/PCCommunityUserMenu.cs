/*
 * Runs a searchable user list drawn with Unity's immediate-mode GUI, where the user can search for
 * other users, page through the results and send friend requests. The search button calls
 * SearchUsers, which sends a paged request. Its completion callback parks the returned connections
 * in responseData, and the next Update moves them into the static searchResults list through
 * AddResults. The scroll viewer calls DisplayUsers and DisplayEnd on every render, and these draw
 * up to showResultCount rows followed by a "show me more" or "load me more" button.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

public class PCCommunityUserMenu : MonoBehaviour
{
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
	/// Rebuilt on every OnGUI pass from containerARRect, so the offset and shrink applied to it
	/// never build up across frames.
	/// </summary>
	private ARRect dummycontainerARRect;
	public ARRect scrollARRect;
	public ARRect scrollAreaARRect;
	public ARRect actionBarARRect;
	
	public ARRect resultButtonARRect;
	public ARRect scrollViewButtonARRect;
	public ARRect listButtonARRect;
	public ARRect profileImageARRect;
	public ARRect profileActionButtonARRect;
	public ScrollViewer viewer;
	
	
	
	public GUIStyle levelTitleStyle;
	public GUIStyle levelSubtitleStyle;
	public GUIStyle levelButtonStyle;
	
	
	private string lastSearchString = string.Empty;
	
	/// <summary>
	/// Page and text of the last request sent, kept so that "load me more" can ask for the next
	/// page of the same search.
	/// </summary>
	private int lastPage;
	private int lastSearchType;
	
	public int showResultIncrement = 10;
	/// <summary>
	/// Number of rows DisplayUsers may draw, which can be less than searchResults.Count so that
	/// large pages are revealed in steps.
	/// </summary>
	private int showResultCount;
	private bool searchHasMoreResults;
	
	public int searchPageSize = 100;
	
	public Vector2 SearchBarDiff;
	
	public Texture2D searchTexture;
	public Texture2D defaultDisplayImage;
	
	public Texture2D separatorTexture;
	
	private ConnectionGetResponse searchResponse;
	/// <summary>
	/// Handoff buffer: the request callback fills it and Update drains it, so that searchResults
	/// changes only inside this component's Update.
	/// </summary>
	private Connection[] responseData;
	
	/// <summary>
	/// Both fields are static, so the result list and the typed text are shared by every instance
	/// and survive the menu being disabled and re-enabled.
	/// </summary>
	private static List<Connection> searchResults = new List<Connection>();
	private static string searchString = string.Empty;
	
	public bool recentToggled;
	public bool downloadToggled=false;
	public bool likeToggled=false;
	
	
	private GUIStyle navButtonStyle;
	private GUIStyle imageStyle;
	private GUIStyle bannerWindowStyle;
	private GUIStyle containerWindowStyle;
	private GUIStyle actionBarWindowStyle;
	
	private GUIStyle searchBarStyle;
	private GUIStyle titleStyle;
	private GUIStyle playButtonStyle;
	
	private GUIStyle scrollViewDividerStyle;
	
	private void Awake()
	{
		// The component starts disabled, so Update and OnGUI do not run until something enables
		// it, which also triggers OnEnable.
		enabled = false;
	}
	
	void Start ()
	{
		recentToggled=true;
		// Chains the rect parents container → viewer scroll area → item scroll rect, so that row
		// widths follow the container layout.
		viewer.scrollARRect.parent=containerARRect;
		scrollARRect.parent=viewer.scrollARRect;
		viewer.onRenderList+=DisplayUsers;
		viewer.onRenderListEnd+=DisplayEnd;
	}
	
	void Update ()
	{
		
		// A non-null value means a completed search has not been merged yet; clearing it
		// afterwards stops the same batch from being added twice.
		if (responseData != null)
		{
			AddResults(new List<Connection>(responseData));
			responseData = null;

		}
		
		viewer.Update();
	}
	
	void OnEnable()
	{
		// Styles are looked up again on each enable; the ScrollViewItem and PlayButton styles are
		// copied rather than used as the skin's own instances.
		myScrollView=this.GetComponent<ScrollableView>();
		
		
		
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.CommunityUsersPreviewed);
		
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
		
		navButtonStyle=MenuManager.Instance.menuSkin.FindStyle("NavButton");
		imageStyle=MenuManager.Instance.menuSkin.FindStyle("Image");
		
		bannerWindowStyle=MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
		containerWindowStyle=MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		actionBarWindowStyle=MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
		
		
		searchBarStyle=MenuManager.Instance.menuSkin.FindStyle("SearchBar");
		
		
		titleStyle=MenuManager.Instance.menuSkin.FindStyle("Title");
		playButtonStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("PlayButton"));
		
		
		DialogManager.Instance.HideDialog("LoadingDialog");
	}
	
	void OnGUI()
	{
		GUI.skin=MenuManager.Instance.menuSkin;
		GUI.depth=0;
		
		GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "ZalvaZo Academy", bannerWindowStyle);
		
		// The container is pushed down by SearchBarDiff and shortened by the search bar's height
		// so that it sits under the search window. For example, a height of 600 with an 80-high
		// search bar gives 520.
		dummycontainerARRect=containerARRect.Duplicate();
		dummycontainerARRect.screenPosition+=SearchBarDiff;
		dummycontainerARRect.rect.height-=searchARRect.rect.height;
		
		
		
		GUI.Window(3, searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);
		
		var containerRect=dummycontainerARRect.GetRectAR();
		GUI.Window(1, containerRect, ContainerWindow, string.Empty, containerWindowStyle);
		
		GUI.Window(2, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);
		
		// Window 1000 is the full-screen background; its window function sends it behind the
		// others.
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
	
	private void BackgroundWindow(int id)
	{
		
		GUI.depth--;
		
		GUI.BringWindowToBack(id);
		
	}
	
	private void BannerWindow(int id)
	{
		GUI.depth--;
		
		if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			
			MenuManager.Instance.onBack();
		}
		
		if (GUI.Button(navButtonARRect.GetRectAR(usersButtonPosition), "levels", navButtonStyle))
		{
			MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityMenu, false, null);
		}
	}
	
	private void SearchWindow(int id)
	{
		// The search text is capped at 20 characters. The search only runs on the button press,
		// not while typing.
		searchString=GUI.TextField(searchBarARRect.GetRectAR(),searchString,20, searchBarStyle);
		
		if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle))
		{
			// Page 0 always counts as a new search in IsNewSearch, so pressing the button clears
			// earlier results.
			SearchUsers(0,0);
		}
	}
	
	private void ContainerWindow(int id)
	{
		GUI.depth--;
		
		
		viewer.Render();
	}
	
	private void ActionBarWindow(int id)
	{
	}
	
	private void ResetSearch()
	{
		searchHasMoreResults = false;
		lastSearchString = string.Empty;
		lastPage = 0;
		lastSearchType = 0;
		showResultCount = 0;
		
		responseData = null;
		
		searchResults.Clear();
		// Scrolls back to the top so a fresh list is not shown mid-way.
		myScrollView.scrollPosition=new Vector2(0, 0);
	}
	
	private void SendSearchAnalytic(APIRequest request)
	{
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.CommunityUsers_Searched);
	}
	
	private bool IsNewSearch(int page, string search, int type)
	{
		// A search continues the previous one only when the text and type match and the page is
		// not 0. For example, "ann" on page 0 resets; "load me more" then sends "ann" on page 1,
		// which appends.
		bool isNewSearch = true;
		
		if (search.Equals(lastSearchString) && type == lastSearchType && page != 0)
		{
			isNewSearch = false;
		}
		
		return isNewSearch;
	}
	
	private void SearchUsers(int page, int type)
	{
		if (IsNewSearch(page, searchString, type))
		{
			ResetSearch();
		}
		
		// These values are recorded before the request is sent, so DisplayEnd's lastPage + 1
		// refers to this request even while it is still running.
		lastSearchString = searchString;
		lastPage = page;
		lastSearchType = type;

		SearchUsersRequest request = new SearchUsersRequest();
		request.ResultsPerPage = searchPageSize;
		request.SearchString = searchString;
		// The offset is counted in results: page 2 with searchPageSize 100 starts at index 200.
		request.StartIndex = page * searchPageSize;
		request.ExternalData = new APILoadingData(true, true, true, "finding users...");

		request.OnRequestBegin += DialogManager.Instance.ShowLoading;
		request.OnRequestBegin += SendSearchAnalytic;
		request.OnRequestEnd += DialogManager.Instance.HideLoading;
		request.OnRequestFailed += delegate(APIRequest obj)
		{
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
		};
		request.OnRequestInvalid += delegate(APIRequest obj)
		{
			DialogManager.Instance.ShowAlert("Invalid Search", "Some of your search criteria is invalid. Please try again!");
		};
		request.OnRequestError += ServerDown;
		request.OnRequestCompletion += PerformSearch;
		
		ValtelorAPI.SearchUsers(request);
	}	
	
	private void ServerDown(APIRequest request)
	{
		DialogManager.Instance.ShowAlert("Server Unavailable");
	}
	
	private void PerformSearch(APIRequest request)
	{
		// A null response leaves the result state untouched and shows no alert.
		searchResponse = request.GetResponse<ConnectionGetResponse>();
		
		if (searchResponse != null)
		{
			if (searchResponse.valid)
			{
				// Stored for Update to merge rather than added here, which keeps the list change
				// on Update's side.
				responseData = searchResponse.connections.ToArray();
				searchHasMoreResults = searchResponse.hasMoreResults;
			}
			else
			{
				// An invalid response ends paging, so DisplayEnd stops offering "load me more" for
				// this search.
				searchHasMoreResults = false;
				
				if (searchResponse.message != null && searchResponse.message.Length > 0)
				{
					DialogManager.Instance.ShowAlert(searchResponse.message.ToString());
				}
			}
		}
	}
	
	private void SearchComplete()
	{
	
	}
	
	private void AddResults(List<Connection> newResults)
	{
		Debug.LogWarning(string.Format("community users search returned {0} results", newResults.Count));
		foreach (var newResult in newResults)
		{
			Debug.Log(newResult.connectionId);
			// Results are matched by connectionAccountId, so a user returned again on a later page
			// is kept only once, in its first position.
			int dupIndex = searchResults.FindIndex(delegate(Connection obj)
			{ 
				return obj.connectionAccountId.Equals(newResult.connectionAccountId);
			});
			
			if (dupIndex < 0)
			{
				searchResults.Add(newResult);
			}
		}
		
		// The visible limit grows by one increment per merged batch, even when every result in it
		// was a duplicate. For example, the first page of 100 shows 10 rows.
		showResultCount += showResultIncrement;
	}
	
	private void ShowZeroState()
	{
		string text = "Wanna find someone?\nStart searching to make a connection!";
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.Label(text, titleStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	private void DisplayUsers()
	{
		// With no results at all, only the prompt is drawn and the paging buttons in DisplayEnd
		// are skipped as well.
		if (searchResults.Count == 0)
		{
			ShowZeroState();
			return;
		}
		
		Rect profilePicRect = profileImageARRect.GetRectAR();
		Rect actionButtonRect = profileActionButtonARRect.GetRectAR();
		// Iterates over a copy so that a merge or reset triggered from inside the loop cannot
		// change the list being walked.
		List<Connection> tmpResults = new List<Connection>(searchResults);
		for (int i = 0; i < showResultCount; i++)
		{
			// The loop runs up to showResultCount; indices past the end of the list are skipped
			// instead of ending the loop.
			if (i >= tmpResults.Count)
			{
				continue;
			}
			
			Connection data = tmpResults[i]; 
			// Entries with no display name are skipped but still use up one of the showResultCount
			// slots.
			if(string.IsNullOrEmpty(data.display))
				continue;
			
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
			
			ImageAsset img = MenuManager.Instance.caches.GetAsset("ProfileImages", data.getProfileImage());
			GUILayout.Label(img.GetImage(), imageStyle, GUILayout.Width(profilePicRect.width), GUILayout.Height(profilePicRect.height));
			
			GUILayout.Label(string.Format("{0}", data.display), titleStyle);
			
			GUILayout.FlexibleSpace();
			
			if(data.isFriend)
			{
				GUILayout.Label("friended", playButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height));
			}
			else if(data.isFriendRequestPending)
			{
				GUILayout.Label("pending", navButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height));
			}
			else if(GUILayout.Button("add", navButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height)))
			{
				// Clicks only act when viewer.selected is true, which keeps a press from firing
				// while the list is being scrolled.
				if(viewer.selected)
				{
					performRequestFriend(data);
				}
			}
			
			GUILayout.EndHorizontal();
			
			
			
			GUILayout.Label(separatorTexture, GUIStyle.none, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
			
			GUILayout.EndVertical();
			
			// The last rect is the whole vertical group (row plus separator), so this invisible
			// button makes the entire row open that user's profile.
			Rect lastRect = GUILayoutUtility.GetLastRect();
			if (GUI.Button(lastRect, string.Empty, scrollViewDividerStyle))
			{
				if(viewer.selected)
				{
					MenuManager.Instance.userProfileId = data.getConnectionAccountId();
					MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu, true, null);
				}
			}
		}
	}
	
	private void DisplayEnd()
	{
		
		
		float resultButtonHeight = listButtonARRect.GetRectAR().height;
		List<Connection> tmpResults = new List<Connection>(searchResults);
		
		if ( tmpResults.Count!= 0 )
		{
			// Rows already fetched are revealed first. Only when all of them are visible and the
			// server reported more does the button fetch the next page.
			if (showResultCount < tmpResults.Count)
			{
				if ( GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(resultButtonHeight)))
				{
					showResultCount += showResultIncrement;
				}
				
			}
			else if (searchHasMoreResults)
			{

				if (GUILayout.Button("load me more", navButtonStyle, 
				                     GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(resultButtonHeight)))
				{
					// Same text and type on a non-zero page, so IsNewSearch keeps the existing
					// results and the new page is appended.
					SearchUsers(lastPage + 1, lastSearchType);
				}
			}
			
		}
	}
	
	private void ImageFail(APIRequest request)
	{
		LevelResponse response = request.InternalData as LevelResponse;
	}
	
	private void FileUnavailable(APIRequest request)
	{
		DialogManager.Instance.ShowAlert("Level Unavailable", "Please try again later.");
	}

	public void performRequestFriend ( Connection result )
	{
		// The account id is parsed as a long; long.Parse throws a FormatException for a
		// non-numeric id.
		RequestFriendRequest request = new RequestFriendRequest (long.Parse(result.getConnectionAccountId()));
		// The connection travels with the request so that the success callback can update that
		// same entry.
		request.InternalData = result;
		request.OnRequestBegin += (APIRequest obj) => { DialogManager.Instance.ShowLoading(obj); };
		request.OnRequestEnd += (APIRequest obj) => { DialogManager.Instance.HideLoading(obj); };
		request.OnRequestCompletion += onRequestFriendSuccess;
		request.OnRequestError += onRequestFriendFailure;

		request.ExternalData = new APILoadingData(true, true, false, "Requesting user as friend...");
		
		ValtelorAPI.RequestFriend(request);
		
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend);
	}
	
	public void onRequestFriendSuccess(APIRequest obj)
	{
		DefaultGSONResponse response = obj.GetResponse<DefaultGSONResponse>();
		
		if (response != null)
		{
			// A valid response marks the connection as having a pending request, so DisplayUsers
			// draws "pending" instead of "add". A null response shows nothing.
			if (response.valid)
			{
				((Connection)obj.InternalData).isFriendRequestPending = true;
				
				DialogManager.Instance.ShowTimedDialog(2, "Successfully requested friend.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Success);
			}
			else
			{
				DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.", null);
				
				if (response.message != null && response.message.Length > 0)
				{
					Debug.Log(response.message.ToString());
				}
				
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
				
			}
		}
	}
	
	public void onRequestFriendFailure(APIRequest obj)
	{
		// Called on request error, as opposed to an invalid server response, which
		// onRequestFriendSuccess handles.
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.", null);

		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
	}
}
