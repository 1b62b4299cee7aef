/*
 * Shows a searchable list of the user's groups using Unity's immediate-mode GUI. When the
 * component is enabled it decides which account to show from the menu manager's back or forward
 * stack objects, restores the saved search text and scroll position, and requests the groups from
 * the API. The result is stored in respGroups, and OnGUI redraws it every frame in several
 * windows: a banner with back and "+" buttons, a search bar, the list and a background. Clicking a
 * row, or "+", saves this menu's state in a BackStackObject and opens GroupDetailMenu or
 * CreateGroupMenu.
 */
using System;
using System.Collections.Generic;
using Valtelor;
using UnityEngine;

public class GroupsListMenu : MonoBehaviour
{
    /// <summary>
    /// Passed to the BackStackObject constructor whenever this menu opens another one.
    /// </summary>
    private const string TAG = "GroupsListMenu";
    private string userAccountId;
    private GUIStyle titleStyle = new GUIStyle();

    public ARRect windowRect, rect_root, rect_ListView, rect_ListView_Row, rect_ListView_List, rect_ListView_Row_Name, rect_ListView_Row_Number, rect_ListView_Row_Arrow, rect_ListView_Row_Underline, searchARRect,
                  searchBarARRect, searchButtonARRect, rect_TitleBar;
    public Vector2 titlePosition;
    public ARRect titleARRect;
    public Vector2 backButtonPosition, addButtonPosition;
    public ARRect navButtonARRect;

    public ARRect dividerTitleARRect;
    public Vector2 dividerTitlePosition;

    public ARRect containerARRect;
    /// <summary>
    /// Rebuilt on every OnGUI call from containerARRect: moved by SearchBarDiff and made shorter by
    /// the search bar's height.
    /// </summary>
    private ARRect dummycontainerARRect;

    public Texture2D profilePicture;
    public Texture2D emptyProfilePicture;
    public Texture arrow, underline, empty;
    private GUIStyle scrollViewDividerStyle, searchBarStyle;
    private Vector2 scrollViewVectorFriend;
    private int selectedFriend;
    public Vector2 SearchBarDiff;

    public Texture2D searchTexture;

    private ScrollableView myScrollView;

    /// <summary>
    /// Static, so every instance shares it. OnEnable clears it and then may restore it from the
    /// back stack object.
    /// </summary>
    private static string searchString = string.Empty;

    GetGroupsResponse respGroups;

    /// <summary>
    /// Read from the layout rects at the start of each drawList call. stepDownByRowHeight then
    /// moves them down once for each row drawn.
    /// </summary>
    Rect rowRect, underlineRect, arrowRect, nameRect, numberRect, dividerTitleRect;


    private ProfileInfoData profileInfo;
    private Valtelor.UserProfile thisProfile;

    private GUIStyle nameStyle = new GUIStyle();
    private GUIStyle numberStyle = new GUIStyle();
    private Font navButtonFont;
    private Font plusButtonFont;
    /// <summary>
    /// These keys name the entries this menu writes when it leaves and reads back in OnEnable and
    /// Start; both sides must use the same strings.
    /// </summary>
    private static string PROFILE_INFO = "Profile_Info";
    private static string SEARCHSTRING = "Search_String";
    private static string SCROLL_POSITION = "Scroll_Position";
    private static string ACCOUNT_ID = "Account_ID";

    private void Awake()
    {
        // Keeps OnEnable, OnGUI and Update from running until something else enables the
        // component.
        enabled = false;
    }

