/*
 * Draws a Unity IMGUI menu with a title banner, a search bar, a background and a scrollable list
 * of connections. The list is filtered live by the search text. OnEnable clears the per-visit
 * state. It then either loads the connection list and title from the menu manager's forward stack
 * object, or restores saved search text, account id and scroll position from its back stack
 * object. Each frame OnGUI opens four windows. drawList sizes the scroll area from the count of
 * matching rows, draws those rows and starts image downloads; PerformLoadImage writes each
 * finished image into the picture arrays by row index. Clicking a row saves the current view state
 * into a new back stack object and opens a profile menu.
 */
using UnityEngine;
using System;
using System.Collections;
using Valtelor;
using System.Collections.Generic;

public class GroupDetailMenu : MonoBehaviour {


	/// <summary>
	/// Stack Keys
	/// </summary>
	public static string TITLE = "Title";
	/// <summary>
	/// Public so that callers can use the same keys as OnEnable when they fill the forward stack
	/// object with the title and the connection list.
	/// </summary>
	public static string CONNECTIONS = "Connections";
	
	//Friends Stack
	private static string FRIENDSLIST_INFO = "Friends_List_Info";
	/// <summary>
	/// These response and expanded keys are restored in OnEnable when returning, and are written
	/// only by drawConnections.
	/// </summary>
	private static string FRIENDS_EXPANDED = "Friends_Expanded";
	//Pending Friends Stack
	private static string PENDINGLIST_INFO = "PendingFriends_List_Info";
	private static string PENDING_EXPANDED = "Pending_Expanded";
	//Following Friends Stack
	private static string FOLLOWINGLIST_INFO = "Following_List_Info";
	private static string FOLLOWING_EXPANDED = "Following_Expanded";
	//Blocked Friends Stack
	private static string BLOCKEDLIST_INFO = "Blocked_List_Info";
	private static string BLOCKED_EXPANDED = "Blocked_Expanded";
	//Common Stack Keys
	private static string SEARCHSTRING = "Search_String";
	/// <summary>
	/// Written on a row click and read back in Start and OnEnable, so that returning from a profile
	/// keeps the list where it was.
	/// </summary>
	private static string SCROLL_POSITION = "Scroll_Position";
	private static string ACCOUNT_ID = "Account_ID";

	/// <summary>
	/// Indexed like connections, by original position and not by filtered position. A null entry
	/// means the picture has not loaded yet.
	/// </summary>
	private Texture2D[] myFriendsPics;
	/// <summary>
	/// Set once a download has started, so later frames do not start a second download for the same
	/// row. Only OnEnable clears it, by dropping the array.
	/// </summary>
	private bool[] myFriendsPicsLoading;
	private Texture2D[] myPendingPics;
	private Texture2D[] myFollowingPics;
	private Texture2D[] myBlockedPics;
	
	/// <summary>
	/// Set to their defaults in OnEnable, restored from the back stack, and saved by
	/// drawConnections.
	/// </summary>
	private bool expandedFriends = true;
	private bool expandedBlocked = false;
	private bool expandedPending = true;
	private bool expandedFollowing = true;

	private GUIStyle titleStyle = new GUIStyle();
	private GUIStyle emptyStyle = new GUIStyle();
	private GUIStyle nameStyle = new GUIStyle();
	
	/// <summary>
	/// Static, so the value is shared by every instance of this menu. OnEnable empties it unless a
	/// back stack object restores it.
	/// </summary>
	private  static string searchString=string.Empty;
	private GUIStyle searchBarStyle;

	/// Rectangles...
	public ARRect windowRect;
	public ARRect rect_root;
	public ARRect rect_ListView;
	public ARRect rect_ListView_Row;
	public ARRect rect_ListView_List;
	public ARRect rect_ListView_Row_Pic;
	public ARRect rect_ListView_Row_Name;
	public ARRect rect_ListView_Row_LastPlayed;
	public ARRect rect_ListView_Row_Arrow;
	public ARRect rect_ListView_Row_FriendArrow;
	public ARRect rect_ListView_Row_Underline;
	public ARRect searchARRect;
	public ARRect searchBarARRect;
	public ARRect searchButtonARRect;
	public ARRect rect_TitleBar;
	
