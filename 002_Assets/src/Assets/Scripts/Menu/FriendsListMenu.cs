/*
 * Shows, in Unity's immediate-mode GUI, one account's connections in collapsible sections: friends
 * always, and pending, following and blocked only when the account is the logged-in user's own.
 * OnEnable clears state, then either restores the four responses, expand flags, search text,
 * scroll position and account id from MenuManager's tempBackStackObject, or requests each missing
 * list through ValtelorAPI, whose completion callbacks store it. Each frame OnGUI opens the
 * banner, search, list and background windows. drawList sizes the scroll area from filtered row
 * counts, then draws dividers and rows by moving a shared set of Rect fields down one row height
 * at a time. Clicking a row saves the whole state into a BackStackObject before opening a profile
 * menu, and profile pictures are fetched by a coroutine into per-section texture arrays.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Valtelor;

/* PATH : Profile(me) -> friends(me). Profile(someone) -> friends(someone) 
 */

public class FriendsListMenu : MonoBehaviour
{
    //Static BackstackObject Names
    static string FRIENDSLIST_INFO = "Friends_List_Info";
    /// <summary>
    /// These keys are used both when drawConnections writes a BackStackObject and when OnEnable
    /// reads tempBackStackObject, so a key changed on one side only would make that value come back
    /// missing on return.
    /// </summary>
    static string FRIENDS_EXPANDED = "Friends_Expanded";

    static string PENDINGLIST_INFO = "PendingFriends_List_Info";
    static string PENDING_EXPANDED = "Pending_Expanded";

    static string FOLLOWINGLIST_INFO = "Following_List_Info";
    static string FOLLOWING_EXPANDED = "Following_Expanded";

    static string BLOCKEDLIST_INFO = "Blocked_List_Info";
    static string BLOCKED_EXPANDED = "Blocked_Expanded";

    static string SEARCHSTRING = "Search_String";
    static string SCROLL_POSITION = "Scroll_Position";

    static string ACCOUNT_ID = "Account_ID";


    // active list
    bool expandedFriends = true; // default is expanded list
    bool expandedFollowing = true; // default is expanded list
    bool expandedPending = true; // default is expanded list
    /// <summary>
    /// All four flags are set back to these defaults in OnEnable unless a back-stack object
    /// supplies saved values.
    /// </summary>
    bool expandedBlocked = false; // default is collasped

    // Lists
    Texture2D[] myFriendsPics;
    /// <summary>
    /// Each picture array and its loading-flag array are indexed by position in the section's full
    /// connection list and sized by getConnectionsCount. They stay null until drawList first draws
    /// that section expanded, and OnEnable and OnDisable null them again. A true loading flag stops
    /// drawConnections from starting a second download for the same row.
    /// </summary>
    bool[] myFriendsPicsLoading;
    Texture2D[] myPendingPics;
    bool[] myPendingPicsLoading;
    Texture2D[] myFollowingPics;
    bool[] myFollowingPicsLoading;
    Texture2D[] myBlockedPics;
    bool[] myBlockedPicsLoading;

    public GUIStyle profilePicStyle;

    GUIStyle searchBarStyle;
    GUIStyle middleCenterText;

    GUIStyle scrollViewDividerStyle;

    GUIStyle titleStyle = new GUIStyle();
    GUIStyle emptyStyle = new GUIStyle();
    GUIStyle nameStyle = new GUIStyle();

    public GUIContent content_title = new GUIContent("Friends", "Friends");
    Vector2 scrollViewVectorFriend;
    int selectedFriend;

    public ARRect windowRect;

    public ARRect rect_root;
    // ARRects for ListView
    public ARRect rect_ListView;
    public ARRect rect_ListView_Row;
    public ARRect rect_ListView_List;
    public ARRect rect_ListView_Row_Pic;
    public ARRect rect_ListView_Row_Name;
    public ARRect rect_ListView_Row_LastPlayed;
    public ARRect rect_ListView_Row_Arrow;
    public ARRect rect_ListView_Row_FriendArrow;
    public ARRect rect_ListView_Row_Underline;

    // ARRects for Players header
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