    // Use this for initialization
    private void Start()
    {
        titleStyle.alignment = TextAnchor.MiddleCenter;
        // Links the layout rects into a chain: row parts under the row, the row under the list,
        // the list under the list view and the list view under the root.
        rect_ListView.parent = rect_root;
        rect_ListView_List.parent = rect_ListView;
        rect_ListView_Row.parent = rect_ListView_List;
        rect_ListView_Row_Name.parent = rect_ListView_Row;
        rect_ListView_Row_Number.parent = rect_ListView_Row;
        rect_ListView_Row_Arrow.parent = rect_ListView_Row;
        rect_ListView_Row_Underline.parent = rect_ListView_Row;
        dividerTitleARRect.parent = rect_ListView_Row;
        // Needs a ScrollableView on the same GameObject. If there is none, this is null and the
        // next line throws.
        myScrollView = GetComponent<ScrollableView>();
        myScrollView.scrollPosition = new Vector2(0, 0);
        // With Awake disabling the component, the first OnEnable runs before Start. Scroll restore
        // from the back stack therefore happens here on first activation, because myScrollView was
        // still null then.
        if (MenuManager.Instance.tempBackStackObject != null)
        {
            myScrollView.scrollPosition = MenuManager.Instance.tempBackStackObject.getVector2(SCROLL_POSITION);
        }
    }

    private void OnEnable()
    {
        Valtelor.ValtelorAPI.SendAnalytic(Valtelor.AnalyticDefinedTags.MyProfile_Groups_Viewed);
        searchString = string.Empty;
        searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");

        nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
        nameStyle.alignment = TextAnchor.MiddleLeft;
        numberStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextXSmall"));
        numberStyle.alignment = TextAnchor.MiddleLeft;
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
        // Null on first activation, since Start has not yet assigned the scroll view.
        if (myScrollView != null)
        {
            myScrollView.scrollPosition = new Vector2(0, 0);
        }
        // There are three cases. With no back object but a forward object, the account and profile
        // info come from the forward object. With neither, the manager's userProfileId is used.
        // With a back object, the search text, account and scroll position are all restored.
        if (MenuManager.Instance.tempBackStackObject == null)
        {
            if (MenuManager.Instance.tempForwardStackObject != null)
            {
                var bakObj = MenuManager.Instance.tempForwardStackObject;
                userAccountId = bakObj.getString(ACCOUNT_ID);
                profileInfo = bakObj.getProfileInfoData(PROFILE_INFO);
            }
            else
            {
                userAccountId = MenuManager.Instance.userProfileId;
            }
        }
        else
        {
            Debug.Log("Response get bypassed because of on back");
            var backStackObject = MenuManager.Instance.tempBackStackObject;
            searchString = backStackObject.getString(SEARCHSTRING);
            userAccountId = backStackObject.getString(ACCOUNT_ID);
            if (myScrollView != null)
            {
                myScrollView.scrollPosition = backStackObject.getVector2(SCROLL_POSITION);
            }
        }
        // The logged-in account or an empty ID skips the profile lookup. Any other account loads
        // its profile into thisProfile.
        if (userAccountId.Equals(MenuManager.Instance.LoginAccountId.ToString()) || userAccountId.Equals(string.Empty))
        {
        }
        else
        {
            thisProfile = MenuManager.Instance.profiles.getProfile(userAccountId);
        }

        // Runs on every enable, including a return through back, so the list is always fetched
        // again.
        PerformGetGroups();
    }

    private void Update()
    {
    }

    private void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;

