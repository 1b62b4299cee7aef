/*
 * Builds the immediate-mode GUI screen where the user picks who a level is published to: everyone,
 * all friends, single friends, or private groups. On enable it clears its state and loads friends
 * and groups from the current profile. It then creates three pseudo-entries with negative ids,
 * preselects entries from the active level's permissions, and builds the visible list. OnGUI
 * redraws five windows every frame, and row buttons add or remove keys in selectedMap. Picking an
 * aggregate row also changes its members. The publish button hands selectedMap to PublishDialog.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PCUserAudienceMenu : MonoBehaviour, IShowsTutorialAtStartup {
	/// <summary>
	/// The back button compares this with the loaded scene name to decide between loading the
	/// active level and a plain menu back.
	/// </summary>
	public static string SceneOnGoBack;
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
	public Vector2 addButtonPos;
	public Vector2 menuButtonPos;
	public Vector2 shareButtonPos;
	private GUIStyle levelTitleStyle;
	private GUIStyle imageStyle;
	private GUIStyle navButtonStyle;
	private GUIStyle bannerWindowStyle;
	private GUIStyle searchBarStyle;
	public Texture2D editTexture;
	public Texture2D searchTexture;
	public Texture2D selectedTexture;
	public Texture2D unselectedTexture;
	public Texture2D upArrow;
	public Texture2D downArrow;
	public string tutorialToShow = string.Empty;
	/// <summary>
	/// Scales the list button's width and height to size the expand/collapse arrow on the "my
	/// friends" row.
	/// </summary>
	public float dropDownButtonScale = 0.75f;

	private string searchString = string.Empty;
	private List<ConnectionEntity> connectionsList = new List<ConnectionEntity>();
	private List<ConnectionEntity> friendsList = new List<ConnectionEntity>();
	private List<ConnectionEntity> groupsList = new List<ConnectionEntity>();
	/// <summary>
	/// Holds the current audience, keyed by entity type and id joined with an underscore. The
	/// pseudo-entries use fixed keys built from their types and -1, -2 and -3.
	/// </summary>
	private Dictionary<string, ConnectionEntity> selectedMap = new Dictionary<string, ConnectionEntity>();
	private string path;
	/// <summary>
	/// When true, individual friends are listed below the two fixed rows; otherwise only "everyone"
	/// and "my friends" show.
	/// </summary>
	private bool showFriends;
	private ConnectionEntity everyoneConn;
	private ConnectionEntity friendsConn;
	private ConnectionEntity groupsConn;
	/// <summary>
	/// Supplies the scroll position and a selected flag; every row click in ContainerWindow only
	/// counts while that flag is true.
	/// </summary>
	private ScrollableView myScrollView;

	public string TutorialToShow {
		get {
			return this.tutorialToShow;
		}
	}

	private void Awake() {
		// Keeps OnGUI from drawing until another component enables this one; each enable reruns
		// the OnEnable setup.
		this.enabled = false;	
	}

	// Use this for initialization
	void Start () {
		// ContainerWindow reads this component every frame, so a ScrollableView must sit on the
		// same GameObject.
		myScrollView = GetComponent<ScrollableView>();
	}
	
	/// <summary>
	/// Order matters. The selection is cleared before permissions refill it. The friend and group
	/// lists must be loaded before BuildAudienceFromLevelPermissions compares counts against them.
	/// The pseudo-entries must exist before they are stored, and the list is built last because
	/// permissions may set showFriends.
	/// </summary>
	void OnEnable () {
		ResetList();
		GetConnections();
		InitConnections();		
		BuildAudienceFromLevelPermissions();
		DisplayConnections();
	}
	
	/// <summary>
	/// New instances are made on every enable; their ids must stay -1, -2 and -3 to match the
	/// literal keys used elsewhere.
	/// </summary>
	private void InitConnections() {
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
	
	public void ShowTutorial() {
		DialogManager.Instance.ShowTutorial(TutorialToShow, null);
	}

	// Update is called once per frame
	void Update () {
	
	}

	void OnGUI() {
		GUI.skin = MenuManager.Instance.menuSkin;
		// Styles are looked up again on every OnGUI call, so skin changes apply on the next frame.
		this.levelTitleStyle = new GUIStyle( MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		levelTitleStyle.alignment = TextAnchor.MiddleLeft;
		imageStyle = GUI.skin.FindStyle("Image");
		navButtonStyle = GUI.skin.FindStyle("NavButton");
		bannerWindowStyle = GUI.skin.FindStyle("BannerWindow");
		searchBarStyle = GUI.skin.FindStyle("SearchBar");
		
		GUI.depth = 0;
		GUI.Window(1, bannerARRect.GetRectAR(), this.BannerWindow, "Publish To", bannerWindowStyle);
		GUI.Window(2, searchARRect.GetRectAR(), this.SearchWindow, string.Empty, bannerWindowStyle);
		GUI.Window(3, containerARRect.GetRectAR(), this.ContainerWindow, string.Empty, imageStyle);
		GUI.Window(4, actionBarARRect.GetRectAR(), this.ActionBarWindow, string.Empty, imageStyle);
		// The background uses id 1000 and sends itself to the back in BackgroundWindow, so windows
		// 1 to 4 draw over it.
		GUI.Window(1000, windowRect.GetRectAR(), this.BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
	
	private void BackgroundWindow(int id) {
		GUI.depth -=1;
		GUI.BringWindowToBack(id);
	}

	private void BannerWindow(int id) {
		if(GUI.Button(this.backButtonARRect.GetRectAR(), "back", navButtonStyle)) {
			DialogManager.Instance.HideDialog("LoadingDialog");
			// A return scene that differs from the current one turns editor mode off and reloads
			// the active level; otherwise the menu manager handles back.
			if (!string.IsNullOrEmpty(PCUserAudienceMenu.SceneOnGoBack) && PCUserAudienceMenu.SceneOnGoBack != Application.loadedLevelName) {
				MenuManager.Instance["editorMode"] = false;
				DialogManager.Instance.ShowLoadLevel(MenuManager.Instance.ActiveLevel.LevelName , () => {});
			} else {
				MenuManager.Instance.onBack();
			}
		}
	}

	private void SearchWindow(int id) {
		// The field caps input at 50 characters; typing alone does not filter, since the list is
		// rebuilt only when the search button is pressed.
		this.searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 50, searchBarStyle);
		if(GUI.Button(this.searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle)) {
			// Forces the friend list open so the matches are visible.
			this.showFriends = true;
			DisplayConnections();
		}
	}
	
	/// <summary>
	/// Rebuilds connectionsList with "everyone" and "my friends" first, then, if expanded, each
	/// friend whose name contains the search text ignoring case. For example "an" matches "Dana"
	/// and "ANN", and an empty search matches every friend.
	/// </summary>
	private void DisplayConnections(){
		List<ConnectionEntity> tempList = new List<ConnectionEntity>();
		tempList.Add(everyoneConn);
		tempList.Add(friendsConn);
		if(showFriends) {
			foreach(ConnectionEntity cc in friendsList) {
				if(cc.display.ToLower().Contains(searchString.ToLower())) {
					tempList.Add(cc);
				}
			}
		}
		connectionsList.Clear();
		connectionsList.AddRange(tempList);
	}

	private void ContainerWindow(int id) {
		GUI.BeginGroup(scrollARRect.GetRectAR());
		myScrollView.scrollPosition = GUILayout.BeginScrollView(myScrollView.scrollPosition, false, false, new GUIStyle(), new GUIStyle());
		float buttonWidth = listButtonARRect.GetRectAR().width;
		float buttonHeight = listButtonARRect.GetRectAR().height;
		for(int i = 0; i < connectionsList.Count; i++) {
			ConnectionEntity ce = connectionsList[i];
			GUILayout.BeginHorizontal();
			// "Everyone" is a plain label. On "my friends" both the name and the arrow toggle
			// expansion. Other rows get an empty label one button wide as an indent.
			switch(ce.type) {
				case ConnectionType.EVERYONE:
					GUILayout.Label(ce.display, levelTitleStyle, GUILayout.Height(buttonHeight), GUILayout.ExpandWidth(true));
					break;
				case ConnectionType.ALL_FRIENDS:
					if(GUILayout.Button(ce.display, levelTitleStyle, GUILayout.Height(buttonHeight), GUILayout.ExpandWidth(true)) && myScrollView.selected) {
						if(showFriends) {
							this.showFriends = false;
						} else {
							this.showFriends = true;
						}
						DisplayConnections();
					}
					if(GUILayout.Button(showFriends ? upArrow : downArrow, imageStyle, GUILayout.Width(buttonWidth * dropDownButtonScale), GUILayout.Height(buttonHeight * dropDownButtonScale)) && myScrollView.selected) {
						if(showFriends) {
							this.showFriends = false;
						} else {
							this.showFriends = true;
						}
						DisplayConnections();
					}
					break;
				case ConnectionType.ALL_GROUPS:
					break;
				default:
					GUILayout.Label(string.Empty, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight));
					GUILayout.Label(ce.display, levelTitleStyle, GUILayout.Height(buttonHeight), GUILayout.ExpandWidth(true));	
					break;
			}
			// A selected row shows selectedTexture, and clicking it removes the row's key and
			// cascades.
			if(selectedMap.ContainsKey(ce.type + "_" + ce.id)) {
				if(GUILayout.Button(selectedTexture, imageStyle, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)) && myScrollView.selected) {
					selectedMap.Remove(ce.type + "_" + ce.id);	
				// Deselecting "my friends" or "my groups" removes every member. Deselecting one
				// friend or group removes its aggregate key, since the set is no longer complete.
				switch(ce.type) {
					case ConnectionType.EVERYONE:
						selectedMap.Remove(ConnectionType.EVERYONE + "_" + -1);	
						break;
					case ConnectionType.ALL_FRIENDS:
						foreach(ConnectionEntity f in friendsList) {
							selectedMap.Remove(f.type + "_" + f.id);
						}
						break;
					case ConnectionType.ALL_GROUPS:
						foreach(ConnectionEntity g in groupsList) {
							selectedMap.Remove(g.type + "_" + g.id);
						}
						break;
					case ConnectionType.FRIEND:
						selectedMap.Remove(ConnectionType.ALL_FRIENDS + "_" + -2);	
						break;
					case ConnectionType.GROUP:
						selectedMap.Remove(ConnectionType.ALL_GROUPS + "_" + -3);	
						break;
				}
			
				}
			} else {
				if(GUILayout.Button(unselectedTexture, imageStyle, GUILayout.Width(buttonWidth), GUILayout.Height(buttonHeight)) && myScrollView.selected) {
					selectedMap[ce.type + "_" + ce.id] = ce;
				// Selecting an aggregate clears the search, adds all of its members and rebuilds
				// the visible list.
				switch(ce.type) {
					case ConnectionType.EVERYONE:
						this.searchString = string.Empty;
						selectedMap[ConnectionType.EVERYONE + "_" + -1] = everyoneConn;	
						DisplayConnections();
						break;
					case ConnectionType.ALL_FRIENDS:
						this.searchString = string.Empty;
						foreach(ConnectionEntity f in friendsList) {
							selectedMap[f.type + "_" + f.id] = f;
						}
						DisplayConnections();
						break;
					case ConnectionType.ALL_GROUPS:
						this.searchString = string.Empty;
						foreach(ConnectionEntity g in groupsList) {
							selectedMap[g.type + "_" + g.id] = g;
						}
						DisplayConnections();
						break;
					case ConnectionType.FRIEND:
						selectedMap.Remove(ConnectionType.ALL_FRIENDS + "_" + -2);	
						break;
					case ConnectionType.GROUP:
						selectedMap.Remove(ConnectionType.ALL_GROUPS + "_" + -3);	
						break;
				}
				}
			
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndScrollView();
		GUI.EndGroup();
	}

	private void ActionBarWindow(int id) {
		// PublishDialog receives this same dictionary object, not a copy, so later edits here are
		// visible to it.
		if(GUI.Button(this.actionButtonARRect.GetRectAR(this.shareButtonPos), "publish", navButtonStyle)) {
			Debug.Log(selectedMap.Values.ToString());
			PublishDialog.selectedMap = selectedMap;
			DialogManager.Instance.ShowDialog<PublishDialog>(-10);
		}
	}

	/// <summary>
	/// Sets all three aggregate keys and then every friend and group key.
	/// </summary>
	private void SelectAll() {
		selectedMap[ConnectionType.EVERYONE + "_" + -1] = everyoneConn;
		selectedMap[ConnectionType.ALL_FRIENDS + "_" + -2] = friendsConn;
		selectedMap[ConnectionType.ALL_GROUPS + "_" + -3] = groupsConn;
		SelectAllFriends();
		SelectAllGroups();
	}

	private void SelectAllFriends() {
		selectedMap[ConnectionType.ALL_FRIENDS + "_" + -2] = friendsConn;
		foreach(ConnectionEntity f in friendsList) {
			selectedMap[f.type + "_" + f.id] = f;
		}
	}

	private void SelectAllGroups() {
		selectedMap[ConnectionType.ALL_GROUPS + "_" + -3] = groupsConn;
		foreach(ConnectionEntity g in groupsList) {
			selectedMap[g.type + "_" + g.id] = g;
		}
	}

	private void ResetList() {
		searchString = string.Empty;
		showFriends = false;
		// Only the search, expansion and selection are reset; the friend and group lists are
		// refilled by GetConnections.
		selectedMap.Clear();
	}

	public void GetConnections()
	{
		friendsList.Clear();
		groupsList.Clear();
		// With no friend info both lists stay empty. "FRIENDS" groups contribute their members as
		// individual friends, each "PRIVATE" group becomes one entry, and other group types are
		// ignored.
		FriendInfoData friendInfo = MenuManager.Instance.profiles.currentProfile.friendInfo;
		if ( friendInfo != null ) 
		{
			foreach(ConnectionGroupResponse cgr in friendInfo.groups) {
				switch(cgr.groupType) {
					case "FRIENDS":
						GenerateFriends(cgr);
						break;
					case "PRIVATE":
						GenerateGroups(cgr);
						break;
				}
			}
		}
	}
	
	public void GenerateFriends(ConnectionGroupResponse connGR) {
		foreach (Connection conn in connGR.connections) 
		{
			ConnectionEntity entity = new ConnectionEntity();
			entity.id = conn.connectionId;
			// Display names are URL-unescaped before being shown and searched.
			entity.display = WWW.UnEscapeURL(conn.getDisplay());
			entity.type = ConnectionType.FRIEND;
			entity.connection = conn;
			friendsList.Add(entity);
		}
	}
	
	/// <summary>
	/// The whole group response becomes a single GROUP entity keyed by its group id.
	/// </summary>
	public void GenerateGroups(ConnectionGroupResponse conn) {
		ConnectionEntity entity = new ConnectionEntity();
		entity.id = conn.connectionGroupId;
		entity.display = WWW.UnEscapeURL(conn.getName());
		entity.type = ConnectionType.GROUP;
		entity.connectionGroup = conn;
		groupsList.Add(entity);
	}

	private void BuildAudienceFromLevelPermissions() {
		List<UserPermissionsData> perms = MenuManager.Instance.ActiveLevel.permissions;
		// Everyone is preselected for a public readable level, or for any level whose GameLevelId
		// is 0.
		if ((MenuManager.Instance.ActiveLevel.Visibility == Valtelor.PermissionsVisibility.PUBLIC && MenuManager.Instance.ActiveLevel.publicPermissions.read) || MenuManager.Instance.ActiveLevel.GameLevelId == 0) {
			// If level is marked for community add community to update.
			selectedMap[ConnectionType.EVERYONE + "_" + -1] = everyoneConn;
			Debug.Log("Community will be published to");
		}
		// This also drops an everyone key added above. For example, GameLevelId 0 with no
		// permissions and public read off ends with an empty map.
		if (perms.Count == 0 && !MenuManager.Instance.ActiveLevel.publicPermissions.read) {
			// If no persmissions found clear map and exit.
			Debug.Log ("No persmissions found and level is not marked for community!");
			selectedMap.Clear();
			return;
		}
		
		bool friendsGroup = false;
		bool friendGroupSelected = false;
		bool groupSelected = false;
		int friendCounter = 0;
		int groupCounter = 0;
		ConnectionEntity newConn = null;
		
		// An entry with the friendGroup flag marks the whole friend set. A non-zero connectionId
		// is one friend, and it expands the friend list. Anything else is read as a group.
		foreach (UserPermissionsData data in perms) {
			if(data.friendGroup) {
				// friend group entry found
				Debug.Log("Friends group found!");
				friendsGroup = true;
			} else if(data.connection.connectionId != 0) {
				// connection entry found
				Debug.Log("Friend connection found!");
				friendCounter++;
				newConn = new ConnectionEntity();
				newConn.id = data.connection.connectionId;
				newConn.display = WWW.UnEscapeURL(data.connection.display);
				newConn.type = ConnectionType.FRIEND;
				newConn.connection = data.connection;
				selectedMap[newConn.type + "_" + newConn.id] = newConn;
				showFriends = true;
			} else {
				// group connection entry found
				Debug.Log("Group connection found!");
				groupCounter++;
				newConn = new ConnectionEntity();
				newConn.id = data.connectionGroup.connectionGroupId;
				newConn.display = WWW.UnEscapeURL(data.connectionGroup.name);
				newConn.type = ConnectionType.GROUP;
				newConn.connectionGroup = data.connectionGroup;
				selectedMap[newConn.type + "_" + newConn.id] = newConn;
			}
		}
		// All friends count as chosen when a friend-group entry was seen or the friend entries
		// equal the loaded friends. With 3 friends and 3 friend entries that holds, and it also
		// holds with 0 friends and 0 entries.
		if(friendsGroup) {
			// if friends group exist then select the friendsGroup entity
			friendGroupSelected = true;
		} else {
			// if no friendsGroup exist then check the count of selected friends
			friendGroupSelected = friendCounter == friendsList.Count;
		}
		
		if(friendGroupSelected) {
			this.SelectAllFriends();
		}
		
		// Uses the same count test for groups, so with no loaded groups and no group entries 0
		// equals 0 and the "my groups" key is added.
		groupSelected = groupCounter == groupsList.Count;
		
		if(groupSelected) {
			this.SelectAllGroups();
		}
	}
}