    public ARRect containerARRect;
    /// <summary>
    /// Rebuilt on every OnGUI call as a copy of containerARRect, moved by SearchBarDiff and
    /// shortened by the search bar's height.
    /// </summary>
    ARRect dummycontainerARRect;

    // images
    public Texture2D profilePicture;
    public Texture2D emptyProfilePicture;
    public Texture arrow;
    public Texture underline;
    public Texture empty;

    public Texture2D arrowDownForDivider;
    public Texture2D arrowUpForDivider;

    public Vector2 SearchBarDiff;
    public Texture2D searchTexture;

    // Data for the 4 sections of the friends list (friends, pending, blocked, following)
    ConnectionGetResponse respFriends;
    /// <summary>
    /// A null response means the list was neither fetched nor restored yet. OnEnable requests only
    /// the null ones, and drawList shows a count of 0 in the divider for them.
    /// </summary>
    ConnectionGetResponse respPending;
    ConnectionGetResponse respBlocked;
    ConnectionGetResponse respFollowing;

    /// <summary>
    /// Set in OnEnable, from MenuManager.userProfileId on a fresh open or from the ACCOUNT_ID entry
    /// on return. It is saved again whenever a row is clicked.
    /// </summary>
    string userAccountId;

    /// <summary>
    /// Fetched in Start, which runs after the first OnEnable, so OnEnable must check it for null.
    /// Its scrollPosition is saved and restored through the back stack, and its selected flag gates
    /// every button click in the list.
    /// </summary>
    ScrollableView myScrollView;
    /// <summary>
    /// These Rects are recomputed at the top of each drawList call and then advanced by
    /// stepDownByRowHeight after every divider and row. Resetting them first keeps the previous
    /// frame's offsets from adding up.
    /// </summary>
    Rect rowRect;                   // background image for the row
    Rect picRect;                   // profile pic background rect
    Rect underlineRect;
    Rect arrowRect;
    Rect friendArrowRect;
    Rect nameRect;                  // friends name rect
    Rect lastPlayedRect;            // last played rect
    Rect dividerTitleRect;          // separator title rect

    /// <summary>
    /// Set in OnEnable. It decides whether the pending, following and blocked lists are fetched,
    /// counted and drawn, and which analytics tags are sent.
    /// </summary>
    bool isLoggedInUsersFriendList;

    /// <summary>
    /// Static, so it keeps its value while the component is off. OnEnable clears it or restores it
    /// from the back stack, and both getLineCountForSection and drawConnections filter rows by it.
    /// </summary>
    static string searchString = string.Empty;

    /// <summary>
    /// Starts the component disabled, so OnGUI draws nothing and OnEnable's loading waits until the
    /// component is enabled again.
    /// </summary>
    void Awake()
    {
        enabled = false;
    }

    void Start()
    {
        titleStyle.alignment = TextAnchor.MiddleCenter;
        // Links the ARRects into the chain root, list view, list, row, and then the row's parts.
        // The divider title is also a child of the row, so it shares the row's position.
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

        // On the first enable, OnEnable ran while myScrollView was still null and could not set
        // the scroll position. Start sets it here, using the saved value when returning through
        // the back stack.
        myScrollView = GetComponent<ScrollableView>();
        myScrollView.scrollPosition = Vector2.zero;

        if (MenuManager.Instance.tempBackStackObject != null)
        {
            myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
        }
    }

