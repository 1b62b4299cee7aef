/*
 * Lets the user name a new group and choose its members, then sends the group to the server.
 * OnEnable resets the name and scroll position. When the menu manager holds a back-stack object,
 * OnEnable restores both from it, so the typed name survives a trip to FriendSelectorMenu and
 * back. Each OnGUI pass draws a banner window with cancel and save, a scrolling container and a
 * background window. The container reads the static FriendSelectorMenu.selectedFriends every
 * frame, lays out one row per member and starts picture downloads as rows need them. Save checks
 * the name and membership, then performCreateGroup builds the request, and its completion handler
 * shows the result and returns to the previous menu.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using Valtelor;

public class CreateGroupMenu : MonoBehaviour {

	//REQUIRED
    public static string GROUP_NAME = "Group_Name";
    public static string CONNECTION_LIST = "Connection_List";
    /// <summary>
    /// Key read in OnEnable to restore the scroll offset from the back-stack object.
    /// </summary>
    private static string SCROLL_POSITION = "Scroll_Position";
    private string newGroupName = string.Empty;

	//GUI STYLES
	private GUIStyle navButtonStyle;
	private GUIStyle middleCenterTextStyle;
	private GUIStyle middleLeftTextStyle;
	private GUIStyle nameStyle;
	private GUIStyle imageStyle;

	//SIZING/POSITIONING
    public ARRect windowRect;
    public ARRect bannerRect;
    public Vector2 backButtonPosition;
    public Vector2 settingsButtonPosition;
    public ARRect navButtonARRect;
    public ARRect containerRect;
    public ARRect scrollViewARRect;
    public ARRect addUsersTextARRect;
    public Vector2 addUsersTextPosition;
    public ARRect nameTextRect;
    public Vector2 nameTextPosition;
    public ARRect submitRect;
    public ARRect doodleBorderARRect;
    public Vector2 changePictureBorderPosition;
    public Vector2 changeNameBorderPosition;
    public ARRect profilePictureARRect;
    public Vector2 profilePicturePosition;
    public ARRect groupEditTextRect;
    public Vector2 groupEditTextPosition;
    public ARRect plusImageARRect;
    public Vector2 plusImagePosition;
    
    //TEMP TEXTURES
    public Texture2D profilePicture;
    public Texture2D profilePictureToUpload;
    public Texture2D placeholderProfilePicture;
    public Texture2D doodleBorder;
    public Texture2D doodleBottomBorder;
    public Texture2D plusImage;
    public Texture2D xRemoveImage;
    public Texture2D empty;

    //SIZING/POSITIONING
    private ScrollableView myScrollView;
    /// <summary>
    /// Picture cache parallel to the selected connections: index i holds the downloaded texture for
    /// connection i, or null until its download finishes. ContainerWindow reallocates both arrays
    /// whenever the selection count changes, which drops every texture already loaded.
    /// </summary>
    private Texture2D[] selectedFriendsPics;
    /// <summary>
    /// True for a row whose download has started, so drawConnections does not start a second one on
    /// the next frame.
    /// </summary>
    private bool[] selectedFriendsPicsLoading;
    /// <summary>
    /// Working rects for the current row. ContainerWindow resets them from their ARRects each
    /// frame, and stepDownByRowHeight moves them down one row at a time.
    /// </summary>
    Rect rowRect;
    Rect picRect;
    Rect underlineRect;
    Rect arrowRect;
    Rect friendArrowRect;
    Rect nameRect;
    Rect lastPlayedRect;
    Rect dividerTitleRect;
    public ARRect rect_ListView_Row;
    public ARRect rect_ListView_List;
    public ARRect rect_ListView_Row_Pic;
    public ARRect rect_ListView_Row_Name;
    public ARRect rect_ListView_Row_LastPlayed;
    public ARRect rect_ListView_Row_Arrow;
    public ARRect rect_ListView_Row_FriendArrow;
    public ARRect rect_ListView_Row_Underline;
    public ARRect dividerTitleARRect;
    public Vector2 dividerTitlePosition;

    private void Awake()
    {
        // Starts disabled, so OnEnable, OnGUI and the window callbacks run only once something
        // enables the component.
        this.enabled = false;
    }

    void Start()
    {
        // Parents the row layout to the container window, since the rows are drawn inside it.
        rect_ListView_Row.parent = containerRect;
    }

    void OnEnable()
    {  
        newGroupName = string.Empty;

        profilePictureToUpload = null;
        
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        middleCenterTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        middleLeftTextStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        middleLeftTextStyle.alignment = TextAnchor.MiddleLeft;
		nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		imageStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("Image"));

        myScrollView = GetComponent<ScrollableView>();
        myScrollView.scrollPosition = new Vector2();
        // The back-stack object is present when returning to this menu, for example from the
        // friend selector opened by the plus button, which stored GROUP_NAME.
        if (MenuManager.Instance.tempBackStackObject != null)
        {
            myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
            newGroupName = MenuManager.Instance.tempBackStackObject.getString(GROUP_NAME);
        }
    }

    void Update()
    {
    }

    void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;

        // Windows 1 and 2 hold the content. Window 1000 is issued last but pushes itself behind
        // the others in BackgroundWindow.
        GUI.Window(1, bannerRect.GetRectAR(), BannerWindow, "New Group", GUI.skin.FindStyle("BannerWindow"));
        GUI.Window(2, containerRect.GetRectAR(), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));

        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    void BackgroundWindow(int id)
    {
        GUI.depth--;
        // Keeps the full-screen background behind the banner and container windows, even though it
        // is declared after them.
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        GUI.depth--;
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "cancel", navButtonStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            // Cancel discards the pending member selection. It lives in static FriendSelectorMenu
            // state and would otherwise still be there on the next visit.
            FriendSelectorMenu.clearSelected();
            MenuManager.Instance.onBack();
        }

        if (GUI.Button(navButtonARRect.GetRectAR(settingsButtonPosition), "save", navButtonStyle))
        {
            // An empty name is reported before an empty membership, and either one stops the save
            // with no request sent.
            if (string.IsNullOrEmpty(newGroupName))
            {
                DialogManager.Instance.ShowAlert("Error", "enter a name for your new group");
                return;
            }
            else if (FriendSelectorMenu.selectedFriends == null || FriendSelectorMenu.selectedFriends.connections == null || FriendSelectorMenu.selectedFriends.getConnectionsCount() == 0)
            {
                DialogManager.Instance.ShowAlert("Error", "select at least one member for your new group");
                return;
            }
            
            DialogManager.Instance.HideDialog("LoadingDialog");
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Group_Created);
            performCreateGroup();
        }
    }

    void ContainerWindow(int id)
    {
        GUI.depth--;

        int totalDoodleCount = 0;
        //standard start offset
        totalDoodleCount += 4; //zero base 1, invisible end scroll gap 1, profile picture 1, change name gap 1.
		
        //add users count
        if (FriendSelectorMenu.selectedFriends != null)
        {
            totalDoodleCount += FriendSelectorMenu.selectedFriends.getConnectionsCount();
        }
        
        // Content height is one doodle-border height per slot: four fixed slots plus one per
        // selected member. With three members and a 60-unit border, the content is 7 × 60 = 420
        // units tall, which lets the scroll view reach the last row.
        Rect rSView = new Rect(0, 0, scrollViewARRect.GetRectAR().width, totalDoodleCount * doodleBorderARRect.GetRectAR().height);
        
        //Begin scroll view
        GUI.BeginScrollView(scrollViewARRect.GetRectAR(), myScrollView.scrollPosition, rSView, GUIStyle.none, GUIStyle.none);
		
		//Profile Picture

        GUI.DrawTexture(doodleBorderARRect.GetRectAR(changePictureBorderPosition), doodleBorder);
        GUI.DrawTexture(doodleBorderARRect.GetRectAR(changeNameBorderPosition), doodleBorder);



		// The hint label and the text field share one rect, with the label drawn first. The hint
		// therefore shows only while the name is empty.
		if (newGroupName.Equals(string.Empty))
		{
			GUI.Label(groupEditTextRect.GetRectAR(groupEditTextPosition), "(type group name here)", middleCenterTextStyle);
		}
		newGroupName = GUI.TextField(groupEditTextRect.GetRectAR(groupEditTextPosition), newGroupName, middleLeftTextStyle);

		if (GUI.Button(plusImageARRect.GetRectAR(plusImagePosition), plusImage, imageStyle))
		{
			// Acts only while myScrollView reports selected, the same check that gates row removal
			// in drawConnections.
			if(myScrollView.selected)
			{
				DialogManager.Instance.HideDialog("LoadingDialog");

				// The first object carries the typed name back to this menu when the selector
				// returns. The second tells the selector to keep the current selection and to use
				// the signed-in profile id.
				BackStackObject groupNameBackStackObject = new BackStackObject("CreateGroupMenu");
				groupNameBackStackObject.add(GROUP_NAME, newGroupName);

				BackStackObject friendSelectorSettings = new BackStackObject();
				friendSelectorSettings.add(FriendSelectorMenu.CLEAR_ON_ENABLE, false);
				friendSelectorSettings.add(FriendSelectorMenu.ACCOUNT_ID, MenuManager.Instance.userProfileId);
				MenuManager.Instance.ActivateMenu<FriendSelectorMenu>(true, groupNameBackStackObject, friendSelectorSettings);
			}
		}
		GUI.Label(addUsersTextARRect.GetRectAR(addUsersTextPosition), "add members", middleCenterTextStyle);

		// Reset from the ARRects every frame, because stepDownByRowHeight changes these copies
		// while drawing.
		rowRect = rect_ListView_Row.GetRectAR();
		picRect = rect_ListView_Row_Pic.GetRectAR();
		underlineRect = rect_ListView_Row_Underline.GetRectAR();
		arrowRect = rect_ListView_Row_Arrow.GetRectAR();
		friendArrowRect = rect_ListView_Row_FriendArrow.GetRectAR();
		nameRect = rect_ListView_Row_Name.GetRectAR();
		lastPlayedRect = rect_ListView_Row_LastPlayed.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();

		// Skips one slot, so member rows start one border height below the top of the row layout.
		stepDownByRowHeight();
		//Players Group

		if (FriendSelectorMenu.selectedFriends != null) {
			totalDoodleCount += FriendSelectorMenu.selectedFriends.getConnectionsCount();

			// Keeps the picture arrays the same length as the selection. A count of zero leaves
			// them null, and drawConnections then draws no pictures.
			if (selectedFriendsPics == null) {
				selectedFriendsPics = new Texture2D[FriendSelectorMenu.selectedFriends.getConnectionsCount ()];
				selectedFriendsPicsLoading = new bool[FriendSelectorMenu.selectedFriends.getConnectionsCount ()];
			} else if (selectedFriendsPics.Length != FriendSelectorMenu.selectedFriends.getConnectionsCount()) {
				if (FriendSelectorMenu.selectedFriends.getConnectionsCount () == 0) {
					selectedFriendsPics = null;
					selectedFriendsPicsLoading = null;
				} else {
					selectedFriendsPics = new Texture2D[FriendSelectorMenu.selectedFriends.getConnectionsCount ()];
					selectedFriendsPicsLoading = new bool[FriendSelectorMenu.selectedFriends.getConnectionsCount ()];
				}
			}
			
			if (FriendSelectorMenu.selectedFriends.getConnectionsCount () != 0) {
				drawConnections (FriendSelectorMenu.selectedFriends, selectedFriendsPics, selectedFriendsPicsLoading, Filters.EXCLUDE_THIRD_PARTY);
			}   
		}
        
        GUI.EndScrollView();
    }

    /// <summary>
    /// Draws one row per connection and moves the shared row rects down after each. A row's picture
    /// is drawn from the cache when loaded. With a non-empty URL and no download started, it starts
    /// one and draws nothing that frame. Otherwise it draws the placeholder, which covers both an
    /// empty URL and a download still running.
    /// </summary>
    void drawConnections(ConnectionGetResponse connectionList, Texture2D[] picList, bool[] loadingList, Filters filter)
    {
        if (connectionList != null && connectionList.connections != null)
        {
            int connectionCount = connectionList.getConnectionsCount();
            for (int i = 0; i < connectionCount; i++)
            {
                string name = connectionList.getConnection(i).getDisplay();

                if (picList != null)
                {
                    if (picList[i] != null)
                    {
                        GUI.DrawTexture(picRect, picList[i], ScaleMode.ScaleAndCrop);
                    }
                    else if (!(connectionList.getConnection(i).getProfileImage().Equals(string.Empty)) && !loadingList[i])
                    {
                        loadingList[i] = true;
                        WWW www = new WWW(connectionList.getConnection(i).getProfileImage());
                        StartCoroutine(PerformLoadImage(www, picList[i], i, filter));
                    }
                    else
                    {
                        GUI.DrawTexture(picRect, placeholderProfilePicture);
                    }
                }

                GUI.DrawTexture(friendArrowRect, xRemoveImage);
                GUI.Label(nameRect, name, nameStyle);
                GUI.DrawTexture(underlineRect, doodleBottomBorder);
                // The invisible button covers the whole row, so a tap anywhere on it removes that
                // member from the static selection. The view then scrolls up one row height to
                // match the shorter content.
                if (GUI.Button(rowRect, empty, GUIStyle.none))
                {
                    if (myScrollView.selected)
                    {
                        FriendSelectorMenu.removeSelected(connectionList.getConnection(i).connectionAccountId);
                        myScrollView.scrollPosition.y -= rowRect.height;
                    }
                }

                stepDownByRowHeight();
            }
        }
    }

    /// <summary>
    /// Builds and sends the group-create request from the typed name and the current selection.
    /// Results arrive through the handlers attached here.
    /// </summary>
    public void performCreateGroup()
    {
        GroupAddRequest NewGroupRequest = new GroupAddRequest();
		NewGroupRequest.Name = newGroupName;

        //add in all friends
        string friendData = string.Empty;
        if (FriendSelectorMenu.selectedFriends != null && FriendSelectorMenu.selectedFriends.connections != null)
        {
            for (int i = 0; i < FriendSelectorMenu.selectedFriends.getConnectionsCount(); i++)
            {
                // Joins the connection ids with commas and no trailing comma: ids 5, 9 and 12 give
                // "5,9,12".
                friendData += FriendSelectorMenu.selectedFriends.getConnection(i).connectionId;

                //add in a comma if this is not the last friend
                if (i + 1 != FriendSelectorMenu.selectedFriends.getConnectionsCount())
                {
                    friendData += ",";
                }
            }
        }

        //only add them in if you are inviting
        if (!string.IsNullOrEmpty(friendData))
        {
            // Connections stays unset when no member is selected, a case the save button already
            // refuses.
            NewGroupRequest.Connections = friendData;
        }

		NewGroupRequest.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};

		NewGroupRequest.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};

		// An error shows an alert and logs the failed analytic. Completion goes to
		// onCreateGroupSuccess, which checks the server's valid flag.
		NewGroupRequest.OnRequestError += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Group_Created_Failed);
		};

		NewGroupRequest.OnRequestCompletion += onCreateGroupSuccess;
        // ExternalData carries the loading text shown while the request runs.
        NewGroupRequest.ExternalData = new APILoadingData(true, true, false, "Creating Group...");
        ValtelorAPI.GroupAdd(NewGroupRequest);
    }

    /// <summary>
    /// A null parsed response does nothing. A valid one shows a two-second confirmation whose
    /// callback clears the selection and goes back. An invalid one shows an apology, logs any
    /// server message and records the failure, staying on this menu so the user can retry.
    /// </summary>
    void onCreateGroupSuccess(APIRequest request)
    {
        ConnectionGroupResponseJacked createGroupAssetResponse = request.GetResponse<ConnectionGroupResponseJacked>();

        if (createGroupAssetResponse != null)
        {
            if (createGroupAssetResponse.valid)
            {
                DialogManager.Instance.ShowTimedDialog(2.0f, "group successfully created", delegate() {
                    DialogManager.Instance.HideDialog("LoadingDialog");
                    FriendSelectorMenu.clearSelected();
                    MenuManager.Instance.onBack();
                    ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Group_Created_Success);
                });
            }
            else
            {
                DialogManager.Instance.ShowTimedDialog(2.0f, "We're sorry, but there was an issue making your group.", null);

                if (createGroupAssetResponse.message.Length > 0)
                {
                    Debug.Log((createGroupAssetResponse.message).ToString());
                }

                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Group_Created_Failed);
            }
        }
    }

    /// <summary>
    /// Every row rect moves by the doodle-border height, the same unit ContainerWindow uses for the
    /// content height, so rows line up with the space reserved for them.
    /// </summary>
    void stepDownByRowHeight()
    {
        //move down the rects for all the points and locations
        rowRect.y += doodleBorderARRect.GetRectAR().height;
        picRect.y += doodleBorderARRect.GetRectAR().height;
        underlineRect.y += doodleBorderARRect.GetRectAR().height;
        arrowRect.y += doodleBorderARRect.GetRectAR().height;
        friendArrowRect.y += doodleBorderARRect.GetRectAR().height;
        nameRect.y += doodleBorderARRect.GetRectAR().height;
        lastPlayedRect.y += doodleBorderARRect.GetRectAR().height;
        dividerTitleRect.y += doodleBorderARRect.GetRectAR().height;
    }

    //=================================================================//
    //IMG METHODS
    //=================================================================//

    System.Collections.IEnumerator PerformLoadImage(WWW www, Texture2D image, int index, Filters filter)
    {
        // Yields each frame until the download finishes or reports an error. It then creates an
        // RGB24 texture without mipmaps, sized to the row picture rect, and fills it from the
        // response. The texture goes straight into selectedFriendsPics at the row index, only for
        // the EXCLUDE_THIRD_PARTY filter, and the next drawConnections pass draws it instead of
        // the placeholder.
        Debug.Log("LOAD IMAGE: " + www.url.ToString());
        while (!www.isDone && www.error == null)
        {
            yield return null;
        }

        Rect picRect = rect_ListView_Row_Pic.GetRectAR();

        if (filter == Filters.EXCLUDE_THIRD_PARTY)
        {
            selectedFriendsPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.RGB24, false);
            www.LoadImageIntoTexture(selectedFriendsPics[index]);
        }
    }

    //=================================================================//
    //SERVER ERROR
    //=================================================================//

    void ServerDown(APIRequest request)
    {
        // Shows a generic server alert. It takes the request so it fits the APIRequest handler
        // signature.
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }
}