	public Vector2 titlePosition;
	public ARRect titleARRect;
	public Vector2 backButtonPosition;
	public Vector2 editButtonPosition;
	public ARRect navButtonARRect;
	
	public ARRect dividerTitleARRect;
	public Vector2 dividerTitlePosition;
	private Vector2 scrollViewVectorFriend;
	private int selectedFriend;
	private string title = string.Empty;
	public ARRect containerARRect;
	private ARRect dummycontainerARRect;
	private GUIStyle scrollViewDividerStyle;
	
	public Texture2D profilePicture;
	public Texture2D emptyProfilePicture;
	public Texture arrow;
	public Texture underline;
	public Texture empty;
	public Texture2D arrowDownForDivider;
	public Texture2D arrowUpForDivider;
	public Vector2 SearchBarDiff;
	public Texture2D searchTexture;

	private ConnectionGetResponse respFriends = null;
	private ConnectionGetResponse respPending = null;
	private ConnectionGetResponse respBlocked = null;
	private ConnectionGetResponse respFollowing = null;
	/// <summary>
	/// Static and kept across enables. If OnEnable finds neither a back nor a forward stack object,
	/// the previous list is drawn again.
	/// </summary>
	private static List<ConnectionJacked> connections = new List<ConnectionJacked>();
	private string userAccountId;
	private ScrollableView myScrollView;
	private Rect rowRect;
	private Rect picRect;
	private Rect underlineRect;
	private Rect arrowRect;
	private Rect friendArrowRect;
	private Rect nameRect;
	private Rect lastPlayedRect;
	/// <summary>
	/// Working copies of the row layout. drawList resets them to the first row each frame, and
	/// stepDownByRowHeight moves them down one row at a time.
	/// </summary>
	private Rect dividerTitleRect;

	void Awake() {
		// Starts disabled, so OnGUI draws nothing until the component is enabled.
		enabled = false;
	}

	void Start(){
		titleStyle.alignment = TextAnchor.MiddleCenter;
		/// Setup the reference rects...
		rect_ListView.parent = rect_root;
		rect_ListView_List.parent = rect_ListView;
		rect_ListView_Row.parent = rect_ListView_List;
		rect_ListView_Row_Pic.parent = rect_ListView_Row;
		rect_ListView_Row_Name.parent = rect_ListView_Row;
		rect_ListView_Row_Arrow.parent = rect_ListView_Row;
		rect_ListView_Row_FriendArrow.parent = rect_ListView_Row;
		rect_ListView_Row_Underline.parent = rect_ListView_Row;
		rect_ListView_Row_LastPlayed.parent = rect_ListView_Row;
		dividerTitleARRect.parent = rect_ListView_Row;

		// A ScrollableView must be on the same GameObject, because drawList and the row click
		// handlers use it without a null check. On the first enable OnEnable runs before Start and
		// finds myScrollView null, so the back-stack scroll position is also applied here.
		myScrollView = GetComponent<ScrollableView>();
		myScrollView.scrollPosition = default(Vector2);
		// position set from stored stack, if return from back from profile then scroll position will be same as before
		if (MenuManager.Instance.tempBackStackObject != null && myScrollView!=null) {
			myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
		}
	}
	