    void OnEnable()
    {
        // start off with nothing in memory:
        respFriends = null;
        // Each section's response, picture arrays and expand flag are reset so that a fresh open
        // never shows the previous account's lists.
        myFriendsPics = null;
        myFriendsPicsLoading = null;
        expandedFriends = true;         // default is expanded list

        respPending = null;
        myPendingPics = null;
        myPendingPicsLoading = null;
        expandedPending = true;         // default is expanded list

        respFollowing = null;
        myFollowingPics = null;
        myFollowingPicsLoading = null;
        expandedFollowing = true;       // default is expanded list

        respBlocked = null;
        myBlockedPics = null;
        myBlockedPicsLoading = null;
        expandedBlocked = false;        // default is collasped 

        // A new open always starts unfiltered. The else branch below overwrites this when
        // returning.
        searchString = string.Empty;
        searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");

        middleCenterText = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall");


        middleCenterText = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall");
        nameStyle = MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium");
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
        if (myScrollView != null)
        {
            myScrollView.scrollPosition = Vector2.zero;
        }

        // No back-stack object means this is a fresh open for whatever account
        // MenuManager.userProfileId names. Otherwise every saved value is restored, and each
        // non-null response skips its fetch below.
        if (MenuManager.Instance.tempBackStackObject == null)
        {
            userAccountId = MenuManager.Instance.userProfileId;
        }
        else
        {
            Debug.Log("Response get bypassed because of on back");
            respFriends = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FRIENDSLIST_INFO);
            expandedFriends = MenuManager.Instance.tempBackStackObject.getBool(FRIENDS_EXPANDED);

            respPending = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(PENDINGLIST_INFO);
            expandedPending = MenuManager.Instance.tempBackStackObject.getBool(PENDING_EXPANDED);

            respFollowing = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(FOLLOWINGLIST_INFO);
            expandedFollowing = MenuManager.Instance.tempBackStackObject.getBool(FOLLOWING_EXPANDED);

            respBlocked = MenuManager.Instance.tempBackStackObject.getConnectionGetResponse(BLOCKEDLIST_INFO);
            expandedBlocked = MenuManager.Instance.tempBackStackObject.getBool(BLOCKED_EXPANDED);

            searchString = MenuManager.Instance.tempBackStackObject.getString(SEARCHSTRING);
            userAccountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);

