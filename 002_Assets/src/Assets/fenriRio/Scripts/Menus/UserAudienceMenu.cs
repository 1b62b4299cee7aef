/*
 * Lets the user choose who a level is published to: everyone, all friends, all groups, or single
 * friends and private groups from the current profile. Each time the component is enabled, it
 * clears the selection, rebuilds the friend and group lists, creates the three header entries,
 * preselects entries from the active level's permissions and then builds the visible rows. OnGUI
 * draws the banner, search, list and action windows. The scroll viewer calls back into ShowResults
 * to draw each row. The choice lives in selectedMap, keyed by entry type and id, and is handed to
 * PublishDialog when publish is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UserAudienceMenu : MonoBehaviour, IShowsTutorialAtStartup
{
	#region IShowsTutorialAtStartup Members
	public string tutorialToShow = "";
	public string TutorialToShow {
		get {
			return tutorialToShow;
		}
	}
	
	public void ShowTutorial()
	{
		DialogManager.Instance.ShowTutorial( TutorialToShow, null );
	}
	#endregion
	
	public string SceneOnGoBack;
	
	public ARRect windowRect, bannerARRect, backButtonARRect, playlistButtonARRect;
	public ARRect searchARRect, searchBarARRect, searchButtonARRect, containerARRect, scrollARRect, listButtonARRect, actionBarARRect, actionButtonARRect;
	public Vector2 addButtonPos, menuButtonPos, shareButtonPos;
	
	public ScrollViewer viewer;
	
	GUIStyle levelTitleStyle, imageStyle, navButtonStyle, bannerWindowStyle, searchBarStyle;
	
	public Texture2D editTexture, searchTexture;
	public Texture2D selectedTexture, unselectedTexture, upArrow, downArrow;
	public float dropDownButtonScale = 0.75f;
	
	string searchString = "";
	
	/// <summary>
	/// Rows currently shown, rebuilt by DisplayConnections from the three headers and the filtered
	/// friend and group lists.
	/// </summary>
	List<ConnectionEntity> connectionsList = new List<ConnectionEntity>();
	List<ConnectionEntity> friendsList = new List<ConnectionEntity>();
	List<ConnectionEntity> groupsList = new List<ConnectionEntity>();
	
	/// <summary>
	/// Current audience. A key is the entry type's string form, an underscore and the id. The
	/// header entries therefore use fixed keys ending in -1, -2 and -3, matching the ids
	/// InitConnections assigns, and the literal keys throughout this class depend on those ids.
	/// </summary>
	Dictionary<string, ConnectionEntity> selectedMap = new Dictionary<string, ConnectionEntity>();
	
	string path;
	
	/// <summary>
	/// Whether the single friend rows and group rows are expanded under their headers.
	/// </summary>
	bool showFriends;
	bool showGroups;
	
	ConnectionEntity everyoneConn;
	ConnectionEntity friendsConn;
	ConnectionEntity groupsConn;
	
	void Awake() 
	{
		// Starts disabled; all menu state is built in OnEnable whenever the component is enabled.
		enabled = false;
	}
	
	void Start () 
	{ 
		// Chains the rects: the viewer's scroll rect under the container, and this menu's scroll
		// rect under the viewer's. Then registers ShowResults as the viewer's row-drawing
		// callback.
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		viewer.onRenderList += ShowResults;
	}
	
	void OnEnable()
	{
		// Order matters. The lists must be filled before BuildAudienceFromLevelPermissions
		// compares permission counts against them. The header entries must exist before it stores
		// them in the map.
		ResetList();
		GetConnections();
		InitConnections();
		BuildAudienceFromLevelPermissions();
		DisplayConnections();
	}
	
	void InitConnections()
	{
		// New header objects are made on every enable; ResetList has already emptied the map that
		// held the previous ones.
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
	void Update () 
	{
		viewer.Update();
	}
	
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		
		// FindStyle hands back the skin's own style, so setting alignment here changes that style
		// for everything drawn with this skin.
		levelTitleStyle = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium");
		levelTitleStyle.alignment = TextAnchor.MiddleLeft;
		imageStyle = GUI.skin.FindStyle("Image");
		navButtonStyle = GUI.skin.FindStyle("NavButton");
		bannerWindowStyle = GUI.skin.FindStyle("BannerWindow");
		searchBarStyle = GUI.skin.FindStyle("SearchBar");
		
		GUI.depth = 0;
		
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, "Publish To", bannerWindowStyle);
		GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);
		GUI.Window(3, containerARRect.GetRectAR(), ContainerWindow, string.Empty, imageStyle);
		GUI.Window(4, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, imageStyle);
		// The full-screen background uses id 1000 and sends itself to the back each frame, so
		// windows 1 to 4 draw over it.
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
	
	void BackgroundWindow( int id )
	{
		GUI.depth--;
		
		GUI.BringWindowToBack(id);
	}
	
	void BannerWindow( int id )
	{
		if( GUI.Button( backButtonARRect.GetRectAR(), "back", navButtonStyle ) )
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			
			// A non-empty return scene different from the loaded one reloads the active level with
			// editor mode off. Otherwise control goes back through MenuManager.onBack.
			if(!String.IsNullOrEmpty(SceneOnGoBack) && SceneOnGoBack != Application.loadedLevelName)
			{
				MenuManager.Instance["editorMode"] = false;
				DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.ActiveLevel.LevelName, delegate() { return; });
			
			}else
			{
				MenuManager.Instance.onBack();
			}
		}
	}
	
	void SearchWindow( int id )
	{
		// Input is capped at 50 characters. Typing alone does not refilter; only the search button
		// does, and it expands both lists so matches are visible.
		searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 50, searchBarStyle);
		
		if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle))
		{
			showFriends = true;
			showGroups = true;
			DisplayConnections();
		}
	}
	
	void DisplayConnections()
	{
		// Rows come in a fixed order: everyone, my friends, its friends if expanded, my groups,
		// its groups if expanded. Matching is a case-insensitive substring test, so an empty
		// search keeps every entry, and "ab" matches both "Abc" and "xAB".
		List<ConnectionEntity> list = new List<ConnectionEntity>();
		
		list.Add(everyoneConn);
		
		list.Add(friendsConn);
		if (showFriends)
		{
			foreach(ConnectionEntity conn in friendsList)
			{
				if (conn.display.ToLower().Contains(searchString.ToLower()))
					list.Add(conn);
			}
		}
		
		list.Add(groupsConn);
		if (showGroups)
		{
			foreach(ConnectionEntity conn in groupsList)
			{
				if (conn.display.ToLower().Contains(searchString.ToLower()))
					list.Add(conn);
			}
		}
		
		connectionsList.Clear();
		connectionsList.AddRange(list);
	}
	
	void ContainerWindow(int id)
	{
		viewer.Render();
	}
	
	void ShowResults()
	{
		// Row height and selection button size come from listButtonARRect; arrow buttons are
		// scaled, e.g. a height of 40 times 0.75 gives 30.
		float w = listButtonARRect.GetRectAR().width;
		float h = listButtonARRect.GetRectAR().height;
		
		for(int i = 0; i < connectionsList.Count; i++)
		{
			ConnectionEntity connEntity = connectionsList[i];
			
			GUILayout.BeginHorizontal( GUILayout.MaxWidth(scrollARRect.GetRectAR().width) );
			
			switch (connEntity.type)
			{
				case ConnectionType.EVERYONE:
				{
					GUILayout.Label( connEntity.display, levelTitleStyle, GUILayout.Height(h), GUILayout.ExpandWidth(true));
				}
				break;
				
				case ConnectionType.ALL_FRIENDS:
				{
					// Clicks only count while viewer.selected is true. The header text and its
					// arrow both toggle expansion and rebuild the rows.
					if (GUILayout.Button( connEntity.display, levelTitleStyle, GUILayout.Height(h), GUILayout.ExpandWidth(true) ) && viewer.selected)
					{
						if (showFriends)
							showFriends = false;
						else
							showFriends = true;
						
						DisplayConnections();
					}
					if (GUILayout.Button( (showFriends) ? upArrow : downArrow, imageStyle, GUILayout.Width(w*dropDownButtonScale), GUILayout.Height(h*dropDownButtonScale) ) && viewer.selected)
					{
						if (showFriends)
							showFriends = false;
						else
							showFriends = true;
						
						DisplayConnections();
					}
				}
				break;
				
				case ConnectionType.ALL_GROUPS:
				{
					if (GUILayout.Button( connEntity.display, levelTitleStyle, GUILayout.Height(h), GUILayout.ExpandWidth(true) ) && viewer.selected)
					{
						if (showGroups)
							showGroups = false;
						else
							showGroups = true;
						
						DisplayConnections();
					}
					if (GUILayout.Button( (showGroups) ? upArrow : downArrow, imageStyle, GUILayout.Width(w*dropDownButtonScale), GUILayout.Height(h*dropDownButtonScale) ) && viewer.selected)
					{
						if (showGroups)
							showGroups = false;
						else
							showGroups = true;
						
						DisplayConnections();
					}
				}
				break;
				
				default:
				{
					// An empty label as wide as the selection button indents single friend and
					// group rows under their headers.
					GUILayout.Label(string.Empty, GUILayout.Width(w), GUILayout.Height(h));
					GUILayout.Label( connEntity.display, levelTitleStyle, GUILayout.Height(h), GUILayout.ExpandWidth(true));
				}
				break;
			}
			
			//if string in map
			if (selectedMap.ContainsKey(connEntity.type + "_" + connEntity.id))
			{
				// Deselecting a header clears all of its children. Deselecting a single friend or
				// group clears its header, since the whole set is no longer chosen.
				if (GUILayout.Button(selectedTexture, imageStyle, GUILayout.Width(w), GUILayout.Height(h) ) && viewer.selected)
				{
					selectedMap.Remove(connEntity.type + "_" + connEntity.id);
					
					switch(connEntity.type)
					{
						case ConnectionType.EVERYONE:
						{
							selectedMap.Remove( ConnectionType.EVERYONE + "_-1" );
						}
						break;
						case ConnectionType.ALL_FRIENDS:
						{
							foreach(ConnectionEntity conn in friendsList)
							{
								selectedMap.Remove(conn.type + "_" + conn.id);
							}
						}
						break;
						case ConnectionType.ALL_GROUPS:
						{
							foreach(ConnectionEntity conn in groupsList)
							{
								selectedMap.Remove(conn.type + "_" + conn.id);
							}
						}
						break;
						case ConnectionType.FRIEND:
						{
							selectedMap.Remove( ConnectionType.ALL_FRIENDS + "_-2" );
						}
						break;
						case ConnectionType.GROUP:
						{
							selectedMap.Remove( ConnectionType.ALL_GROUPS + "_-3" );
						}
						break;
						
					}
					
				}
			}
			else
			{
				if (GUILayout.Button(unselectedTexture, imageStyle, GUILayout.Width(w), GUILayout.Height(h) ) && viewer.selected)
				{
					// Selecting a header also selects every friend or group under it, clears the
					// search text and rebuilds the rows.
					selectedMap[connEntity.type + "_" + connEntity.id] = connEntity;
					
					switch(connEntity.type)
					{
						case ConnectionType.EVERYONE:
						{
							searchString = string.Empty;
							selectedMap[ConnectionType.EVERYONE + "_-1"] = everyoneConn;
							DisplayConnections();
						}
						break;
						case ConnectionType.ALL_FRIENDS:
						{
							searchString = string.Empty;
							foreach(ConnectionEntity conn in friendsList)
							{
								selectedMap[conn.type + "_" + conn.id] = conn;
							}
							DisplayConnections();
						}
						break;
						case ConnectionType.ALL_GROUPS:
						{
							searchString = string.Empty;
							foreach(ConnectionEntity conn in groupsList)
							{
								selectedMap[conn.type + "_" + conn.id] = conn;
							}
							DisplayConnections();
						}
						break;
						case ConnectionType.FRIEND:
						{
							selectedMap.Remove( ConnectionType.ALL_FRIENDS + "_-2" );
						}
						break;
						case ConnectionType.GROUP:
						{
							selectedMap.Remove( ConnectionType.ALL_GROUPS + "_-3" );
						}
						break;
					}
				}
			}
			
			GUILayout.EndHorizontal();
			
		}
	}
	
	void ActionBarWindow(int id)
	{
		// Hands over the same dictionary object, so changes made here afterwards reach
		// PublishDialog too, including the Clear in ResetList on the next enable.
		if (GUI.Button(actionButtonARRect.GetRectAR(shareButtonPos), "publish", navButtonStyle))
		{
			Debug.Log(this.selectedMap.Values.ToString());
			PublishDialog.selectedMap = this.selectedMap;
			DialogManager.Instance.ShowDialog<PublishDialog>(-10);
		}
	}
	
	void SelectAll()
	{
		selectedMap[ConnectionType.EVERYONE + "_-1"] = everyoneConn;
		selectedMap[ConnectionType.ALL_FRIENDS + "_-2"] = friendsConn;
		selectedMap[ConnectionType.ALL_GROUPS + "_-3"] = groupsConn;
		SelectAllFriends();
		SelectAllGroups();
	}
	
	void SelectAllFriends()
	{
		// Marks the all-friends header and every loaded friend; called when permissions cover all
		// friends.
		selectedMap[ ConnectionType.ALL_FRIENDS + "_-2"] = friendsConn;
		foreach(ConnectionEntity connEntity in friendsList)
		{
			selectedMap[connEntity.type + "_" + connEntity.id] = connEntity;
		}
	}
	
	void SelectAllGroups()
	{
		selectedMap[ConnectionType.ALL_GROUPS + "_-3"] = groupsConn;
		foreach(ConnectionEntity connEntity in groupsList)
		{
			selectedMap[connEntity.type + "_" + connEntity.id] = connEntity;
		}
		// Also collapses the group rows, undoing the expansion that a group permission turns on.
		showGroups = false;
	}
	
	void ResetList()
	{
		searchString = string.Empty;
		showFriends = false;
		showGroups = false;
		selectedMap.Clear();
	}
	
	public void GetConnections()
	{
		friendsList.Clear();
		groupsList.Clear();
		
		// A null friendInfo leaves both lists empty. FRIENDS groups add one entry per connection,
		// PRIVATE groups add one entry for the group itself, and other group types are skipped.
		FriendInfoData friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
		
		//check if friend info is not null
		if(friendInfo != null)
		{
			foreach(ConnectionGroupResponse connGR in friendInfo.groups)
			{
				switch(connGR.groupType)
				{
					case "FRIENDS":
						GenerateFriends(connGR);
						break;
				
					case "PRIVATE":
						GenerateGroups(connGR);
						break;
					default:
						break;
			
				}
			}
		}
	}
	
	public void GenerateFriends(ConnectionGroupResponse connGR)
	{
		ConnectionEntity friend;
		
		foreach(Connection c in connGR.connections)
		{
			friend = new ConnectionEntity();
			friend.id = c.connectionId;
			// Display names are URL-unescaped before they are shown or searched.
			friend.display = WWW.UnEscapeURL(c.getDisplay());
			friend.type = ConnectionType.FRIEND;
			friend.connection = c;
			friendsList.Add(friend);
		}
	}
	
	public void GenerateGroups(ConnectionGroupResponse conn)
	{
		ConnectionEntity privateGroup = new ConnectionEntity();
		privateGroup.id = conn.connectionGroupId;
		privateGroup.display = WWW.UnEscapeURL(conn.getName());
		privateGroup.type = ConnectionType.GROUP;
		privateGroup.connectionGroup = conn;
		groupsList.Add(privateGroup);
	} 
	
	void BuildAudienceFromLevelPermissions()
	{
		// Everyone is preselected when the level is public with read access, or when GameLevelId
		// is 0.
		List<UserPermissionsData> perms = MenuManager.Instance.ActiveLevel.permissions;
		
		//check community
		if( (MenuManager.Instance.ActiveLevel.Visibility == Valtelor.PermissionsVisibility.PUBLIC && MenuManager.Instance.ActiveLevel.publicPermissions.read) || MenuManager.Instance.ActiveLevel.GameLevelId == 0)
		{
			//add community to map
			selectedMap[ ConnectionType.EVERYONE + "_-1"] = everyoneConn;
			Debug.Log("Community will be published to");
		}
		
		//wrap up if no perms
		//return if no other perms and not community
		if(perms.Count == 0 && !MenuManager.Instance.ActiveLevel.publicPermissions.read)
		{
			// This also drops an everyone entry added above: with GameLevelId 0, no permissions
			// and no public read, nothing ends up selected.
			Debug.Log("No persmissions found and level is not marked for community!");
			selectedMap.Clear();
			return;
		}
		
		//go through perms and add them to the map
		bool allSelectedFriends = false;
		bool selectAllFriends = false;
		bool selectAllGroups = false;
		int friendsSelected = 0;
		int groupsSelected = 0;
		ConnectionEntity conn = null;
		// Each permission is either the whole friend group, a single friend with a nonzero
		// connection id, or otherwise a group. A single entry also expands its list so the user
		// sees it ticked.
		foreach( UserPermissionsData perm in perms)
		{
			//check if the permission is for all friends
			if(perm.friendGroup)
			{
				Debug.Log("Friends group found!");
				allSelectedFriends = true;
			}
			else if(perm.connection.connectionId != 0) //check if its for a single connection
			{
				Debug.Log("Friend connection found!");
				friendsSelected++;
				//add perm to map
				conn = new ConnectionEntity();
				conn.id = perm.connection.connectionId;
				conn.display = WWW.UnEscapeURL(perm.connection.display);
				conn.type = ConnectionType.FRIEND;
				conn.connection = perm.connection;
				selectedMap[conn.type + "_" + conn.id] = conn;
				showFriends = true;
			}
			else //it has to be a group connection then
			{
				Debug.Log("Group connection found!");
				groupsSelected++;
				//add perm to map
				conn = new ConnectionEntity();
				conn.id = perm.connectionGroup.connectionGroupId;
				conn.display = WWW.UnEscapeURL(perm.connectionGroup.name);
				conn.type = ConnectionType.GROUP;
				conn.connectionGroup = perm.connectionGroup;
				selectedMap[conn.type + "_" + conn.id] = conn;
				showGroups = true;
			}
		}
		
		//evaluate if to select all friends
		//if user has friends groups chosen
		if(allSelectedFriends)
		{
			selectAllFriends = true;
		}
		else
		{
			// Counts permissions, not distinct keys. With 3 friends and 3 friend permissions, 3 ==
			// 3 selects the header as well. With no friends and no friend permissions, 0 == 0
			// selects it too.
			selectAllFriends = friendsSelected == friendsList.Count;
		}
		
		//select the friends
		if(selectAllFriends)
		{
			SelectAllFriends();
		}
		
		//evaluate if to select all groups
		selectAllGroups = groupsSelected == groupsList.Count;
			
		//select the groups
		if(selectAllGroups)
		{
			// Same count test for groups: an empty groupsList with no group permissions gives 0 ==
			// 0 and selects the my groups header.
			SelectAllGroups();
		}
	}
}