        // Window ids 1, 2 and 3 hold the banner, search bar and list. Id 1000 is the background,
        // which its callback pushes behind the others.
        GUI.Window(1, rect_TitleBar.GetRectAR(), BannerWindow, "Groups", GUI.skin.FindStyle("BannerWindow"));
        dummycontainerARRect = containerARRect.Duplicate();
        dummycontainerARRect.screenPosition += SearchBarDiff;
        dummycontainerARRect.rect.height -= searchARRect.rect.height;
        GUI.Window(2, searchARRect.GetRectAR(), SearchWindow, string.Empty, GUI.skin.FindStyle("BannerWindow"));
        GUI.Window(3, rect_ListView.GetRectAR(), drawList, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    private void drawList(int id)
    {
        GUI.depth--;

        rowRect = rect_ListView_Row.GetRectAR();
        underlineRect = rect_ListView_Row_Underline.GetRectAR();
        arrowRect = rect_ListView_Row_Arrow.GetRectAR();
        nameRect = rect_ListView_Row_Name.GetRectAR();
        numberRect = rect_ListView_Row_Number.GetRectAR();
        dividerTitleRect = dividerTitleARRect.GetRectAR();

        GUI.BeginGroup(rect_ListView_List.GetRectAR());

        // The scroll content height is itemCount times the row height; for example, 5 groups with
        // 80-pixel rows give 400 pixels. The search filter is not counted, so filtered content can
        // be taller than the rows actually drawn.
        int totalScrollLength = 0;
        if(respGroups != null)
        {
            totalScrollLength += respGroups.itemCount;
        }

        if (respGroups == null || respGroups.itemCount <= 0)
        {
            ShowZeroState();
        }
        else
        {   
            Rect viewRect = new Rect(0, 0, rowRect.width, totalScrollLength * rowRect.height);
            // The scroll position is kept on the ScrollableView so it can be saved to the stack
            // objects when leaving.
            myScrollView.scrollPosition = GUI.BeginScrollView(rect_ListView_List.GetRectAR(), myScrollView.scrollPosition, viewRect, GUIStyle.none, GUIStyle.none);
            drawGroups();
            GUI.EndScrollView();
        }
        GUI.EndGroup();
}

    /// <summary>
    /// Counts the connections whose display text contains the current search string, ignoring case.
    /// </summary>
    private int getLineCountForSection(ConnectionGetResponse connectionList)
    {
        var len = connectionList.getConnectionsCount();
        var cnt = 0;
        for (var i = 0; i < len; i++)
        {
            var aConnection = connectionList.getConnection(i);
            var conName = aConnection.getDisplay();
            if (!Contains(conName, searchString, StringComparison.OrdinalIgnoreCase))
                continue;
            cnt++;
        }
        return cnt;
    }

    private bool Contains(string str, string value, StringComparison comparisonType)
    {
        // An empty search string matches at index 0, so when the search is empty every row passes
        // the filter.
        return str.IndexOf(value, comparisonType) >= 0;
    }

    private void drawGroups()
    {
        if (respGroups != null)
        {
            if (respGroups.itemCount <= 0)
            {
                ShowZeroState();
            }
            else
            {
                // Loops over listResponse itself, not over itemCount.
                var cnt = respGroups.listResponse.Count;
                for (var i = 0; i < cnt; i++)
                {
                    var rowName = respGroups.listResponse[i].getName();
                    // A row is kept if its name matches or its connection count as text contains
                    // the search. For example, a search of "3" keeps a group with 13 users.
                    if (!Contains(rowName, searchString, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!Contains(respGroups.listResponse[i].getConnectionsCount().ToString(), searchString, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                    }
                    GUI.DrawTexture(underlineRect, underline);
                    GUI.DrawTexture(arrowRect, arrow);
                    GUI.Label(nameRect, rowName, nameStyle);
                    GUI.Label(numberRect, "Users: " + respGroups.listResponse[i].getConnectionsCount(), numberStyle);

                    GUI.DrawTexture(underlineRect, underline);
                    // A click only acts while myScrollView.selected is true.
                    if (GUI.Button(rowRect, empty, scrollViewDividerStyle) && myScrollView.selected)
                    {
                        Debug.Log("Clicked Group: " + rowName);
                        // Two objects are sent. The first saves this menu's search, scroll and
                        // account for the return. The second carries the group's name and a new
                        // list of its connections to GroupDetailMenu.
                        var frwdStack = new BackStackObject(TAG);
                        frwdStack.add(SEARCHSTRING, searchString);
                        frwdStack.add(SCROLL_POSITION, myScrollView.scrollPosition);
                        frwdStack.add(ACCOUNT_ID, userAccountId);

                        var backStack = new BackStackObject();
                        backStack.add(GroupDetailMenu.TITLE, respGroups.listResponse[i].getName());
                        backStack.add(GroupDetailMenu.CONNECTIONS, new List<ConnectionJacked>(respGroups.listResponse[i].connections));

                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Group_Previewed, respGroups.listResponse[i].connectionGroupId);
                        MenuManager.Instance.ActivateMenu<GroupDetailMenu>(true, frwdStack, backStack);
                    }
                    // Only rows that pass the filter move the rects down, so hidden rows leave no
                    // gaps.
                    stepDownByRowHeight();
                }
            }
        }
        else
        {
            ShowZeroState();
        }
    }

    private void ShowZeroState()
    {
        // GUILayout flexible spaces on every side center the label inside the current group.
        var label = "You haven't created any groups.\nPress the '+' button to begin adding groups!";
        GUIStyle labelStyle = MenuManager.Instance.menuSkin.FindStyle("MiddleCenterText");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(label, labelStyle);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void stepDownByRowHeight()
    {
        // Every row part moves by the row's height, so they all keep their offsets inside the row.
        rowRect.y += rowRect.height;
        underlineRect.y += rowRect.height;
        arrowRect.y += rowRect.height;
        nameRect.y += rowRect.height;
        numberRect.y += rowRect.height;
        dividerTitleRect.y += rowRect.height;
    }

    private void BackgroundWindow(int id)
    {
        GUI.depth--;
        // Sends the full-screen background behind the banner, search and list windows.
        GUI.BringWindowToBack(id);
    }

    private void BannerWindow(int id)
    {
        GUI.depth--;
        GUIStyle btnStyle = GUI.skin.FindStyle("NavButton");
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", btnStyle))
        {
            // Hides the loading dialog before going back, so one shown by the groups request does
            // not stay on screen.
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }
        if (GUI.Button(navButtonARRect.GetRectAR(addButtonPosition), "+", btnStyle))
        {
            // Saves the search, scroll and account under TAG before opening CreateGroupMenu.
            var backStack = new BackStackObject(TAG);
            backStack.add(SEARCHSTRING, searchString);
            backStack.add(SCROLL_POSITION, myScrollView.scrollPosition);
            backStack.add(ACCOUNT_ID, userAccountId);
            MenuManager.Instance.ActivateMenu<CreateGroupMenu>(true, backStack);
        }
    }

    private void SearchWindow(int id)
    {
        // Limited to 20 characters. drawGroups applies the filter live on every frame, so no
        // submit step is needed.
        searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);
        if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, GUI.skin.FindStyle("NavButton")))
        {
            // The search button clears the filter and does not run a search.
            searchString = string.Empty;
        }
    }