            if (myScrollView != null)
                myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
        }

        // Both an empty id and the login id count as the user's own list. For example, with login
        // id 42, "42" and "" give true and "57" gives false.
        if (userAccountId.Equals(MenuManager.Instance.LoginAccountId.ToString()) || userAccountId.Equals(string.Empty))
        {
            isLoggedInUsersFriendList = true;
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Friends_Viewed);
        }
        else
        {
            isLoggedInUsersFriendList = false;
            // The viewed-profile analytic needs a numeric id, so it is sent only when
            // userAccountId parses as a long.
            long id;
            if (long.TryParse(userAccountId, out id))
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.TheirProfile_Friends_Viewed, id);
        }

        // if what we have in memory (above) is empty, then populate the lists:
        if (respFriends == null)
            performGetFriends(userAccountId, Filters.FRIENDS);

        // Pending, following and blocked are requested only for the user's own list, which matches
        // drawList, where those sections are drawn only in that case.
        if (respFollowing == null &&
            (isLoggedInUsersFriendList))
            performGetFriends(userAccountId, Filters.FOLLOWING);

        if (respPending == null &&
            (isLoggedInUsersFriendList))
            performGetFriends(userAccountId, Filters.PENDING);

        if (respBlocked == null &&
            (isLoggedInUsersFriendList))
            performGetFriends(userAccountId, Filters.BLOCKED);
    }

    /// <summary>
    /// Drops the texture and loading arrays. The responses stay in place, but OnEnable clears them
    /// anyway unless they are restored from the back stack.
    /// </summary>
    void OnDisable()
    {
        myFriendsPics = null;
        myFriendsPicsLoading = null;
        myPendingPics = null;
        myPendingPicsLoading = null;
        myFollowingPics = null;
        myFollowingPicsLoading = null;
        myBlockedPics = null;
        myBlockedPicsLoading = null;
    }

    //Filter-FRIENDS, FOLLOWING, PENDING, BLOCKED
    void performGetFriends(string id, Filters filter)
    {

        // The search string sent to the server is always empty, because filtering is done locally
        // by searchString. Results come back sorted by display name.
        ConnectionGetRequest connListRequest = new ConnectionGetRequest();
        connListRequest.SearchString = string.Empty;
        connListRequest.ConnectionAccountId = id;
        connListRequest.FilterOption = filter.ToString();
        connListRequest.SortingOption = SortFields.DISPLAY.ToString();

        // The loading dialog is tied to this request object, so with four requests running at
        // once, each one hides only its own entry.
        connListRequest.OnRequestBegin += (APIRequest obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        };

        connListRequest.OnRequestEnd += (APIRequest obj) =>
        {
            DialogManager.Instance.HideLoading(obj);
        };

        // Each filter gets its own completion handler that writes its own response field. That way
        // up to four requests can be in flight together without overwriting each other's results.
        if (filter == Filters.FRIENDS)
        {
            connListRequest.OnRequestCompletion += fetchFriendsSuccess;
            connListRequest.ExternalData = new APILoadingData(true, true, true, "Getting friends lists...");
        }
        else if (filter == Filters.PENDING)
        {
            connListRequest.OnRequestCompletion += fetchPendingSuccess;
            connListRequest.ExternalData = new APILoadingData(true, true, true, "Getting friends lists...");
        }
        else if (filter == Filters.BLOCKED)
        {
            connListRequest.OnRequestCompletion += fetchBlockedSuccess;
            connListRequest.ExternalData = new APILoadingData(true, true, true, "Getting friends lists...");
        }
        else if (filter == Filters.FOLLOWING)
        {
            connListRequest.OnRequestCompletion += fetchFollowingSuccess;
            connListRequest.ExternalData = new APILoadingData(true, true, true, "Getting friends lists...");
        }

        // Error, failure and invalid-request cases only show a dialog. The response field stays
        // null, so that section keeps showing a count of 0.
        connListRequest.OnRequestError += (APIRequest obj) =>
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        };

        connListRequest.OnRequestFailed += (APIRequest obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.", null);
        };

        connListRequest.OnRequestInvalid += (APIRequest obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Please provide a DeviceID and AccountID.", null);
        };

        // The analytics below are sent once per request. Opening your own list fresh therefore
        // sends Connection_Get and the searched tag four times.
        ValtelorAPI.ConnectionGet(connListRequest);
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get);

        if (isLoggedInUsersFriendList)
        {
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyProfile_Friends_Searched);
        }
        else
        {
            long accountId;
            if (long.TryParse(userAccountId, out accountId))
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.TheirProfile_Friends_Searched, accountId);
        }
    }

    /// <summary>
    /// The response is stored before it is checked, so even one with valid false is drawn by
    /// drawList. If GetResponse returns null, the field stays null and no dialog appears.
    /// </summary>
    private void fetchFriendsSuccess(APIRequest request)
    {
        respFriends = request.GetResponse<ConnectionGetResponse>();

        if (respFriends != null)
        {
            if (respFriends.valid)
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
            }
            else
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
                DialogManager.Instance.ShowTimedDialog(2f, "We're sorry, but there was an issue getting friends.", null);
                if (respFriends.message.Length > 0)
                {
                    Debug.Log(respFriends.message.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Same flow as fetchFriendsSuccess, but for respPending, with its own message.
    /// </summary>
    private void fetchPendingSuccess(APIRequest request)
    {
        respPending = request.GetResponse<ConnectionGetResponse>();

        if (respPending != null)
        {
            if (respPending.valid)
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
            }
            else
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);

                DialogManager.Instance.ShowTimedDialog(2f, "We're sorry, but there was an issue getting pending friends.", null);
                if (respPending.message.Length > 0)
                {
                    Debug.Log(respPending.message.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Same flow as fetchFriendsSuccess, but for respBlocked.
    /// </summary>
    private void fetchBlockedSuccess(APIRequest request)
    {
        respBlocked = request.GetResponse<ConnectionGetResponse>();

        if (respBlocked != null)
        {
            if (respBlocked.valid)
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
            }
            else
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
                DialogManager.Instance.ShowTimedDialog(2f, "We're sorry, but there was an issue getting blocked users.", null);
                if (respBlocked.message.Length > 0)
                {
                    Debug.Log(respBlocked.message.ToString());
                }
            }
        }
    }

    /// <summary>
    /// Same flow as fetchFriendsSuccess, but for respFollowing.
    /// </summary>
    private void fetchFollowingSuccess(APIRequest request)
    {
        respFollowing = request.GetResponse<ConnectionGetResponse>();

        if (respFollowing != null)
        {
            if (respFollowing.valid)
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Success);
            }
            else
            {
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Connection_Get_Failed);
                DialogManager.Instance.ShowTimedDialog(2f, "We're sorry, but there was an issue getting users you're following.", null);
                if (respFollowing.message.Length > 0)
                {
                    Debug.Log(respFollowing.message.ToString());
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {

        // The skin is set before any window, so every FindStyle lookup inside the window callbacks
        // resolves against menuSkin.
        GUI.skin = MenuManager.Instance.menuSkin;

        // Window ids 1, 2, 3 and 1000 separate the banner, search bar, list and background
        // windows, and each callback draws one window's contents.
        GUI.Window(1, rect_TitleBar.GetRectAR(), BannerWindow, "Friends", GUI.skin.FindStyle("BannerWindow"));

        // adjustment of top scroll
        // Calculate the searchARRect and adjust the container window
        dummycontainerARRect = containerARRect.Duplicate();
        dummycontainerARRect.screenPosition += SearchBarDiff;
        dummycontainerARRect.rect.height -= searchARRect.rect.height;

        // Search bar
        GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, string.Empty, GUI.skin.FindStyle("BannerWindow"));

        GUI.Window(3, rect_ListView.GetRectAR(), drawList, string.Empty, GUI.skin.FindStyle("ContainerWindow"));

        // BackgroundWindow sends this window to the back, so the full-screen background sits under
        // the other three.
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    // divider titles and rows for the Friends/Pending/Following/Blocked sections
    void drawList(int id)
    {
        // Make window always stay on back
        GUI.depth--;

        // Get an adjusted value based on the ScaleMode
        rowRect = rect_ListView_Row.GetRectAR();
        picRect = rect_ListView_Row_Pic.GetRectAR();
        underlineRect = rect_ListView_Row_Underline.GetRectAR();
        arrowRect = rect_ListView_Row_Arrow.GetRectAR();
        friendArrowRect = rect_ListView_Row_FriendArrow.GetRectAR();
        nameRect = rect_ListView_Row_Name.GetRectAR();
        lastPlayedRect = rect_ListView_Row_LastPlayed.GetRectAR();

        dividerTitleRect = dividerTitleARRect.GetRectAR();

        // Setup the list to clip its contents, we will move the contents up/down with the custom Y param on DrawTexture
        GUI.BeginGroup(rect_ListView_List.GetRectAR());

        // The count is in rows: one divider for each present section plus that section's filtered
        // rows when expanded. For example, friends expanded with 5 connections of which 2 match
        // the search, pending present but collapsed, and following and blocked null gives 2+1+1 =
        // 4. The view height is then 4 row heights.
        int gameTotal = 0;
        if (respFriends != null)
        {
            if (expandedFriends)
            {
                gameTotal = gameTotal + getLineCountForSection(respFriends);
                // The arrays are created once, sized to the full unfiltered count, because
                // drawConnections indexes them by position in the whole list and not by visible
                // row.
                if (myFriendsPics == null) { myFriendsPics = new Texture2D[respFriends.getConnectionsCount()]; myFriendsPicsLoading = new bool[respFriends.getConnectionsCount()]; }
            }
            gameTotal = gameTotal + 1;
        }

        if (respPending != null && isLoggedInUsersFriendList)
        {
            if (expandedPending)
            {
                gameTotal = gameTotal + getLineCountForSection(respPending);
                if (myPendingPics == null) { myPendingPics = new Texture2D[respPending.getConnectionsCount()]; myPendingPicsLoading = new bool[respPending.getConnectionsCount()]; }
            }
            gameTotal = gameTotal + 1;
        }

        if (respFollowing != null && isLoggedInUsersFriendList)
        {
            if (expandedFollowing)
            {
                gameTotal = gameTotal + getLineCountForSection(respFollowing);
                if (myFollowingPics == null) { myFollowingPics = new Texture2D[respFollowing.getConnectionsCount()]; myFollowingPicsLoading = new bool[respFollowing.getConnectionsCount()]; }
            }
            gameTotal = gameTotal + 1;
        }

        if (respBlocked != null && isLoggedInUsersFriendList)
        {
            if (expandedBlocked)
            {
                gameTotal = gameTotal + getLineCountForSection(respBlocked);
                if (myBlockedPics == null) { myBlockedPics = new Texture2D[respBlocked.getConnectionsCount()]; myBlockedPicsLoading = new bool[respBlocked.getConnectionsCount()]; }
            }
            gameTotal = gameTotal + 1;
        }

        // The scrollview
        Rect viewRect = new Rect(0, 0, rowRect.width, gameTotal * rowRect.height);
        // The scroll view sits inside the clipping group. Its position is written back to
        // myScrollView each frame so it can be saved on the back stack.
        myScrollView.scrollPosition = GUI.BeginScrollView(rect_ListView_List.GetRectAR(), myScrollView.scrollPosition, viewRect, GUIStyle.none, GUIStyle.none);

        // Section divider of the friends
        if (GUI.Button(rowRect, empty, emptyStyle))
        {
            if (myScrollView.selected)
            {
                expandedFriends = !expandedFriends;
            }
        }
        if (respFriends != null)
        {
            // The divider shows the total connection count, not the number that match the search.
            GUI.Label(dividerTitleRect, "Friends (" + respFriends.getConnectionsCount() + ")", middleCenterText);
        }
        else
        {
            // this means it hasn't been fetched yet
            GUI.Label(dividerTitleRect, "Friends (" + 0 + ")", middleCenterText);
        }

        GUI.DrawTexture(underlineRect, underline);
        if (expandedFriends)
        {
            GUI.DrawTexture(arrowRect, arrowDownForDivider);
        }
        else
        {
            GUI.DrawTexture(arrowRect, arrowUpForDivider);
        }
        // Moves past the divider so the section's rows start one row height lower.
        stepDownByRowHeight();
        if (expandedFriends)
        {
            if (respFriends != null)
            {
                if (respFriends.getConnectionsCount() != 0)
                {
                    drawConnections(respFriends, myFriendsPics, myFriendsPicsLoading, Filters.FRIENDS);
                }
            }
        }

        // The remaining three sections are drawn in a fixed order, pending, following, blocked,
        // and only for the user's own list. Each follows the same divider, step and rows pattern
        // as friends.
        if (isLoggedInUsersFriendList)
        {
            if (GUI.Button(rowRect, empty, emptyStyle))
            {
                if (myScrollView.selected)
                {
                    expandedPending = !expandedPending;
                }
            }

            if (respPending != null)
            {
                GUI.Label(dividerTitleRect, "Pending Friends (" + respPending.getConnectionsCount() + ")", middleCenterText);
            }
            else
            {
                // this means it hasn't been fetched yet
                GUI.Label(dividerTitleRect, "Pending Friends (" + 0 + ")", middleCenterText);
            }

            GUI.DrawTexture(underlineRect, underline);
            if (expandedPending)
            {
                GUI.DrawTexture(arrowRect, arrowDownForDivider);
            }
            else
            {
                GUI.DrawTexture(arrowRect, arrowUpForDivider);
            }
            stepDownByRowHeight();
            if (expandedPending)
            {
                if (respPending != null)
                {
                    if (respPending.getConnectionsCount() != 0)
                    {
                        drawConnections(respPending, myPendingPics, myPendingPicsLoading, Filters.PENDING);
                    }
                }
            }
            if (GUI.Button(rowRect, empty, emptyStyle))
            {
                if (myScrollView.selected)
                {
                    expandedFollowing = !expandedFollowing;
                }
            }

            if (respFollowing != null)
            {
                GUI.Label(dividerTitleRect, "Following (" + respFollowing.getConnectionsCount() + ")", middleCenterText);
            }
            else
            {
                // this means it hasn't been fetched yet
                GUI.Label(dividerTitleRect, "Following (" + 0 + ")", middleCenterText);
            }

            GUI.DrawTexture(underlineRect, underline);
            if (expandedFollowing)
            {
                GUI.DrawTexture(arrowRect, arrowDownForDivider);
            }
            else
            {
                GUI.DrawTexture(arrowRect, arrowUpForDivider);
            }
            stepDownByRowHeight();
            if (expandedFollowing)
            {
                if (respFollowing != null)
                {
                    if (respFollowing.getConnectionsCount() != 0)
                    {
                        drawConnections(respFollowing, myFollowingPics, myFollowingPicsLoading, Filters.FOLLOWING);
                    }
                }
            }
            if (GUI.Button(rowRect, empty, emptyStyle))
            {
                if (myScrollView.selected)
                {
                    expandedBlocked = !expandedBlocked;
                }
            }

            if (respBlocked != null)
            {
                GUI.Label(dividerTitleRect, "Blocked (" + respBlocked.getConnectionsCount() + ")", middleCenterText);
            }
            else
            {
                // this means it hasn't been fetched yet
                GUI.Label(dividerTitleRect, "Blocked (" + 0 + ")", middleCenterText);
            }

            GUI.DrawTexture(underlineRect, underline);
            if (expandedBlocked)
            {
                GUI.DrawTexture(arrowRect, arrowDownForDivider);
            }
            else
            {
                GUI.DrawTexture(arrowRect, arrowUpForDivider);
            }
            stepDownByRowHeight();
            if (expandedBlocked)
            {
                if (respBlocked != null)
                {
                    if (respBlocked.getConnectionsCount() != 0)
                    {
                        drawConnections(respBlocked, myBlockedPics, myBlockedPicsLoading, Filters.BLOCKED);
                    }
                }
            }
        }
        GUI.EndScrollView();

        GUI.EndGroup();
    }

    //Helper function to get the number of rows from list connection 
    int getLineCountForSection(ConnectionGetResponse connectionList)
    {
        int connectionsCount = connectionList.getConnectionsCount();
        int lineCount = 0;

        for (int i = 0; i < connectionsCount; i++)
        {
            string display = connectionList.getConnection(i).getDisplay();

            // only show players matchig the filter string (if any)
            if (!Contains(display, searchString, StringComparison.OrdinalIgnoreCase)) continue;

            lineCount++;
        }

        return lineCount;
    }

    /// <summary>
    /// Case-insensitive substring test. For example, "Alex" contains "LE" at index 1, so it returns
    /// true, while "Bob" gives -1 and false.
    /// </summary>
    bool Contains(string str, string value, StringComparison comparisonType)
    {
        return str.IndexOf(value, comparisonType) >= 0;
    }

    /// <summary>
    /// Draws one row for each connection whose display name passes the search, and moves the shared
    /// Rects down after each row. The index i always refers to the full list, so picList and
    /// loadingList line up with getConnection(i) even when rows are filtered out.
    /// </summary>
    void drawConnections(ConnectionGetResponse connectionList, Texture2D[] picList, bool[] loadingList, Filters filter)
    {
        if (connectionList == null) return;

        if (connectionList.connections == null) return;

        int connectionsCount = connectionList.getConnectionsCount();

        for (int i = 0; i < connectionsCount; i++)
        {
            string display = connectionList.getConnection(i).getDisplay();

            // only show players matchig the filter string (if any)
            if (!Contains(display, searchString, StringComparison.OrdinalIgnoreCase)) continue;

            if (picList != null)
            {
                // If the profile image for the player has been downloaded then we can simply draw it, otherwise we need to load it from a url - which includes starting the corutine to do it 
                if (picList[i] != null)
                {
                    GUI.DrawTexture(picRect, picList[i], ScaleMode.ScaleToFit);
                }
                else if (!connectionList.getConnection(i).getProfileImage().Equals(string.Empty) && !loadingList[i])
                {
                    // Marked before the coroutine starts so that the following frames do not start
                    // another request for this row. The flag is never cleared here, and the row is
                    // drawn from picList once the texture is assigned.
                    loadingList[i] = true;
                    WWW www = new WWW(connectionList.getConnection(i).getProfileImage());
                    StartCoroutine(PerformLoadImage(www, picList[i], i, filter));
                }
                else
                {
                    GUI.DrawTexture(picRect, emptyProfilePicture);
                }
            }

            GUI.DrawTexture(friendArrowRect, arrow);
            GUI.Label(nameRect, display, nameStyle);
            GUI.DrawTexture(underlineRect, underline);

            // handler for each connection: on clicks to the username OR arrow on right
            if (GUI.Button(rowRect, empty, scrollViewDividerStyle))
            {
                if (myScrollView.selected)
                {
                    Debug.Log("Clicked Friend #" + i + " : " + connectionList.getConnection(i).getConnectionAccountId());
                    // MenuManager.userProfileId is switched to the clicked account before the next
                    // menu opens. When a FriendsListMenu opens fresh, it reads this same value in
                    // OnEnable.
                    MenuManager.Instance.userProfileId = connectionList.getConnection(i).getConnectionAccountId();

                    // create our backstack object to come back to this point
                    BackStackObject tempObj = new BackStackObject("FriendsListMenu");
                    tempObj.add(FRIENDSLIST_INFO, respFriends);
                    tempObj.add(FRIENDS_EXPANDED, expandedFriends);
                    tempObj.add(PENDINGLIST_INFO, respPending);
                    tempObj.add(PENDING_EXPANDED, expandedPending);
                    tempObj.add(FOLLOWINGLIST_INFO, respFollowing);
                    tempObj.add(FOLLOWING_EXPANDED, expandedFollowing);
                    tempObj.add(BLOCKEDLIST_INFO, respBlocked);
                    tempObj.add(BLOCKED_EXPANDED, expandedBlocked);
                    tempObj.add(SEARCHSTRING, searchString);
                    tempObj.add(SCROLL_POSITION, myScrollView.scrollPosition);
                    tempObj.add(ACCOUNT_ID, userAccountId);

                    // Clicking yourself opens ProfileMenu, and any other account opens
                    // UserProfileMenu.
                    if (MenuManager.Instance.userProfileId.Equals(MenuManager.Instance.LoginAccountId.ToString()))
                    {
                        MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu, true, tempObj);
                    }
                    else
                    {
                        MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu, true, tempObj);
                    }
                }
            }

            stepDownByRowHeight();
        }
    }

    /// <summary>
    /// Shifts every row-part Rect by one row height. For example, with a row height of 80, a row at
    /// y 0 moves to y 80 while keeping its parts in the same relative layout.
    /// </summary>
    private void stepDownByRowHeight()
    {
        rowRect.y += rowRect.height;
        picRect.y += rowRect.height;
        underlineRect.y += rowRect.height;
        arrowRect.y += rowRect.height;
        friendArrowRect.y += rowRect.height;
        nameRect.y += rowRect.height;
        lastPlayedRect.y += rowRect.height;
        dividerTitleRect.y += rowRect.height;
    }

    /// <summary>
    /// Lowers the depth and brings window 1000 to the back every frame, so it stays behind the
    /// banner, search and list windows.
    /// </summary>
    void BackgroundWindow(int id)
    {
        // Make window always stay on back
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    // Nav and Titling is here
    void BannerWindow(int id)
    {
        // Make window always stay on back
        GUI.depth--;

        GUIStyle navStyle = GUI.skin.FindStyle("NavButton");

        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }
    }

    void SearchWindow(int id)
    {
        // Input is capped at 20 characters. Because searchString is read by drawList, the list
        // refilters in the same GUI pass that edits it.
        searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);

        // The button next to the search bar clears the filter, so every row shows again.
        if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, GUI.skin.FindStyle("NavButton")))
        {
            searchString = string.Empty;
        }
    }

    /// <summary>
    /// Polls once per frame until the download is done or reports an error, then writes the result
    /// into the section's array chosen by filter at index. The texture is first created at the size
    /// of the picture rect before the downloaded image is loaded into it.
    /// </summary>
    IEnumerator PerformLoadImage(WWW www, Texture2D image, int index, Filters filter)
    {
        Debug.Log("LOAD IMAGE: " + www.url);

        while (!www.isDone && (www.error == null))
        {
            yield return null;
        }

        Rect picRect = rect_ListView_Row_Pic.GetRectAR();

        if (filter == Filters.FRIENDS)
        {
            myFriendsPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(myFriendsPics[index]);
        }
        else if (filter == Filters.PENDING)
        {
            myPendingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(myPendingPics[index]);
        }
        else if (filter == Filters.BLOCKED)
        {
            myBlockedPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(myBlockedPics[index]);
        }
        else if (filter == Filters.FOLLOWING)
        {
            myFollowingPics[index] = new Texture2D((int)picRect.width, (int)picRect.height, TextureFormat.ARGB32, false);
            www.LoadImageIntoTexture(myFollowingPics[index]);
        }
    }
}