	void OnEnable(){
		// The skin has to be set before the FindStyle lookups below, which read styles from the
		// same skin.
		GUI.skin = MenuManager.Instance.menuSkin; //set custom skine to controls positions

		// Drops every cached response and picture array, so drawList rebuilds the picture arrays
		// for the current connection list.
		respFriends = null;
		myFriendsPics = null;
		myFriendsPicsLoading = null;
		expandedFriends = true;
	
		respPending = null;
		myPendingPics = null;
		expandedPending = true;
		
		respFollowing = null;
		myFollowingPics = null;
		expandedFollowing = true;
		
		respBlocked = null;
		myBlockedPics = null;
		expandedBlocked = false;
		
		searchString = string.Empty;	
		searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");

		nameStyle = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium");
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));

		if (myScrollView != null) {
			myScrollView.scrollPosition = default(Vector2);
		}
		
		// A null back stack object means the menu was reached by moving forward. In that case the
		// data comes from the forward stack object and the current profile id.
		if (MenuManager.Instance.tempBackStackObject == null){

			if(MenuManager.Instance.tempForwardStackObject!=null){
				connections = MenuManager.Instance.tempForwardStackObject.getConnectionJackedList(CONNECTIONS);
				title = MenuManager.Instance.tempForwardStackObject.getString(TITLE);
			}
			// Kept separately because a row click overwrites MenuManager.Instance.userProfileId
			// with the clicked connection's id.
			userAccountId = MenuManager.Instance.userProfileId;
		}else{
			Debug.Log("Response get bypassed because of on back");
			respFriends  = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FRIENDSLIST_INFO);
			expandedFriends = MenuManager.Instance.tempBackStackObject.getBool(FRIENDS_EXPANDED);
			
			respPending  = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(PENDINGLIST_INFO);
			expandedPending = MenuManager.Instance.tempBackStackObject.getBool(PENDING_EXPANDED);
			
			respFollowing  = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FOLLOWINGLIST_INFO);
			expandedFollowing = MenuManager.Instance.tempBackStackObject.getBool(FOLLOWING_EXPANDED);
			
			respBlocked  = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(BLOCKEDLIST_INFO);
			expandedBlocked = MenuManager.Instance.tempBackStackObject.getBool(BLOCKED_EXPANDED);
			
			// Restoring the filter keeps the same rows visible, so the restored scroll position
			// lines up with them.
			searchString = MenuManager.Instance.tempBackStackObject.getString(SEARCHSTRING);

			userAccountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);

			if(myScrollView!=null){
				myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
			}
		}
	}

	private void Update() {
	}

	private void OnGUI() {
		
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.skin = MenuManager.Instance.menuSkin;
		// Each window needs its own id. The background uses id 1000 and is sent behind the others
		// by BackgroundWindow.
		GUI.Window(1, rect_TitleBar.GetRectAR(), BannerWindow, title,GUI.skin.FindStyle("BannerWindow"));
			
		// Rebuilt every frame from containerARRect: the copy is moved by SearchBarDiff and made
		// shorter by the height of the search bar.
		dummycontainerARRect = containerARRect.Duplicate();
		dummycontainerARRect.screenPosition +=SearchBarDiff;
		dummycontainerARRect.rect.height -= searchARRect.rect.height;
		GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, "",GUI.skin.FindStyle("BannerWindow"));
		// Friends List Window
		GUI.Window(3, rect_ListView.GetRectAR(), drawList, "",GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}

	private void drawList(int id){
		// GUI.depth is lowered before the list is drawn, as BackgroundWindow and BannerWindow also
		// do.
		GUI.depth--;
		
		// Fetched fresh each frame, because stepDownByRowHeight moves these copies down as rows
		// are drawn.
		rowRect = rect_ListView_Row.GetRectAR();
		picRect = rect_ListView_Row_Pic.GetRectAR();
		underlineRect = rect_ListView_Row_Underline.GetRectAR();
		arrowRect = rect_ListView_Row_Arrow.GetRectAR();
		friendArrowRect = rect_ListView_Row_FriendArrow.GetRectAR();
		nameRect = rect_ListView_Row_Name.GetRectAR();
		lastPlayedRect = rect_ListView_Row_LastPlayed.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();
		
		GUI.BeginGroup(rect_ListView_List.GetRectAR());
		int lineCount = 0;
		// Only rows matching the search are counted, so the scroll content fits the filtered list.
		// For example, 10 connections with 3 matching the search and a row height of 80 give a
		// content height of 240.
		lineCount += getLineCountForSection(connections);
	
		// Sized to the full list, not the filtered count, because rows keep their original index
		// while filtering.
		if (myFriendsPics == null){
			myFriendsPics = new Texture2D[connections.Count];
			myFriendsPicsLoading = new bool[connections.Count];
		}
		
		Rect fullRect = new Rect(0, 0, rowRect.width, lineCount * rowRect.height);
		
		// Passing GUIStyle.none for both scrollbars hides them. The returned position is stored on
		// the ScrollableView so it can be saved when a row is clicked.
		myScrollView.scrollPosition = GUI.BeginScrollView(rect_ListView_List.GetRectAR(), myScrollView.scrollPosition, fullRect, GUIStyle.none, GUIStyle.none);
		
		drawConnectionList(connections, myFriendsPics, myFriendsPicsLoading, Valtelor.Filters.FRIENDS);

		GUI.EndScrollView();
		
		GUI.EndGroup();
	}
		
	/// <summary>
	/// Uses the same filter as drawConnectionList, so the counted height matches the rows that are
	/// drawn.
	/// </summary>
	private int getLineCountForSection(List<ConnectionJacked> connectionList){
		int lineCount = connectionList.Count;
		int count = 0;


		for(int i = 0; i < lineCount; i++){
			
			string displayName = connectionList[i].getDisplay();
			
			if (!Contains(displayName, searchString, StringComparison.CurrentCultureIgnoreCase))
				continue;
			count++;
		}
		
		return count;
	
	}
	
	/// <summary>
	/// Overload of the count for a ConnectionGetResponse, using the same search filter.
	/// </summary>
	private int getLineCountForSection(ConnectionGetResponse connectionList){
		
		int lineCount = connectionList.getConnectionsCount();
		int count = 0;
		
		for(int i = 0; i < lineCount; i++){
			
			string displayName = connectionList.getConnection(i).getDisplay();
			
			if (!Contains(displayName, searchString, StringComparison.CurrentCultureIgnoreCase))
				continue;
			count++;
		}
		
		return count;
		
	}
	
	private bool Contains(string str, string value, StringComparison comparisonType)
	{
		// IndexOf with an empty value returns 0, so an empty search string matches every name.
		return str.IndexOf(value, comparisonType) >= 0;
	}
	
	
	/// <summary>
	/// Filtered-out rows are skipped before stepDownByRowHeight, so matching rows are stacked with
	/// no gaps. The index i still refers to the full list for the picture and loading arrays.
	/// </summary>
	private void drawConnectionList(List<ConnectionJacked> connections, Texture2D[] picList, bool[] loadingList, Valtelor.Filters filter){
		int lineCount = connections.Count;
		
		/// Draw all the lines...
		for(int i = 0; i < lineCount; i++){
			
			string displayName = connections[i].getDisplay();
			
			if (!Contains(displayName, searchString, StringComparison.CurrentCultureIgnoreCase))
				continue;
			
			if (picList != null) {
				if (picList[i] != null) {
					GUI.DrawTexture(picRect, picList[i], ScaleMode.ScaleAndCrop);
				}
				else
				{
					// A download starts only when the row has an image URL and no download is
					// already running. The placeholder is drawn on that frame and every later
					// frame until the texture arrives.
					if (!connections[i].getProfileImage().Equals(string.Empty) && !loadingList[i]) {
						
						loadingList[i] = true;			
						WWW www = new WWW(connections[i].getProfileImage());
						// picList[i] is still null at this point. The coroutine uses filter and
						// index to write the texture into the matching field array.
						StartCoroutine(this.PerformLoadImage(www, picList[i], i, filter));
					}
					else
						GUI.DrawTexture(picRect, emptyProfilePicture);
				}
			}
			
			GUI.DrawTexture(friendArrowRect, arrow);

			GUI.Label(nameRect, displayName, nameStyle);
			GUI.DrawTexture(underlineRect, underline);
							
			// The button covers the whole row with an empty texture and is drawn after the
			// picture, name and underline. It takes effect only while myScrollView.selected is
			// true.
			if (GUI.Button(rowRect, empty, scrollViewDividerStyle)) {
				
				if (myScrollView.selected) {
					
					Debug.Log("Clicked Friend #" + i.ToString() + " : " + connections[i].getConnectionAccountId());
					//render out members page
					MenuManager.Instance.userProfileId = connections[i].getConnectionAccountId();
					// This back stack object holds only the search text, the scroll position and
					// the account id, under the tag "GroupDetailMenu".
					BackStackObject backStack = new BackStackObject("GroupDetailMenu");
		
					//Do not save Responses 
					//Search Stack
					backStack.add(SEARCHSTRING,searchString);
					backStack.add(SCROLL_POSITION,myScrollView.scrollPosition);
					backStack.add(ACCOUNT_ID,userAccountId);
		
					// A click on the logged-in user's own connection opens ProfileMenu; any other
					// account opens UserProfileMenu.
					if(MenuManager.Instance.userProfileId.Equals(MenuManager.Instance.LoginAccountId.ToString()))
						MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu,true,backStack);
					else
						MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu,true,backStack);
				}
			}
			
			stepDownByRowHeight();
		}
	}
	
	

	/// <summary>
	/// Draws rows like drawConnectionList, but from a ConnectionGetResponse, and it draws nothing
	/// when the response or its connections are null. A click saves all four responses and expanded
	/// flags as well, under the tag "FriendsListMenu".
	/// </summary>
	private void drawConnections(ConnectionGetResponse connectionList, Texture2D[] picList, bool[] loadingList, Valtelor.Filters filter) {
		if (connectionList != null && connectionList.connections != null){
			int lineCount = connectionList.getConnectionsCount();

			/// Draw all the lines...
			for(int i = 0; i < lineCount; i++){

				string displayName = connectionList.getConnection(i).getDisplay();
				
				if (!Contains(displayName, searchString, StringComparison.CurrentCultureIgnoreCase))
					continue;

				if (picList != null) {
					if (picList[i] != null) {
						GUI.DrawTexture(picRect, picList[i], ScaleMode.ScaleAndCrop);
					}
					else
					{
						if (!connectionList.getConnection(i).getProfileImage().Equals(string.Empty) && !loadingList[i]) {

							loadingList[i] = true;			
							WWW www = new WWW(connectionList.getConnection(i).getProfileImage());
							StartCoroutine(this.PerformLoadImage(www, picList[i], i, filter));
						}
						else
							GUI.DrawTexture(picRect, emptyProfilePicture);
					}
				}
				
				GUI.DrawTexture(friendArrowRect, arrow);

				GUI.Label(nameRect, displayName, nameStyle);
				GUI.DrawTexture(underlineRect, underline);
							
				if (GUI.Button(rowRect, empty, emptyStyle)) {
						
					if (myScrollView.selected) {
						
						Debug.Log("Clicked Friend #" + i.ToString() + " : " + connectionList.getConnection(i).getConnectionAccountId());
						//render out members page
						MenuManager.Instance.userProfileId = connectionList.getConnection(i).getConnectionAccountId();
						BackStackObject backStack = new BackStackObject("FriendsListMenu");
						
						//Friends Stack
						backStack.add(FRIENDSLIST_INFO,respFriends);
						backStack.add(FRIENDS_EXPANDED,expandedFriends);
						//Pending Friends Stack
						backStack.add(PENDINGLIST_INFO,respPending);
						backStack.add(PENDING_EXPANDED,expandedPending);
						//Following Friends Stack
						backStack.add(FOLLOWINGLIST_INFO,respFollowing);
						backStack.add(FOLLOWING_EXPANDED,expandedFollowing);
						//Blocked Friends Stack
						backStack.add(BLOCKEDLIST_INFO,respBlocked);
						backStack.add(BLOCKED_EXPANDED,expandedBlocked);
						//Search Stack
						backStack.add(SEARCHSTRING,searchString);
			
						backStack.add(SCROLL_POSITION,myScrollView.scrollPosition);
						backStack.add(ACCOUNT_ID,userAccountId);
			
						if(MenuManager.Instance.userProfileId.Equals(MenuManager.Instance.LoginAccountId.ToString()))
							MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu,true,backStack);
						else
							MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu,true,backStack);
					}
				}
				
				stepDownByRowHeight();
			}
		}
	}
	
	/// <summary>
	/// Moves every row-part rect down by one row height. With a height of 80, the second matching
	/// row is drawn at y 80 and the third at y 160.
	/// </summary>
	private void stepDownByRowHeight() {
		rowRect.y += rowRect.height;
		picRect.y += rowRect.height;
		underlineRect.y += rowRect.height;
		arrowRect.y += rowRect.height;
		friendArrowRect.y += rowRect.height;
		nameRect.y += rowRect.height;
		lastPlayedRect.y += rowRect.height;
		dividerTitleRect.y += rowRect.height;
	}
	
	private void BackgroundWindow(int id) {
		GUI.depth--;
		// Keeps the full-screen background window behind the banner, the search bar and the list.
		GUI.BringWindowToBack(id);
	}

	private void BannerWindow(int id) {
		GUI.depth--;

		GUIStyle navButtonStyle = GUI.skin.FindStyle("NavButton");

		if (GUI.Button( //back button
			    navButtonARRect.GetRectAR(backButtonPosition),
			    "back",
			    navButtonStyle
			    )) {
			//Do not Save Responses for cleanliness of the stack
			
			DialogManager.Instance.HideDialog("LoadingDialog"); //close dialog
			// The loading dialog is hidden before onBack, which navigates away from this menu.
			MenuManager.Instance.onBack();
		}
		
	}

	void SearchWindow(int id) {
		// The text field holds at most 20 characters. The filter applies on the next frame,
		// because both the row count and the drawing read searchString.
		searchString = GUI.TextField(searchBarARRect.GetRectAR(),searchString,20,    searchBarStyle);
		// The search button clears the filter, so every row is shown again.
		if (GUI.Button(searchButtonARRect.GetRectAR(),searchTexture, GUI.skin.FindStyle("NavButton"))){
			searchString = string.Empty;
		}
	}

	/// <summary>
	/// Polls once per frame until the request finishes or reports an error. It then creates a
	/// texture the size of the picture rect, and LoadImageIntoTexture replaces its contents and
	/// resizes it to the downloaded image. The filter chooses which picture array receives the
	/// texture. The loading flag stays set afterwards, so the row is not downloaded again.
	/// </summary>
	private IEnumerator PerformLoadImage(WWW www, Texture2D image, int index, Valtelor.Filters filter) {
		
		Debug.Log("LOAD IMAGE: " + www.url.ToString());
		while (!www.isDone && www.error == null) {
			yield return null;
		}
		
			// A local rect read fresh from the layout, separate from the picRect field that
			// drawList moves down while drawing.
			Rect picRect = rect_ListView_Row_Pic.GetRectAR();
				
				if (filter == Valtelor.Filters.FRIENDS) {
					myFriendsPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture(myFriendsPics[index]);
				}
				else if (filter == Valtelor.Filters.PENDING) {
					myPendingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture(myPendingPics[index]);
				}
				else if (filter == Valtelor.Filters.BLOCKED) {
					myBlockedPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture(myBlockedPics[index]);
				}
				else if (filter == Valtelor.Filters.FOLLOWING) {
					myFollowingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
					www.LoadImageIntoTexture(myFollowingPics[index]);
				}
	}
	
}
