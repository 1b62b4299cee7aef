/*
 * Runs an immediate-mode GUI menu where the user picks people from four connection lists (friends,
 * pending, following, blocked) fetched through ValtelorAPI, collecting the picks in the static
 * selectedFriends response that other code can read after the menu closes. OnEnable resets all
 * state, then either restores lists, expansion flags, search text and scroll position from
 * MenuManager's back-stack object or sends a request for each list still missing. Completion
 * handlers store each response, and OnGUI draws the banner, search and list windows every frame.
 * drawList sizes the scroll content from row counts, then draws selected rows, each section header
 * and its matching rows, moving its cached row rects down one row at a time. Profile pictures are
 * downloaded lazily by a coroutine into per-section texture arrays that share indexes with the
 * connection lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Valtelor;

using UnityEngine;

public class FriendSelectorMenu : MonoBehaviour {

	// for pictures
	private Texture2D[] selectedFriendsPics;
	private bool[] selectedFriendsPicsLoading;

	private Texture2D[] myFriendsPics;
	private bool[] myFriendsPicsLoading;

	private Texture2D[] myPendingPics;
	private bool[] myPendingPicsLoading;
	
	private Texture2D[] myFollowingPics;
	private bool[] myFollowingPicsLoading;
	
	private Texture2D[] myBlockedPics;
	private bool[] myBlockedPicsLoading;
	
	//for expanding and collapsing
	private bool expandedFriends = true;
	/// <summary>
	/// The blocked section starts collapsed while the other three start expanded, both here and
	/// when OnEnable resets them.
	/// </summary>
	private bool expandedBlocked; // default to false
	private bool expandedFollowing = true;
	private bool expandedPending = true;

	private GUIStyle titleStyle=new GUIStyle(); 
	private GUIStyle emptyStyle = new GUIStyle(); // for the clear labels
	private GUIStyle nameStyle = new GUIStyle();
	private GUIStyle searchBarStyle;
	private GUIStyle middleCenterText;
	private GUIStyle scrollViewDividerStyle;

	public ARRect windowRect;		// Background window

	//ListView Widgets
	public ARRect rect_root;			//The rect for ListView position (relative to the parent)
	public ARRect rect_ListView;		//The rect for ListView position (relative to the parent)
	public ARRect rect_ListView_Row;	//The rect for a single row (relative to ListView_List)
	public ARRect rect_ListView_List; //The scroll view of listview
	public ARRect rect_ListView_Row_Pic;	//The picture widget of row (relative to Row rect)
	public ARRect rect_ListView_Row_Name;	//The name for the row (relative to Row rect)
	public ARRect rect_ListView_Row_LastPlayed;	//The last played tag for the row (relative to Row rect)
	public ARRect rect_ListView_Row_Arrow;	//The arrow widget of a row (relative to Row rect)
	public ARRect rect_ListView_Row_FriendArrow; //The friend arrow for the row (relative to Row rect)
	public ARRect rect_ListView_Row_Underline;	//The underline of a row (relative to Row rect)
	
	//top navigation bar widgets
	public ARRect searchARRect;		// Title's ARRect
	public ARRect searchBarARRect;
	public ARRect searchButtonARRect;
	public ARRect rect_TitleBar;
	public Vector2 titlePosition;
	public ARRect titleARRect;		// Background window
	public Vector2 backButtonPosition; // Back
	public Vector2 editButtonPosition; // Edit
	public ARRect navButtonARRect;
	// main list
	public ARRect dividerTitleARRect;
	public Vector2 dividerTitlePosition;
	public ARRect containerARRect;	// Container window container

	// should assign image
	public Texture2D profilePicture;
	public Texture2D emptyProfilePicture;
	public Texture arrow;
	public Texture underline;
	public Texture empty;
	public Texture2D arrowDownForDivider;
	public Texture2D arrowUpForDivider;
	public Texture2D toggledOnTexture;
	public Texture2D toggledOffTexture;

	private ARRect dummycontainerARRect;
	public Vector2 SearchBarDiff;
	/// <summary>
	/// Null until a response arrives or is restored from the back stack; drawList treats null as a
	/// section with no rows and shows "(0)" in its header.
	/// </summary>
	private ConnectionGetResponse respFriends;
	private ConnectionGetResponse respPending;
	private ConnectionGetResponse respBlocked;
	private ConnectionGetResponse respFollowing;
	/// <summary>
	/// Static so the picks outlive this component; the cancel button sets it to null, and OnEnable
	/// then builds a fresh empty list.
	/// </summary>
	public static ConnectionGetResponse selectedFriends;
	/// <summary>
	/// When false, only the friends list is fetched and counted, because pending, following and
	/// blocked are requested only for the logged-in user's own list.
	/// </summary>
	private bool isLoggedInUsersFriendList;
	
	public Texture2D searchTexture;
	
	private Rect rowRect;
	private Rect picRect;
	private Rect underlineRect;
	private Rect arrowRect;
	private Rect friendArrowRect;
	private Rect nameRect;
	private Rect lastPlayedRect;
	private Rect dividerTitleRect;
	

	//Searching
	private static string FRIENDSLIST_INFO = "Friends_List_Info";
	private static string FRIENDS_EXPANDED = "Friends_Expanded";
	private static string PENDINGLIST_INFO = "PendingFriends_List_Info";
	private static string PENDING_EXPANDED = "Pending_Expanded";
	private static string FOLLOWINGLIST_INFO = "Following_List_Info";
	private static string FOLLOWING_EXPANDED = "Following_Expanded";
	private static string BLOCKEDLIST_INFO = "Blocked_List_Info";
	private static string BLOCKED_EXPANDED = "Blocked_Expanded";
	private static string SEARCHSTRING = "Search_String";
	/// <summary>
	/// Static, so the filter text is shared by every instance; OnEnable clears it or restores it
	/// from the back stack.
	/// </summary>
	private static string searchString = string.Empty;

	private static string SCROLL_POSITION = "Scroll_Position";
	
	private Vector2 scrollViewVectorFriend; // the vector for the scrollview.
	private ScrollableView myScrollView;

	private string userAccountId;

	/// <summary>
	/// Keys read from the forward-stack object: the account whose lists to show, and whether to
	/// drop earlier picks.
	/// </summary>
	public static string ACCOUNT_ID = "Account_ID";
	public static string CLEAR_ON_ENABLE = "Clear_On_Enable";

	/// <summary>
	/// The component starts disabled, so OnEnable, OnGUI and the fetches run only once something
	/// sets enabled to true.
	/// </summary>
	void Awake() {
		enabled = false;
	}

	// Use this for initialization
	void Start () {
		titleStyle.alignment=TextAnchor.MiddleCenter;
		// Copied from the skin's style so later changes to this copy leave the shared skin style
		// unchanged.
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));

		// Links each rect to its parent so GetRectAR can resolve positions given relative to the
		// parent: root, list view, scroll list, row, then the row's parts.
		rect_ListView.parent = rect_root;
		rect_ListView_List.parent = rect_ListView;
		rect_ListView_Row.parent = rect_ListView_List;
		rect_ListView_Row_Pic.parent = rect_ListView_Row;
		rect_ListView_Row_Name.parent = rect_ListView_Row;
		rect_ListView_Row_Arrow.parent = rect_ListView_Row;
		rect_ListView_Row_FriendArrow.parent = rect_ListView_Row;
		rect_ListView_Row_Underline.parent = rect_ListView_Row;
		rect_ListView_Row_LastPlayed.parent = rect_ListView_Row;
		
		// The section header title is placed relative to a row, so it moves down together with the
		// row rects.
		dividerTitleARRect.parent = rect_ListView_Row;

		myScrollView = GetComponent<ScrollableView>();
		myScrollView.scrollPosition = new Vector2(0,0);

		if(MenuManager.Instance.tempBackStackObject!=null){
			myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
		}
	}
	/// <summary>
	/// OnEnable can run before Start on the first enable, when myScrollView is still null, which is
	/// why the scroll position is set only after a null check here.
	/// </summary>
	void OnEnable() {
		//reset things
		selectedFriendsPics = null;
		selectedFriendsPicsLoading = null;
		
		respFriends = null;
		myFriendsPics = null;
		myFriendsPicsLoading = null;
		expandedFriends = true;
		
		respPending = null;
		myPendingPics = null;
		myPendingPicsLoading = null;
		expandedPending = true;
		
		respFollowing = null;
		myFollowingPics = null;
		myFollowingPicsLoading = null;
		expandedFollowing = true;
		
		respBlocked = null;
		myBlockedPics = null;
		myBlockedPicsLoading = null;
		expandedBlocked = false;

		
		searchString = string.Empty;
		
		searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");
		middleCenterText = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall");
		nameStyle = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium");
		
		if(myScrollView!=null){
			myScrollView.scrollPosition = new Vector2(0,0);
		}

		// With no back-stack object this is a fresh entry: the target account comes from the
		// forward object if there is one, otherwise from the user's profile id, and the lists are
		// fetched below.
		if(MenuManager.Instance.tempBackStackObject == null) {
			if(MenuManager.Instance.tempForwardStackObject != null){
				userAccountId = MenuManager.Instance.tempForwardStackObject.getString(ACCOUNT_ID);
				
				// Earlier picks are kept across opens unless there are none yet or the caller asks
				// for a clear.
				if(selectedFriends == null || MenuManager.Instance.tempForwardStackObject.getBool(CLEAR_ON_ENABLE)){
					selectedFriends = new ConnectionGetResponse();
					selectedFriends.connections = new List<Connection>();
				}

			} else {
				userAccountId = MenuManager.Instance.userProfileId;
			}
		}
		else{ 
			// When returning, the saved responses are reused, so only the lists saved as null are
			// fetched again below.
			Debug.Log("Response get bypassed because of on back");
			respFriends  = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FRIENDSLIST_INFO);
			expandedFriends = MenuManager.Instance.tempBackStackObject.getBool(FRIENDS_EXPANDED);
			
			respPending = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(PENDINGLIST_INFO);
			expandedPending = MenuManager.Instance.tempBackStackObject.getBool(PENDING_EXPANDED);
			
			respFollowing = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FOLLOWINGLIST_INFO);
			expandedFollowing = MenuManager.Instance.tempBackStackObject.getBool(FOLLOWING_EXPANDED);
			
			respBlocked = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(BLOCKEDLIST_INFO);
			expandedBlocked = MenuManager.Instance.tempBackStackObject.getBool(BLOCKED_EXPANDED);
			
			searchString = MenuManager.Instance.tempBackStackObject.getString(SEARCHSTRING);
			userAccountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);
			
			
			if(myScrollView!=null){
				myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
			}
		}

		//bad to leave this here	
		if(selectedFriends == null){
			selectedFriends = new ConnectionGetResponse();
			selectedFriends.connections = new List<Connection>();
		}
		// An empty account id is also treated as the logged-in user's own list.
		if(userAccountId.Equals(MenuManager.Instance.LoginAccountId.ToString()) || userAccountId.Equals(string.Empty)) {
			isLoggedInUsersFriendList = true;
		} else {
			isLoggedInUsersFriendList = false;
		}
		
		
		
		// Each missing list gets its own request; the three lists other than friends are fetched
		// only for the user's own list.
		if(respFriends==null){
			performGetFriends(userAccountId,Filters.FRIENDS);
		}
		
		if(respFollowing==null && isLoggedInUsersFriendList) {
			performGetFriends(userAccountId,Filters.FOLLOWING);
		} 
		
		if(respPending == null && isLoggedInUsersFriendList) {
			performGetFriends(userAccountId,Filters.PENDING);
		}
		
		if(respBlocked == null && isLoggedInUsersFriendList) {
			performGetFriends(userAccountId,Filters.BLOCKED);
		}
	}
	
	/// <summary>
	/// Builds one request for the given account and filter with no server-side search, sorted by
	/// display name, shows a loading dialog while it runs and sends a Connection_Get analytic for
	/// each call.
	/// </summary>
	void performGetFriends(string id, Filters filter) {
		
		ConnectionGetRequest req = new ConnectionGetRequest();
		req.SearchString = string.Empty;
		req.ConnectionAccountId = id;
		req.FilterOption = filter.ToString();
		req.SortingOption = SortFields.DISPLAY.ToString();
		
		//callbacks
		req.OnRequestBegin += (obj)=>{
			DialogManager.Instance.ShowLoading(obj as APIRequest);
		};
		req.OnRequestEnd += (obj)=>{
			DialogManager.Instance.HideLoading(obj as APIRequest);
		};
		
		// Sends the result to the handler that stores that list; any other filter value gets no
		// completion handler, so its response is not kept.
		if(filter == Filters.FRIENDS) {
			req.OnRequestCompletion += fetchFriendsSuccess;
			req.ExternalData = new APILoadingData(true,true,false,"Getting friends lists...");
		} else if (filter == Filters.PENDING) {
			req.OnRequestCompletion += fetchPendingSuccess;
			req.ExternalData = new APILoadingData(true,true,false,"Getting friends lists...");
		} else if (filter == Filters.BLOCKED) {
			req.OnRequestCompletion += fetchBlockedSuccess;
			req.ExternalData = new APILoadingData(true,true,false,"Getting friends lists...");
		} else if (filter == Filters.FOLLOWING) {
			req.OnRequestCompletion += fetchFollowingSuccess;
			req.ExternalData = new APILoadingData(true,true,false,"Getting friends lists...");
		}
		
		
		
		// Error, failure and invalid-request outcomes only show a dialog and leave the list field
		// null.
		req.OnRequestError += (obj)=>{
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		};
		
		req.OnRequestFailed += (obj)=>{
			DialogManager.Instance.ShowTimedDialog(2, "Not Connected To Internet.",null);
		};
		
		req.OnRequestInvalid += (obj)=>{
			DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.",null);
		};
		
		ValtelorAPI.ConnectionGet(req);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get);
		
	}
	
	/// <summary>
	/// The response is stored even when it is not valid, so drawList still shows the section using
	/// whatever connections it holds; an invalid result also shows a timed dialog and logs the
	/// server message if there is one.
	/// </summary>
	void fetchFriendsSuccess(APIRequest request){
		respFriends = request.GetResponse<ConnectionGetResponse>();
		
		if(respFriends!=null){
			if(respFriends.valid){
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
			} else {
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
				DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting friends.",null);
				
				if(respFriends.message.Length > 0){
					Debug.Log(respFriends.message.ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as fetchFriendsSuccess, for the pending list.
	/// </summary>
	void fetchPendingSuccess(APIRequest request){
		respPending = request.GetResponse<ConnectionGetResponse>();
		
		if(respPending!=null){
			if(respPending.valid){
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
			} else {
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
				DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting pending friends.",null);
				
				if(respPending.message.Length > 0){
					Debug.Log(respPending.message.ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as fetchFriendsSuccess, for the blocked list.
	/// </summary>
	void fetchBlockedSuccess(APIRequest request){
		respBlocked = request.GetResponse<ConnectionGetResponse>();
		
		if(respBlocked!=null){
			if(respBlocked.valid){
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
			} else {
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
				DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting blocked users.",null);
				
				if(respBlocked.message.Length > 0){
					Debug.Log(respBlocked.message.ToString());
				}
			}
		}
	}
	
	/// <summary>
	/// Same pattern as fetchFriendsSuccess, for the following list.
	/// </summary>
	void fetchFollowingSuccess(APIRequest request){
		respFollowing = request.GetResponse<ConnectionGetResponse>();
		
		if(respFollowing!=null){
			if(respFollowing.valid){
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
			} else {
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
				DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting users you're following.",null);
				
				if(respFollowing.message.Length > 0){
					Debug.Log(respFollowing.message.ToString());
				}
			}
		}
	}

	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Window 1 is the title banner, 2 the search bar and 3 the list, while window 1000 holds the
	/// background and pushes itself to the back each frame.
	/// </summary>
	void OnGUI() {
		// Set default skin
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.Window(1, rect_TitleBar.GetRectAR(), BannerWindow, "Friends", GUI.skin.FindStyle("BannerWindow"));

		//container window; there is no window style!!
		dummycontainerARRect = containerARRect.Duplicate();
		dummycontainerARRect.screenPosition += SearchBarDiff;
		dummycontainerARRect.rect.height -= searchARRect.rect.height;
		GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, string.Empty , GUI.skin.FindStyle("BannerWindow"));

		//list view
		
		GUI.Window(3, rect_ListView.GetRectAR(), drawList,string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, "", MenuManager.Instance.menuSkin.FindStyle("Background"));
		
	}

	/// <summary>
	/// Runs every frame: first it totals the rows to size the scroll content, then it draws the
	/// rows in the same order, selected rows first, then the friends, pending, following and
	/// blocked sections.
	/// </summary>
	void drawList(int id) {
		GUI.depth--;

		// cache the rect data everytime you want to reference them. This is not a good design for a game, should be optimized. However this can be useful for mainteining the widgets. you can define a class which implements a widget, it can contain both the nessecary data to build it with IMGUI and also the size and position data in relative mode. Using these together, you can easily refactor your code and add/remove UIs.
		
		// Get the coordinates of the row widgets
		rowRect = rect_ListView_Row.GetRectAR();
		// These copies are moved down by stepDownByRowHeight as rows are drawn, so they are taken
		// again from the ARRects each frame to start at the top.
		picRect = rect_ListView_Row_Pic.GetRectAR();
		underlineRect = rect_ListView_Row_Underline.GetRectAR();
		arrowRect = rect_ListView_Row_Arrow.GetRectAR();
		friendArrowRect = rect_ListView_Row_FriendArrow.GetRectAR();
		nameRect = rect_ListView_Row_Name.GetRectAR();
		lastPlayedRect = rect_ListView_Row_LastPlayed.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();

		GUI.BeginGroup(rect_ListView_List.GetRectAR()); // add window here to prevent clicking anything but scroll view

		int count = 0;

		// add up counts for scroll view
		count+= selectedFriends.getConnectionsCount();
		// The selected-pictures arrays are rebuilt whenever the selection count changes, which
		// drops the textures already loaded for them; at zero they are set to null and the list
		// cleared, so the next frame allocates zero-length arrays.
		if(selectedFriendsPics == null){
			selectedFriendsPics = new Texture2D[selectedFriends.getConnectionsCount()];
			selectedFriendsPicsLoading = new bool[selectedFriends.getConnectionsCount()];
		} else if (selectedFriendsPics.Length != selectedFriends.getConnectionsCount()) {
			if(selectedFriends.getConnectionsCount()==0) {
				selectedFriendsPics = null;
				selectedFriendsPicsLoading = null;
				clearSelected();
			} else {
				selectedFriendsPics = new Texture2D[selectedFriends.getConnectionsCount()];
				selectedFriendsPicsLoading = new bool[selectedFriends.getConnectionsCount()];
			}
		}
		
		// this is ridiculous, I'm so sorry to anyone looking at this, but I didn't have time to come up with a cleaner implementation. At least it works (do not attempt to optimize)
		//hack
		if(respFriends!=null) {
			
			if(expandedFriends) {

				count+= getLineCountForSection(respFriends);
				
				// Section picture arrays are sized once, from the response's full connection
				// count, the first time the section is drawn expanded.
				if(myFriendsPics == null){
					myFriendsPics = new Texture2D[respFriends.getConnectionsCount()];
					myFriendsPicsLoading = new bool[respFriends.getConnectionsCount()];

				}
			}
			count++;
		}
		
		if(respPending!=null && isLoggedInUsersFriendList) {
			
			if(expandedPending) {
				
				count+= getLineCountForSection(respPending);
				
				if(myPendingPics == null){
					myPendingPics = new Texture2D[respPending.getConnectionsCount()];
					myPendingPicsLoading = new bool[respPending.getConnectionsCount()];

				}	
			}
			count++;
		}

		if(respFollowing!=null && isLoggedInUsersFriendList) {
			
			if(expandedFollowing) {
				
				count+= getLineCountForSection(respFollowing);
				
				if(myFollowingPics == null){
					myFollowingPics = new Texture2D[respFollowing.getConnectionsCount()];
					myFollowingPicsLoading = new bool[respFollowing.getConnectionsCount()];

				}
			}
			count++;
			
		}
		
		if(respBlocked!=null && isLoggedInUsersFriendList) {
			
			if(expandedBlocked) {
				
				count+= getLineCountForSection(respBlocked);
				
				if(myBlockedPics == null){
					myBlockedPics = new Texture2D[respBlocked.getConnectionsCount()];
					myBlockedPicsLoading = new bool[respBlocked.getConnectionsCount()];

				}
			}
			count++;
			
		}
		
		// Content height is count × row height, so the scroll range follows the number of visible
		// rows.
		Rect scrollViewRect = new Rect(0, 0,  // Scrollviewrect is always 0 0 that is what makes this work
		                                   rowRect.width, count*rowRect.height  // calculations based on row sizes
		                                   );

		myScrollView.scrollPosition = GUI.BeginScrollView(rect_ListView_List.GetRectAR(), myScrollView.scrollPosition, scrollViewRect, GUIStyle.none, GUIStyle.none); // pass in content that we stored / created above
		

		if(selectedFriends.getConnectionsCount()!=0) {
			
			drawConnections(selectedFriends, selectedFriendsPics, selectedFriendsPicsLoading, Filters.EXCLUDE_THIRD_PARTY);
			
		}
		
		// FRIENDS!!
		
		if(GUI.Button (rowRect, empty, emptyStyle)) {
			if(myScrollView.selected){
				expandedFriends = !expandedFriends;
			}
		}
		if(respFriends!=null) {
			
			GUI.Label (dividerTitleRect, "Friends (" + respFriends.getConnectionsCount() + ")", middleCenterText);
			
		}else {
			
			GUI.Label (dividerTitleRect, "Friends (0)", middleCenterText);
		}
		
		GUI.DrawTexture(underlineRect, underline);
		
		if(expandedFriends) {
			GUI.DrawTexture(arrowRect, arrowDownForDivider);
		} else {
			GUI.DrawTexture(arrowRect, arrowUpForDivider);
		}
		
		// Moves every cached rect down one row, so the next section's rows start below this
		// header.
		stepDownByRowHeight();
		
		
		// A section's rows are drawn only when it is expanded and has at least one connection; the
		// header above is drawn in every case.
		if(expandedFriends && respFriends!=null && respFriends.getConnectionsCount()!=0) {
			
			drawConnections(respFriends, myFriendsPics, myFriendsPicsLoading, Filters.FRIENDS);
			
		}
		// PENDING
		if(GUI.Button (rowRect, empty, emptyStyle)) {
			
			if(myScrollView.selected){
				expandedPending = !expandedPending;
			}
		}
		if(respPending!=null) {
			
			GUI.Label (dividerTitleRect, "Pending Friends (" + respPending.getConnectionsCount() + ")", middleCenterText);
			
		}else {
			GUI.Label (dividerTitleRect, "Pending Friends (0)", middleCenterText);
		}
		
		GUI.DrawTexture(underlineRect, underline);
		
		if(expandedPending) {
			GUI.DrawTexture(arrowRect, arrowDownForDivider);
		} else {
			GUI.DrawTexture(arrowRect, arrowUpForDivider);
		}
		
		stepDownByRowHeight();
		
		if(expandedPending && respPending!=null && respPending.getConnectionsCount()!=0) {
			
			drawConnections(respPending, myPendingPics, myPendingPicsLoading, Filters.PENDING);
			
		}
		// FOLLOWING
		
		if(GUI.Button (rowRect, empty, emptyStyle)) {
			
			if(myScrollView.selected){
				expandedFollowing = !expandedFollowing;
			}
		}
		if(respFollowing!=null) {
			
			GUI.Label (dividerTitleRect, "Following (" + respFollowing.getConnectionsCount() + ")", middleCenterText);
		}else {
			
			GUI.Label (dividerTitleRect, "Following (0)", middleCenterText);
		}
		
		GUI.DrawTexture(underlineRect, underline);
		
		if(expandedFollowing) {
			GUI.DrawTexture(arrowRect, arrowDownForDivider);
		} else {
			GUI.DrawTexture(arrowRect, arrowUpForDivider);
		}
		
		stepDownByRowHeight();
		
		if(expandedFollowing && respFollowing!=null && respFollowing.getConnectionsCount()!=0) {
			
			drawConnections(respFollowing, myFollowingPics, myFollowingPicsLoading, Filters.FOLLOWING);
			
		}
		
		//BLOCKED
		if(GUI.Button (rowRect, empty, emptyStyle)) {
			if(myScrollView.selected){
				expandedBlocked = !expandedBlocked;
			}
		}
		if(respBlocked!=null) {

			GUI.Label (dividerTitleRect, "Blocked (" + respBlocked.getConnectionsCount() + ")", middleCenterText);
		}else {
			
			GUI.Label (dividerTitleRect, "Blocked (0)", middleCenterText);
		}
		
		GUI.DrawTexture(underlineRect, underline);
		
		if(expandedBlocked) {
			GUI.DrawTexture(arrowRect, arrowDownForDivider);
		} else {
			GUI.DrawTexture(arrowRect, arrowUpForDivider);
		}
		
		stepDownByRowHeight();
		
		if(expandedBlocked && respBlocked!=null && respBlocked.getConnectionsCount()!=0) {
			
			drawConnections(respBlocked, myBlockedPics, myBlockedPicsLoading, Filters.BLOCKED);
			
		}
		GUI.EndScrollView();
		GUI.EndGroup();
	}

	/// <summary>
	/// Counts the rows of a list whose display name contains the search text, ignoring case; an
	/// empty search matches every name, so the result then equals the connection count.
	/// </summary>
	private int getLineCountForSection(ConnectionGetResponse connectionList) {
		
		int count = connectionList.getConnectionsCount();
		int numberOfAcceptableRows = 0;
		
		for (int i = 0; i < count; i++) {
			string friendname = connectionList.getConnection(i).getDisplay();			
			if (! Contains(friendname, searchString, StringComparison.CurrentCultureIgnoreCase)) {
				continue;
			}			
			numberOfAcceptableRows++;
		}		
		
		return numberOfAcceptableRows;
	}
	
	/// <summary>
	/// IndexOf with an empty value returns 0, so an empty search counts as a match.
	/// </summary>
	private bool Contains(string str, string value, StringComparison comparisonType) {
		return (str.IndexOf(value, comparisonType) >= 0);		
	}
	
	/// <summary>
	/// Draws one row per connection whose name matches the search. Rows that do not match are
	/// skipped without moving down, so the matching rows sit next to each other and their number
	/// agrees with getLineCountForSection. picList and loadingList are indexed by the connection's
	/// position in the full list, not by its visible position.
	/// </summary>
	private void drawConnections(ConnectionGetResponse connectionList, Texture2D[] picList, bool[] loadingList, Filters filter) {
		
		if(connectionList!=null) {
			
			if(connectionList.connections!=null) {
				
				int size = connectionList.getConnectionsCount();

				for (int i = 0; i < size; i++) {
					
					string friendname = connectionList.getConnection(i).getDisplay();
					
					// We need to use the search string. For example if the user search 'a', then only show the records with 'a'
					if (! Contains(friendname, searchString, StringComparison.CurrentCultureIgnoreCase)) {
						continue;
					}
					
					
					// A stored texture is drawn as it is. A row with an image URL whose download
					// has not started begins one and draws no picture that frame. Rows with no
					// URL, or with a download still running, show emptyProfilePicture.
					if(picList!=null) {
						
						if(picList[i] != null) {
							
							GUI.DrawTexture(picRect, picList[i], ScaleMode.ScaleToFit); // should all fit in right now

						} else {

							if(connectionList.getConnection(i).getProfileImage().Equals(string.Empty) != true && loadingList[i] != true){
								loadingList[i] = true;							//should only go here once
								WWW www = new WWW(connectionList.getConnection(i).getProfileImage());
								StartCoroutine( PerformLoadImage(www, picList[i], i,filter) );
							} else {  // profile_default.png
								GUI.DrawTexture(picRect, emptyProfilePicture); // should all fit in right now
							}
						}
					}

					// A row counts as selected when its account id appears in selectedFriends.
					bool selected = isSelected(connectionList.getConnection(i).connectionAccountId, 
					                             connectionList.getConnection(i).connectionPendingId);

					if(selected){
						GUI.DrawTexture(friendArrowRect, toggledOnTexture);
					} else{
						GUI.DrawTexture(friendArrowRect, toggledOffTexture);	
					}

					GUI.Label(nameRect, friendname, nameStyle); 
					
					GUI.DrawTexture(underlineRect, underline);// set by aspect ratio.

					// Selected rows are drawn above all sections, so adding or removing a pick
					// inserts or removes a row above the clicked one; moving the scroll position
					// by one row height keeps the clicked row in the same place on screen.
					if(GUI.Button (rowRect, empty, scrollViewDividerStyle)) { // accept value button
						if(myScrollView.selected){
							if(selected){
								removeSelected(connectionList.getConnection(i).connectionAccountId);
								
								myScrollView.scrollPosition.y -= rowRect.height;
							} else {
								addSelected(connectionList.getConnection(i));
								
								myScrollView.scrollPosition.y += rowRect.height;
							}
						}
					}
					
					stepDownByRowHeight();					
					
				}			
				
			}
		}
	}

	/// <summary>
	/// Empties the shared selection in place and does nothing when it or its list is null.
	/// </summary>
	public static void clearSelected() {
		if(selectedFriends!=null){
			if(selectedFriends.connections!=null) {
				selectedFriends.connections.Clear();
			}
		}
	}
	
	/// <summary>
	/// Removes only the first pick with this account id and does nothing if none matches.
	/// </summary>
	public static void removeSelected(string accountId) {
		for(int i=0; i<selectedFriends.getConnectionsCount(); i++){
			if(selectedFriends.getConnection(i).connectionAccountId.Equals(accountId)){
				selectedFriends.connections.Remove(selectedFriends.getConnection(i));
				return;
			}
		}
	}

	/// <summary>
	/// Adds the connection unless a pick with the same account id is already present, so each
	/// account appears at most once.
	/// </summary>
	private void addSelected(Connection toAdd) {
		for(int i=0; i<selectedFriends.getConnectionsCount(); i++){
			if(selectedFriends.getConnection(i).connectionAccountId.Equals(toAdd.connectionAccountId)){  // No duplicates
				// do nothing.
				return; // should no longer occur
			}
		}
		selectedFriends.connections.Add(toAdd);
	}

	private bool isSelected(string accountId, string pendingId) {
		for(int i=0; i<selectedFriends.getConnectionsCount(); i++){
			if(selectedFriends.getConnection(i).connectionAccountId.Equals(accountId)){
				//toggle true
				return true;
				
			}
		}
		return false;
	}

	/// <summary>
	/// Every cached rect moves by the same row height, so the parts of a row keep their positions
	/// relative to each other as drawing goes down the list.
	/// </summary>
	void stepDownByRowHeight() {
		rowRect.y+=rowRect.height;
		picRect.y+=rowRect.height;
		underlineRect.y+=rowRect.height;
		arrowRect.y+=rowRect.height;
		friendArrowRect.y+=rowRect.height;
		nameRect.y+=rowRect.height;
		lastPlayedRect.y+=rowRect.height;
		dividerTitleRect.y+=rowRect.height;
	}

	/// <summary>
	/// Pushes the full-screen background window behind the banner, search and list windows.
	/// </summary>
	void BackgroundWindow(int id) {
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}
	
	void BannerWindow(int id) {
		GUI.depth--;
		GUIStyle sc = GUI.skin.FindStyle("NavButton");
		// cancel
		if(GUI.Button(navButtonARRect.GetRectAR(backButtonPosition),"cancel",sc)){ // should be in every quick button.
			DialogManager.Instance.HideDialog("LoadingDialog");
			selectedFriends = null;
			MenuManager.Instance.onBack();
		}
		
		// done
		if(GUI.Button(navButtonARRect.GetRectAR(editButtonPosition),"select",sc)){
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}
	}

	void SearchWindow(int id) {
		// Make a text field that modifies searchString.
		searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);
		// Clear the search
		if(GUI.Button(searchButtonARRect.GetRectAR(), searchTexture,GUI.skin.FindStyle("NavButton"))){
			searchString = string.Empty;
		} 
	}

	/// <summary>
	/// Waits one frame at a time until the download has finished or reports an error, then creates
	/// a texture the size of the picture rect in the array chosen by the filter and loads the bytes
	/// into it. Selected rows use EXCLUDE_THIRD_PARTY to reach the selected-pictures array.
	/// </summary>
	IEnumerator PerformLoadImage (WWW www, Texture2D image, int index, Filters filter) {
		Debug.Log("LOAD IMAGE: " + www.url);

		while (!(www.isDone || www.error != null)) {
			yield return null;
		}

		// LoadImageIntoTexture resizes the texture to the downloaded image, so this size only
		// matters until the load replaces it.
		Rect picRect = rect_ListView_Row_Pic.GetRectAR();
		if(filter == Filters.FRIENDS){
			myFriendsPics[index] = new Texture2D((int)picRect.width, (int)picRect.height,TextureFormat.ARGB32,false);
			www.LoadImageIntoTexture(myFriendsPics[index]);
		} else if(filter == Filters.PENDING) {
			myPendingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height,TextureFormat.ARGB32,false);
			www.LoadImageIntoTexture(myPendingPics[index]);
		} else if(filter == Filters.BLOCKED) {
			myBlockedPics[index] = new Texture2D((int)picRect.width, (int)picRect.height,TextureFormat.ARGB32,false);
			www.LoadImageIntoTexture(myBlockedPics[index]);
		} else if(filter == Filters.FOLLOWING) {
			myFollowingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height,TextureFormat.ARGB32,false);
			www.LoadImageIntoTexture(myFollowingPics[index]);
		} else if(filter == Filters.EXCLUDE_THIRD_PARTY) {
			selectedFriendsPics[index] = new Texture2D((int)picRect.width, (int)picRect.height,TextureFormat.ARGB32,false);
			www.LoadImageIntoTexture(selectedFriendsPics[index]);
		}
	}
}