    private void PerformGetGroups()
    {
        var reqGroups = new Valtelor.GetGroupsRequest();
        // All handlers are attached before GetGroupsList is called, so the request's begin and end
        // show and hide the loading dialog.
        reqGroups.OnRequestBegin += new System.Action<Valtelor.APIRequest>((obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        });
        reqGroups.OnRequestEnd += new System.Action<Valtelor.APIRequest>((obj) =>
        {
            DialogManager.Instance.HideLoading(obj);
        });
        // Only completion stores data. Error, failure and invalid results each show an alert and
        // leave respGroups as it was.
        reqGroups.OnRequestCompletion += new Action<APIRequest>(getGroupsSuccess);
        reqGroups.OnRequestError += ServerDown;
        reqGroups.OnRequestFailed += new System.Action<Valtelor.APIRequest>((obj) =>
        {
            DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
        });
        reqGroups.OnRequestInvalid += new System.Action<Valtelor.APIRequest>((obj) =>
        {
            DialogManager.Instance.ShowAlert("Invalid Identifier", "Please ensure that you are logged in!");
        });

        reqGroups.ExternalData = new APILoadingData(true, true, true, "getting groups...");
        ValtelorAPI.GetGroupsList(reqGroups);
    }

    

    private void getGroupsSuccess(APIRequest request)
    {
        // The response is stored even when it is invalid. A null response leaves respGroups null,
        // which drawList shows as the empty state.
        respGroups = request.GetResponse<GetGroupsResponse>();

        if (respGroups != null && !respGroups.valid)
        {
            // Shows a dialog to the user and writes any server message only to the log.
            DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting groups.",null);
            if (respGroups.message.Length > 0)
            {
                Debug.Log(respGroups.message.ToString());
            }
        }
    }

    private void ServerDown(APIRequest request)
    {
        // Called through OnRequestError and shows a fixed alert without reading the request.
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }
}
