/*
 * Runs a Unity IMGUI menu for choosing which friends and groups a mission is shared with, then
 * posting that choice as level permissions. Enabling the component clears old state, loads friends
 * and groups from the current profile, creates three header entries and selects everything. OnGUI
 * then draws banner, search, list and action-bar windows each frame. The list rows toggle entries
 * in selectedMap and rebuild connectionsList through DisplayConnections. Pressing share turns
 * selectedMap into permissions for every level of the active mission and sends one API request,
 * whose callbacks show the result.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

public class ShareMissionMenu : MonoBehaviour, IShowsTutorialAtStartup {
	
	// properties needed to implement IShowsTutorialAtStartup
	public string tutorialToShow = "";
	public string TutorialToShow { get { return tutorialToShow; } }
	public void ShowTutorial() {
		DialogManager.Instance.ShowTutorial(TutorialToShow, null);
	}
	
	/// <summary>
	/// Filter text for the list; an empty string matches every name because every string contains
	/// "".
	/// </summary>
	string searchString = "";
	/// <summary>
	/// When set to a scene other than the loaded one, the back button leaves editor mode and loads
	/// a level instead of calling onBack.
	/// </summary>
	public string SceneOnGoBack;
	
	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect backButtonARRect;
	public ARRect playlistButtonARRect;
	public ARRect searchARRect;
	public ARRect searchBarARRect;
	public ARRect searchButtonARRect;
	public ARRect containerARRect;
	public ARRect scrollARRect;
	public ARRect listButtonARRect;
	public ARRect actionBarARRect;
	public ARRect actionButtonARRect;
	
	public Vector2 shareButtonPos;
	
	GUIStyle levelTitleStyle;
	GUIStyle imageStyle;
	GUIStyle navButtonStyle;
	GUIStyle bannerWindowStyle;
	GUIStyle searchBarStyle;
	
	public Texture2D searchTexture;
	public Texture2D selectedTexture;
	public Texture2D unselectedTexture;
	public Texture2D upArrow;
	public Texture2D downArrow;
	
	string path;
	
	/// <summary>
	/// Expand flags for the friends and groups sections; while false, DisplayConnections shows only
	/// that section's header row.
	/// </summary>
	bool showFriends = false;
	bool showGroups = false;
	
	/// <summary>
	/// Header entries with negative ids (-1, -2, -3), so their keys cannot clash with real
	/// connection ids as long as those are not negative.
	/// </summary>
	ConnectionEntity everyoneConn;
	ConnectionEntity friendsConn;
	ConnectionEntity groupsConn;
	
	/// <summary>
	/// Rows drawn by ContainerWindow, rebuilt by DisplayConnections from friendsList and
	/// groupsList.
	/// </summary>
	List<ConnectionEntity> connectionsList = new List<ConnectionEntity>();
	List<ConnectionEntity> friendsList = new List<ConnectionEntity>();
	List<ConnectionEntity> groupsList = new List<ConnectionEntity>();
	
	/// <summary>
	/// Selection keyed by type name, "_" and id, so ALL_FRIENDS with id -2 becomes
	/// "ALL_FRIENDS_-2"; the hard-coded header keys elsewhere rely on this format.
	/// </summary>
	Dictionary<string, ConnectionEntity> selectedMap = new Dictionary<string, ConnectionEntity>();
	
	// Awake
	void Awake() {
		// Starts disabled, so OnEnable, and with it the reload of connections, runs only when
		// other code enables the menu.
		enabled = false;
	}
	
	ScrollableView myScrollView;
	
	// Use this for initialization
	void Start() {
		myScrollView = GetComponent<ScrollableView>();
	}
	
	void OnEnable() {
		// Order matters: lists are refilled before the headers are created, and the headers must
		// exist before SelectAll stores them and DisplayConnections adds them as rows.
		ResetList();
	    GetConnections();
	    InitConnections();
		SelectAll();
		DisplayConnections ();
	}
			
	void InitConnections() {
		everyoneConn = new ConnectionEntity();
		everyoneConn.id = -1;
		everyoneConn.display = "everyone";
		everyoneConn.type = ConnectionType.EVERYONE;
		
		friendsConn = new ConnectionEntity();
		friendsConn.id = -2;
		friendsConn.display = "my friends";
		friendsConn.type = ConnectionType.ALL_FRIENDS;
		
		groupsConn = new ConnectionEntity();
		groupsConn.id = -3;
		groupsConn.display = "my groups";
		groupsConn.type = ConnectionType.ALL_GROUPS;
	}	
	
	// Update is called once per frame
	void Update() {
	}
	
	void OnGUI () {
		// Styles are looked up again on each OnGUI call, so changes to the menu skin show up
		// without re-enabling.
		GUI.skin = MenuManager.Instance.menuSkin;
		levelTitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		levelTitleStyle.alignment = TextAnchor.MiddleLeft;
		imageStyle = GUI.skin.FindStyle("Image");
		navButtonStyle = GUI.skin.FindStyle("NavButton");
		bannerWindowStyle = GUI.skin.FindStyle("BannerWindow");
		searchBarStyle = GUI.skin.FindStyle("SearchBar");
		
		GUI.depth = 0;
		// Window ids 1 to 4 hold the content; window 1000 is declared last but pushes itself
		// behind the others in BackgroundWindow.
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, "Share with", bannerWindowStyle);
		GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, "", bannerWindowStyle);
		GUI.Window(3, containerARRect.GetRectAR(), ContainerWindow, "", imageStyle);
		GUI.Window(4, actionBarARRect.GetRectAR(), ActionBarWindow, "", imageStyle);
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, "", MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
	
	void BackgroundWindow(int id) {
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}
	
	void BannerWindow (int id) {
		if (GUI.Button(backButtonARRect.GetRectAR(), "back", navButtonStyle)) {
			DialogManager.Instance.HideDialog("LoadingDialog");
		    // This branch loads the active level's name, not SceneOnGoBack; the scene name only
		    // decides which branch runs.
		    if (!string.IsNullOrEmpty(SceneOnGoBack) && SceneOnGoBack != Application.loadedLevelName) {
				MenuManager.Instance["editorMode"] = false;
				DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.ActiveLevel.LevelName, delegate() {});
			}
			else {
				MenuManager.Instance.onBack();
			}
		}
	}
	
	void SearchWindow (int id) {
		// Input is capped at 50 characters; typing alone does not filter, only the search button
		// rebuilds the list.
		searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 50, searchBarStyle);
		if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle)) {
			// Searching expands both sections so that matches under collapsed headers are visible.
			showFriends = true;
			showGroups = true;
			DisplayConnections();
		}
				
	}
	
	void DisplayConnections() {
		// Builds rows in a fixed order: friends header, matching friends if expanded, groups
		// header, matching groups if expanded. Matching is a case-insensitive substring test, so
		// "ann" matches "Joanne". The everyone entry is never added as a row.
		List<ConnectionEntity> tempList = new List<ConnectionEntity>();
		
		tempList.Add(friendsConn);
		if(showFriends) {
			foreach(ConnectionEntity connection in friendsList) {
				if(connection.display.ToLower().Contains(searchString.ToLower())) {
					tempList.Add(connection);
				}
			}
		}
		
		tempList.Add(groupsConn);
		if(showGroups) {
			foreach(ConnectionEntity connection in groupsList) {
				if(connection.display.ToLower().Contains(searchString.ToLower())) {
					tempList.Add(connection);
				}
			}
		}
		
		// The list is replaced in place rather than reassigned, so any code holding
		// connectionsList sees the new rows.
		connectionsList.Clear();
		connectionsList.AddRange(tempList);
	}
	
	void ContainerWindow(int id){
		
		GUI.BeginGroup(scrollARRect.GetRectAR());
		// Empty GUIStyles hide the scrollbars; the position lives on the ScrollableView so it
		// survives between frames.
		myScrollView.scrollPosition = GUILayout.BeginScrollView(myScrollView.scrollPosition, false, false, new GUIStyle(), new GUIStyle());
		
		float checkWidth = listButtonARRect.GetRectAR().width;
		float checkHeight = listButtonARRect.GetRectAR().height;
		
		// Count is read on every pass, so if a click rebuilds connectionsList mid-loop, drawing
		// continues over the new rows.
		for(int i = 0; i < connectionsList.Count; i++) {
			
			ConnectionEntity connection = connectionsList[i];
			
			GUILayout.BeginHorizontal();
			
			switch(connection.type) {
				case ConnectionType.EVERYONE :
					GUILayout.Label(connection.display, levelTitleStyle, GUILayout.Height(checkHeight), GUILayout.ExpandWidth(true));
					break;
				
				case ConnectionType.ALL_FRIENDS :
					// Clicks only count while myScrollView.selected is true, which keeps drags on
					// the scroll view from toggling rows; the label and the arrow both flip the
					// same flag.
					if(GUILayout.Button(connection.display, levelTitleStyle, GUILayout.Height(checkHeight), GUILayout.ExpandWidth(true)) && myScrollView.selected) {
						if(showFriends) { 
							showFriends = false;
						}
						else
						{
							showFriends = true;
						}
						DisplayConnections();
					}
					
					if(GUILayout.Button(showFriends ? upArrow : downArrow, imageStyle, GUILayout.Width(checkWidth), GUILayout.Height(checkHeight)) && myScrollView.selected) {
						if(showFriends) { 
							showFriends = false;
						}
						else
						{
							showFriends = true;
						}
						DisplayConnections();
					}
					break;
				
				case ConnectionType.ALL_GROUPS :
				if(GUILayout.Button(connection.display, levelTitleStyle, GUILayout.Height(checkHeight), GUILayout.ExpandWidth(true)) && myScrollView.selected) {
						if(showGroups) { 
							showGroups = false;
						}
						else
						{
							showGroups = true;
						}
						DisplayConnections();
					}
				
				if(GUILayout.Button(showGroups ? upArrow : downArrow, imageStyle, GUILayout.Width(checkWidth), GUILayout.Height(checkHeight)) && myScrollView.selected) {
					if(showGroups) { 
						showGroups = false;
					}
					else
					{
						showGroups = true;
					}
					DisplayConnections();
				}
				break;
				
				default :
					// Empty label the width of a checkbox indents member rows under their header.
					GUILayout.Label("", GUILayout.Width(checkWidth), GUILayout.Height(checkHeight));
					GUILayout.Label(connection.display, levelTitleStyle, GUILayout.Height(checkHeight), GUILayout.ExpandWidth(true));
					break;
			}
			
			
			
			// Each row ends with a checkbox whose state is whether its key is in selectedMap.
			if(selectedMap.ContainsKey(connection.type + "_" + connection.id)) {
				if(GUILayout.Button(selectedTexture, imageStyle, GUILayout.Width(checkWidth), GUILayout.Height(checkHeight)) && myScrollView.selected) {
					
					// Deselecting keeps headers and members consistent: a header removes all of
					// its members, and a member removes its header, since the set is no longer
					// "all".
					selectedMap.Remove(connection.type + "_" + connection.id);
					
					switch(connection.type) {
					
						case ConnectionType.EVERYONE :
							selectedMap.Remove(ConnectionType.EVERYONE +"_-1");
							break;
				
						case ConnectionType.ALL_FRIENDS :
							foreach(ConnectionEntity friend in friendsList) {
								selectedMap.Remove(friend.type + "_" + friend.id);
							}
							break;
				
						case ConnectionType.ALL_GROUPS :
							foreach(ConnectionEntity group in groupsList) {
								selectedMap.Remove(group.type + "_" + group.id);
							}
							break;
						
						case ConnectionType.FRIEND :
							selectedMap.Remove(ConnectionType.ALL_FRIENDS + "_-2");
							break;
		
						case ConnectionType.GROUP :
							selectedMap.Remove(ConnectionType.ALL_GROUPS + "_-3");
							break;
					}
				}
				
			}
			else {
				if(GUILayout.Button(unselectedTexture, imageStyle, GUILayout.Width(checkWidth), GUILayout.Height(checkHeight)) && myScrollView.selected) {
					
					// Selecting a header adds all of its members and clears the search, so the
					// rebuilt list shows every member ticked. Selecting one member still removes
					// the header key, so the header must be ticked explicitly to mean "all".
					selectedMap[connection.type + "_" + connection.id] = connection;
					
					switch(connection.type) {
					
						case ConnectionType.EVERYONE :
							searchString = ""; 
							selectedMap[ConnectionType.EVERYONE +"_-1"] = everyoneConn;
							DisplayConnections();
							break;
				
						case ConnectionType.ALL_FRIENDS :
							searchString = "";
							foreach(ConnectionEntity friend in friendsList) {
								selectedMap[friend.type + "_" + friend.id] = friend;
							}
							DisplayConnections();
							break;
				
						case ConnectionType.ALL_GROUPS :
							searchString = "";
							foreach(ConnectionEntity group in groupsList) {
								selectedMap[group.type + "_" + group.id] = group;
							}
							DisplayConnections();
							break;
						
						case ConnectionType.FRIEND : 
							selectedMap.Remove(ConnectionType.ALL_FRIENDS + "_-2");
							break;
		
						case ConnectionType.GROUP : 
							selectedMap.Remove(ConnectionType.ALL_GROUPS + "_-3");
							break;
					}
				}
			}
			GUILayout.EndHorizontal ();
		}
		GUILayout.EndScrollView ();
		GUI.EndGroup();
		
	}
	
	void ActionBarWindow(int id) {
		// Sends whatever selectedMap holds; the checks on that selection happen in
		// ShareTheMission.
		if(GUI.Button(actionButtonARRect.GetRectAR(shareButtonPos), "share!", navButtonStyle)) {
			ShareTheMission(selectedMap);
		}
	}
	
	void SelectAll() {
		// Stores both headers, then each helper stores its header again along with all members.
		// SelectAllGroups also collapses the groups section.
		selectedMap[ConnectionType.ALL_FRIENDS + "_-2"] = friendsConn;
		selectedMap[ConnectionType.ALL_GROUPS + "_-3"] = groupsConn;
		SelectAllFriends();
		SelectAllGroups();
	}
	
	void SelectAllFriends() {
		selectedMap[ConnectionType.ALL_FRIENDS + "_-2"] = friendsConn;
		
		foreach(ConnectionEntity friend in friendsList) {
			selectedMap[friend.type + "_" + friend.id] = friend;
		}
	}
	
	void SelectAllGroups() {
		selectedMap[ConnectionType.ALL_GROUPS + "_-3"] = groupsConn;
		
		foreach(ConnectionEntity group in groupsList) {
			selectedMap[group.type + "_" + group.id] = group;
		}
		
		showGroups = false;
	}
	
	void ResetList() {
		// Clears search, expansion and selection but leaves friendsList and groupsList, which
		// GetConnections refills next.
		searchString = "";
		showFriends = false;
		showGroups = false;
		selectedMap.Clear();
	}
	
	#region Get friends and groups list methods
	/// <summary>
	/// Rebuilds both lists from the current profile. A "FRIENDS" group becomes one entry per
	/// connection in it, a "PRIVATE" group becomes a single group entry, and other group types are
	/// skipped. With no friendInfo both lists stay empty.
	/// </summary>
	public void GetConnections ()
    {  
    	friendsList.Clear ();
		groupsList.Clear ();
    	
        FriendInfoData friendInfoData = MenuManager.Instance.profiles.currentProfile.friendInfo;
        if (friendInfoData!=null){
            foreach (ConnectionGroupResponse conn in friendInfoData.groups){
                switch(conn.groupType) {
                    case "FRIENDS" :
                    	GenerateFriends(conn);
                    	break;
                    	
                    case "PRIVATE" : 
                    	GenerateGroups(conn);
                    	break;
                }
            }
        }  
    }
    
   public void GenerateFriends (ConnectionGroupResponse connGR)
    {
        foreach (Connection conn in connGR.connections) {
        	ConnectionEntity friend = new ConnectionEntity();
        	friend.id = conn.connectionId;
        	// Names arrive URL-escaped and are decoded once here, so filtering and display use
        	// readable text.
        	friend.display = WWW.UnEscapeURL(conn.getDisplay());
        	friend.type = ConnectionType.FRIEND;
        	friend.connection = conn;
        
        	friendsList.Add(friend);
        }   
    }
    
    public void GenerateGroups (ConnectionGroupResponse conn)
    {
    	ConnectionEntity group = new ConnectionEntity();
    	group.id = conn.connectionGroupId;
    	group.display = WWW.UnEscapeURL(conn.getName());
    	group.type = ConnectionType.GROUP;
    	group.connectionGroup = conn;
        
        groupsList.Add(group);
    }
    #endregion
    
    /// <summary>
    /// Rebuilds the selection from the active level's saved permissions. A visible level with
    /// public read, or a level with GameLevelId 0, gets the everyone entry.
    /// </summary>
    void BuildAudienceFromLevelPermissions() {
        List<UserPermissionsData> tempList = MenuManager.Instance.ActiveLevel.permissions;
        
        if((MenuManager.Instance.ActiveLevel.Visibility == 0 && MenuManager.Instance.ActiveLevel.publicPermissions.read) || MenuManager.Instance.ActiveLevel.GameLevelId == 0) {
            // means this level is published to community
        	selectedMap[ConnectionType.EVERYONE + "_-1"] = everyoneConn;
        	Debug.Log("Community will be published to");
		}
        
        // With no saved permissions and no public read the whole selection is cleared, including
        // an everyone entry set just above.
        if (tempList.Count == 0 && !MenuManager.Instance.ActiveLevel.publicPermissions.read) {
        	Debug.Log("No persmissions found and level is not marked for community!");
        	selectedMap.Clear();
			return;
		}
        
        bool isAllFriends = false;
        bool isAllFriendsSelected = false;
        bool isAllGroups = false;
        
        int friendCount = 0; int groupCount = 0; ConnectionEntity temp = null;
       	
       	foreach(UserPermissionsData data in tempList) {
       		// A friendGroup entry stands for all friends; otherwise a nonzero connectionId marks a
       		// single friend and anything else is treated as a group.
       		if(data.friendGroup) {
       			Debug.Log("Friends group found!");
       			isAllFriends = true; continue;
       		}
       		else if(data.connection.connectionId != 0) {
       			Debug.Log("Friend connection found!");
       			++friendCount;
       			temp = new ConnectionEntity();
       			temp.id = data.connection.connectionId;
       			temp.display = WWW.UnEscapeURL(data.connection.display);
       			temp.type = ConnectionType.FRIEND;
       			temp.connection = data.connection;
       			selectedMap[temp.type + "_" + temp.id] = temp;
       			showFriends = true;
       		}
       		else {
       			Debug.Log("Group connection found!");
       			++groupCount;
       			temp = new ConnectionEntity();
       			temp.id = data.connectionGroup.connectionGroupId;
       			temp.display = WWW.UnEscapeURL(data.connectionGroup.name);
       			temp.type = ConnectionType.GROUP;
       			temp.connectionGroup = data.connectionGroup;
       			selectedMap[temp.type + "_" + temp.id] = temp;
       			showGroups = true;
       		}
       	}
       	
       	if(isAllFriends) {
			isAllFriendsSelected = true;
		} 
		else {	 
			// Example: three friends in friendsList and three friend permissions give 3 == 3, so
			// the header and all friends are selected. With an empty friendsList and no friend
			// permissions, 0 == 0 also selects the header.
			isAllFriendsSelected = (friendCount == friendsList.Count);      
		}
       	
       if(isAllFriendsSelected) {
			SelectAllFriends();
		}
		
		// An equal group count selects every group, and SelectAllGroups then collapses the section
		// that the loop expanded.
		isAllGroups = (groupCount == groupsList.Count);
		
		if(isAllGroups) {
			SelectAllGroups();
		}
    }
	
	void ShareTheMission(Dictionary<string, ConnectionEntity> whom) {
		int friends;
		int groups;
		
		// Only FRIEND and GROUP entries are counted, so a selection holding just headers or the
		// everyone entry counts as zero and is refused below.
		InitContacts(out friends, out groups, whom);
		
		if(friends == 0 && groups == 0) {
			DialogManager.Instance.ShowAlert("You must select at least one friend or group to share this mission with");
			return;
		}
		
		// Permissions are built first, then applied to every level of the active mission; a null
		// helper means the mission or one of its collections was missing.
		List<UserPermissionsData> permissions = InitPermissions(whom);
		AppDataHelper helper = GenerateHelperForSharing(permissions);
		
		if(helper == null) {
			DialogManager.Instance.ShowAlert("Data to share could not be generated!");
			return;
		}
		
		string display = SetDisplayString(friends, groups);
		PostShare(helper, display);
	}
	
	void InitContacts(out int friends, out int groups, Dictionary<string, ConnectionEntity> whom) {
		friends = 0; 
		groups = 0;
		// Null values are skipped so a stored null does not abort the count.
		foreach(ConnectionEntity connection in whom.Values) {
			if(connection == null) continue;
			
			if(connection.type == ConnectionType.FRIEND) {
				++friends;
			}
			else if(connection.type == ConnectionType.GROUP) {
				++groups;
			} 
		}
		
		Debug.Log(string.Format("friends: {0} groups: {1}", friends, groups));
	}
	
	List<UserPermissionsData> InitPermissions(Dictionary<string, ConnectionEntity> whom) {
		
		// Walks selectedMap, so its result follows the on-screen selection.
		List<UserPermissionsData> permissions = new List<UserPermissionsData>();
		permissions.Clear();
		
		bool allFriendsEnabled = false;
		
		// A ticked friends header becomes one friendGroup permission, and single friend entries
		// are then left out; groups always get one permission each.
		if(selectedMap.ContainsKey(ConnectionType.ALL_FRIENDS + "_-2")) {
			UserPermissionsData temp = new UserPermissionsData();
			temp.permissions = new PermissionsData();
            temp.permissions.read = true;
            temp.friendGroup = true;
			permissions.Add(temp);
			allFriendsEnabled = true;
		}
		
		
		foreach(ConnectionEntity connection in selectedMap.Values) {
			switch(connection.type) {
				// The everyone entry and the headers produce no permission of their own here.
				case ConnectionType.EVERYONE :
					break;
				
				case ConnectionType.ALL_FRIENDS :
					break;
				
				case ConnectionType.ALL_GROUPS :
					break;
				
				case ConnectionType.FRIEND :
					if(!allFriendsEnabled) {
						UserPermissionsData temp = new UserPermissionsData();
						temp.permissions = new PermissionsData();
            			temp.permissions.read = true;
            			temp.connection = connection.connection;
						permissions.Add(temp);
					}
					break;
		
				case ConnectionType.GROUP :
					UserPermissionsData temp2 = new UserPermissionsData();
						temp2.permissions = new PermissionsData();
            			temp2.permissions.read = true;
						temp2.connectionGroup = connection.connectionGroup;
						permissions.Add(temp2);
					break;
			}
		}
		
		return permissions;
	} 
	
	AppDataHelper GenerateHelperForSharing(List<UserPermissionsData> permissions) {
        AppDataHelper helper = new AppDataHelper();
        
        DefaultMission temp = MenuManager.Instance.ActiveMission;
        // Any null collection aborts the whole build with null, discarding permissions already
        // added to the helper, so nothing is posted for a mission with gaps.
        if(temp == null) return null;
        
        int missionId = temp.missionId;
        
        if(temp.games == null) return null;
        foreach(DefaultGame game in temp.games) {
            int gameId = game.gameId;
            
            if(game.packs == null) return null;
            foreach(DefaultGamePack pack in game.packs) {
                if(pack.Levels == null) return null;
                foreach(DefaultGameLevel level in pack.Levels) {
                    // The flag is raised only for the SetLevelPermissions call with "SAVE" and
                    // cleared again right after, so each level ends with assignMission false.
                    level.assignMission = true;
                    helper.SetLevelPermissions(missionId, gameId, pack, level, permissions, "SAVE");
                    level.assignMission = false;
                }
            }
        }
        
        return helper;
    }
    
    void PostShare(AppDataHelper helper, string display) {
        string appResponse = helper.GetAppResponse();
        AppDataPostRequest request = new AppDataPostRequest();
        
        // The display message travels in InternalData and comes back through the request to be
        // shown on success.
        request.Data = appResponse;
        request.ResponseGroups = string.Empty; 
        request.InternalData = display; 
        request.OnRequestCompletion += ShareMissionCompletion;
        request.OnRequestError += ShareMissionError;
		// Begin and end hooks show and hide the loading dialog around the request, whatever its
		// outcome.
		request.OnRequestBegin += ShowIndicator;
		request.OnRequestEnd += HideIndicator;
        
        APIHandler.Instance.MakeAPIRequest(request);
    }
    
    #region Handling of response for data post
    void ShareMissionCompletion(APIRequest request) {
        AppResponse response = request.GetResponse<AppResponse>();
        // Only a non-null, valid response is parsed into a new helper; the success alert returns
        // to the previous menu when dismissed.
        if(response != null && response.valid) {
            AppDataHelper n_helper = new AppDataHelper();
            n_helper.ParseAppResponse(response);
            
			DialogManager.Instance.ShowAlert("congratulations!", request.GetInternalData<string>(), delegate() {
				MenuManager.Instance.onBack();
			});
        }
        else {
            DialogManager.Instance.ShowAlert("sharing error", "the server response was not formatted correctly");
        }
    }
    
    void ShareMissionError(APIRequest request) {
        // A failed request gets one fixed message and leaves the menu open so the user can press
        // share again.
        DialogManager.Instance.ShowAlert("sharing error", "We're sorry but we couldn't share this mission with your contacts. Please try again later");
    }
    #endregion
    
    #region Handling of loading indicator
    void ShowIndicator(APIRequest request) {
        DialogManager.Instance.ShowLoading(true, true, false, "sharing mission . . .");
    }
    
    void HideIndicator(APIRequest request) {
        DialogManager.Instance.HideDialog("LoadingDialog");
    }
    #endregion
    
    public string SetDisplayString(int friends, int groups) {
    	// 7 - 111
        // 6 - 110
        // 5 - 101
        // 4 - 100
        // 3 - 011
        // 2 - 010
        // 1 - 001
        
        string display = "your level has been saved to your device";
        // Friends set bit 1 (value 2) and groups set bit 2 (value 4). For example, friends 3 and
        // groups 1 give 2 | 4 = 6, the friends-and-groups message; friends 0 and groups 0 give 0,
        // the default message.
        int occurence = 0;
        occurence |= (friends > 0 ? 1 : 0) << 1;
		occurence |= (groups > 0 ? 1 : 0) << 2;
		
		switch(occurence) {
			case 7: display = "your level has been saved to your device, published to the community, and shared with your friends and groups!";
					  break;
					  
			case 6: display = "this mission has shared with your friends and groups!";
					  break;
					  
			case 5: display = "your level has been saved to your device, published to the community, and shared with your groups!";
					  break;
					  
			case 4: display = "this mission has shared with your groups!";
					  break;
					  
			case 3: display = "your level has been saved to your device, published to the community, and shared with your friends!";
					  break;
					  
			case 2: display = "this mission has shared with your friends!";
					  break;
					  
			case 1: display = "your level has been saved to your device and published to the community!";
					  break;
					  
			default:  display = "your level has been saved to your device. Try sharing it with the community,your friends or groups!";
					  break;
		} 
        
        return display;
    }
}
