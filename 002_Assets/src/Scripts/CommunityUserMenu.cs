/*
 * Runs the community user search screen. The search button sends a paged user search to the
 * Valtelor API, the completion callback stores the returned connections, and the next Update
 * merges them into a shared result list with no duplicates. During each render the scroll viewer
 * calls DisplayUsers and DisplayEnd to draw up to showResultCount rows, then a footer button. That
 * button either reveals more cached rows or fetches the next server page. Rows offer an add-friend
 * action and open the profile menu, but only while the viewer reports a selection.
 */
using UnityEngine;
using Valtelor;
using System.Collections.Generic;
using LitJson;
using System.Linq;
using System.Xml.Serialization;
using System;

public class CommunityUserMenu : MonoBehaviour
{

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
    /// Per-frame copy of containerARRect, rebuilt in OnGUI and moved by SearchBarDiff to leave room
    /// for the search bar.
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

    /// <summary>
    /// Page and type of the most recent request; IsNewSearch compares against them, and
    /// DisplayEnd's load button asks for lastPage + 1.
    /// </summary>
    private int lastPage = 0;
    private int lastSearchType = 0;

    /// <summary>
    /// Results requested per page; also turns a page number into the server StartIndex.
    /// </summary>
    public int searchPageSize = 100;

    private string lastSearchString = string.Empty;
    /// <summary>
    /// How many extra rows each received batch, or each "show me more" click, reveals.
    /// </summary>
    public int showResultIncrement = 10;

    /// <summary>
    /// Cap on rows drawn by DisplayUsers; ResetSearch sets it back to 0.
    /// </summary>
    private int showResultCount = 0;
    private bool searchHasMoreResults = false;
    /// <summary>
    /// Static, so it is shared by all instances and kept while the menu is disabled; returning to
    /// the menu still shows the last results.
    /// </summary>
    private static List<Connection> searchResults = new List<Connection>();
    private static string searchString = string.Empty;

    public Vector2 SearchBarDiff;

    public Texture2D searchTexture;
    public Texture2D defaultDisplayImage;

    public Texture2D separatorTexture;

    private ConnectionGetResponse searchResponse;

    private void Awake()
    {
        // The component starts disabled, so Update and OnGUI run only after something enables it;
        // OnEnable then loads the styles.
        this.enabled = false;

    }

    /// <summary>
    /// Hand-off from the request completion callback to Update, which merges the batch on the next
    /// frame and clears this field so each batch is added once.
    /// </summary>
    private Connection[] responseData;

    public bool recentToggled = false;
    public bool downloadToggled = false;
    public bool likeToggled = false;

    // Use this for initialization
    void Start()
    {
        recentToggled = true;
        // Parents the viewer's scroll rect to the container and this menu's scroll rect to the
        // viewer's, so their positions are resolved through that chain.
        viewer.scrollARRect.parent = containerARRect;
        scrollARRect.parent = viewer.scrollARRect;

        // The viewer draws the rows and the footer buttons through these callbacks when Render is
        // called.
        viewer.onRenderList += DisplayUsers;
        viewer.onRenderListEnd += DisplayEnd;
    }

    // Update is called once per frame
    void Update()
    {
        if (responseData != null)
        {
            AddResults(new List<Connection>(responseData));
            responseData = null;
        }
        viewer.Update();
    }

    private void OnEnable()
    {


        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.CommunityUsersPreviewed);

        // Styles are looked up in the menu skin on every enable; the divider and play styles are
        // copied with new GUIStyle, so changes to them leave the skin's own instances untouched.
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        navButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("NavButtonToggled");
        imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");
        bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        actionBarWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
        searchBarStyle = MenuManager.Instance.menuSkin.FindStyle("SearchBar");
        titleStyle = MenuManager.Instance.menuSkin.FindStyle("Title");
        playButtonStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("PlayButton"));

        DialogManager.Instance.HideDialog("LoadingDialog");
    }

    private GUIStyle navButtonStyle;
    private GUIStyle navButtonToggledStyle;
    private GUIStyle imageStyle;
    private GUIStyle bannerWindowStyle;
    private GUIStyle containerWindowStyle;
    private GUIStyle actionBarWindowStyle;
    private GUIStyle searchBarStyle;
    private GUIStyle titleStyle;
    private GUIStyle playButtonStyle;

    private GUIStyle scrollViewDividerStyle;


    private void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;
        GUI.depth = 0;

        GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "the community", bannerWindowStyle);

        // Rebuilt from containerARRect on every OnGUI call, so the offset and height cut apply
        // once per frame instead of piling up. Example: a 600-high container with an 80-high
        // search bar gives a 520-high list window.
        dummycontainerARRect = containerARRect.Duplicate();
        dummycontainerARRect.screenPosition += SearchBarDiff;
        dummycontainerARRect.rect.height -= searchARRect.rect.height;

        GUI.Window(3, searchARRect.GetRectAR(), SearchWindow, string.Empty, bannerWindowStyle);

        GUI.Window(1, dummycontainerARRect.GetRectAR(), ContainerWindow, string.Empty, containerWindowStyle);

        GUI.Window(2, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);

        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));

    }

    void BackgroundWindow(int id)
    {
        GUI.depth = GUI.depth - 1;
        // Keeps the full-screen background window behind the banner, search, list and action bar
        // windows.
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        GUI.depth = GUI.depth - 1;

        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
        {
            // Any loading dialog still open is hidden before navigating back.
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }

        if (GUI.Button(navButtonARRect.GetRectAR(levelsButtonPosition), "levels", navButtonStyle))
        {
            // Switches to the community levels menu; the users button below is drawn toggled and
            // does nothing.
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityMenu, false);
        }

        if (GUI.Button(navButtonARRect.GetRectAR(usersButtonPosition), "users", navButtonToggledStyle))
        {
        }
    }

    void SearchWindow(int id)
    {
        // Input is limited to 20 characters.
        searchString = GUI.TextField(searchBarARRect.GetRectAR(), searchString, 20, searchBarStyle);

        if (GUI.Button(searchButtonARRect.GetRectAR(), searchTexture, navButtonStyle))
        {

            // Always asks for page 0, so IsNewSearch treats it as new and clears earlier results
            // even when the text is unchanged.
            SearchUsers(0, 0);

        }
    }

    void ContainerWindow(int id)
    {
        GUI.depth = GUI.depth - 1;
        viewer.Render();
    }

    void ActionBarWindow(int id)
    {
        // no action bar elements needed at this time
    }

    /// <summary>
    /// Returns paging state to its start values and empties the shared list; clearing responseData
    /// also drops a batch still waiting for Update.
    /// </summary>
    private void ResetSearch()
    {
        searchHasMoreResults = false;
        lastSearchString = string.Empty;
        lastPage = 0;
        lastSearchType = 0;
        showResultCount = 0;
        responseData = null;
        searchResults.Clear();
    }

    private void SendSearchAnalytic(Valtelor.APIRequest request)
    {
        Valtelor.ValtelorAPI.SendAnalytic(Valtelor.AnalyticDefinedTags.CommunityUsers_Searched);
    }

    /// <summary>
    /// Only a later page (page above 0) of the same text and type continues a search. Example:
    /// after "bob", type 0, a call with "bob", type 0, page 1 gives false and keeps results; "bob"
    /// at page 0 or "bobby" at page 1 gives true.
    /// </summary>
    private bool IsNewSearch(int page, string search, int type)
    {
        bool result = true;

        if (search.Equals(lastSearchString) && type == lastSearchType && page != 0)
        {
            result = false;
        }
        return result;
    }

    private void SearchUsers(int page, int type)
    {
        if (IsNewSearch(page, searchString, type))
        {
            ResetSearch();
        }

        // Recorded after the reset check, so the next call compares against this request.
        lastSearchString = searchString;
        lastPage = page;
        lastSearchType = type;


        SearchUsersRequest searchUsers = new SearchUsersRequest();

        searchUsers.ResultsPerPage = searchPageSize;
        searchUsers.SearchString = searchString;
        // Page number converted to a result offset: with 100 per page, page 2 starts at 200.
        searchUsers.StartIndex = page * searchPageSize;

        searchUsers.ExternalData = new APILoadingData(true, true, true, "finding users...");
        // The loading dialog is shown at begin and hidden at end; the search analytic fires when
        // the request begins.
        searchUsers.OnRequestBegin += DialogManager.Instance.ShowLoading;
        searchUsers.OnRequestBegin += SendSearchAnalytic;
        searchUsers.OnRequestEnd += DialogManager.Instance.HideLoading;

        searchUsers.OnRequestFailed += new Action<APIRequest>(
            (APIRequest obj) =>
            {
                DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
            }
        );

        searchUsers.OnRequestInvalid += new Action<APIRequest>(
            (APIRequest obj) =>
            {
                DialogManager.Instance.ShowAlert("Invalid Search", "Some of your search criteria is invalid. Please try again!");
            }
        );

        searchUsers.OnRequestError += new Action<APIRequest>(ServerDown);
        searchUsers.OnRequestCompletion += PerformSearch;

        ValtelorAPI.SearchUsers(searchUsers);
    }

    private void ServerDown(APIRequest request)
    {
        DialogManager.Instance.ShowAlert("Server Unavailable");
    }

    private void PerformSearch(APIRequest request)
    {
        searchResponse = request.GetResponse<ConnectionGetResponse>();

        // A null response is ignored and leaves results and flags unchanged.
        if (searchResponse != null)
        {
            if (searchResponse.valid)
            {
                // Stored rather than merged here; Update performs the merge on the next frame.
                responseData = searchResponse.connections.ToArray();
                searchHasMoreResults = searchResponse.hasMoreResults;
            }
            else
            {
                // An invalid response stops further paging, so DisplayEnd offers no load button;
                // the server message is shown only when it is not empty.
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

    /// <summary>
    /// Appends each connection whose connectionAccountId is not yet in searchResults, so
    /// overlapping pages add no duplicate rows. showResultCount grows by showResultIncrement per
    /// batch even if every entry was a duplicate. Example: with increment 10, the first batch moves
    /// it from 0 to 10.
    /// </summary>
    private void AddResults(List<Connection> newResults)
    {
        Debug.LogWarning(string.Format("community users search returned {0} results", newResults.Count));
        foreach (Connection newResult in newResults)
        {
            Debug.Log(newResult.connectionId);

            int j = searchResults.FindIndex(delegate(Connection obj)
            {
                return obj.connectionAccountId.Equals(newResult.connectionAccountId);
            });
            if (j < 0)
            {
                searchResults.Add(newResult);
            }
        }
        showResultCount += showResultIncrement;
    }



    private void ShowZeroState()
    {
        // Shown when there are no results, centred by flexible space on both axes.
        string message = "Wanna find someone?\nStart searching to make a connection!";

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(message, titleStyle);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void DisplayUsers()
    {

        if (searchResults.Count == 0)
        {
            ShowZeroState();
            return;
        }

        Rect imageRect = profileImageARRect.GetRectAR();
        Rect actionButtonRect = profileActionButtonARRect.GetRectAR();

        // Loops over a copy, so changes to the shared list during this pass don't disturb the
        // loop.
        List<Connection> connections = new List<Connection>(searchResults);

        // Indices past the end are skipped, and entries with an empty display name are skipped but
        // still use up a slot. Example: a count of 10 that includes 3 unnamed entries draws 7
        // rows.
        for (int i = 0; i < showResultCount; i++)
        {
            if (i >= connections.Count)
                continue;

            Connection connection = connections[i];

            if (String.IsNullOrEmpty(connection.display))
                continue;

            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));

            ImageAsset imageAsset = MenuManager.Instance.caches.GetAsset("ProfileImages", connection.getProfileImage());

            GUILayout.Label(imageAsset.GetImage(), imageStyle, GUILayout.Width(imageRect.width), GUILayout.Height(imageRect.height));

            GUILayout.Label(String.Format("{0}", connection.display), titleStyle);

            GUILayout.FlexibleSpace();

            // Action column, checked in order: friended label, pending label, else an add button.
            if (connection.isFriend)
            {
                GUILayout.Label("friended", playButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height));
            }
            else if (connection.isFriendRequestPending)
            {
                GUILayout.Label("pending", navButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height));
            }
            else if (GUILayout.Button("add", navButtonStyle, GUILayout.Width(actionButtonRect.width), GUILayout.Height(actionButtonRect.height)))
            {
                // The click acts only while the viewer reports selected.
                if (viewer.selected)
                    performRequestFriend(connection);
            }

            GUILayout.EndHorizontal();

            GUILayout.Label(separatorTexture, GUIStyle.none, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));

            GUILayout.EndVertical();

            // Rect of the whole row just laid out; the button drawn over it with the divider style
            // makes the entire row open the profile.
            Rect viewRect = GUILayoutUtility.GetLastRect();

            if (GUI.Button(viewRect, string.Empty, scrollViewDividerStyle))
            {
                if (viewer.selected)
                {
                    // open profile page
                    MenuManager.Instance.userProfileId = connection.getConnectionAccountId();

                    MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu, true);
                }
            }

        }
    }

    /// <summary>
    /// Picks the footer button. While cached rows are still hidden, it reveals showResultIncrement
    /// more without a request; once all are shown and the server reported more, it requests the
    /// next page of the same search. Example: with 25 cached and a count of 20, "show me more" sets
    /// 30; then, if hasMoreResults, "load me more" requests lastPage + 1.
    /// </summary>
    private void DisplayEnd()
    {
        float listButtonHeight = listButtonARRect.GetRectAR().height;

        List<Connection> connections = new List<Connection>(searchResults);

        if (connections.Count != 0)
        {
            if (showResultCount < connections.Count)
            {
                if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(listButtonHeight)))
                {
                    showResultCount += showResultIncrement;
                }
            }
            else if (searchHasMoreResults)
            {
                if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(listButtonHeight)))
                {
                    SearchUsers(lastPage + 1, lastSearchType);
                }
            }
        }
    }

    private void ImageFail(Valtelor.APIRequest request)
    {
        LevelResponse levelResponse = request.InternalData as LevelResponse;
    }

    private void FileUnavailable(Valtelor.APIRequest request)
    {
        DialogManager.Instance.ShowAlert("Level Unavailable", "Please try again later.");
    }


    #region Request Friend

    /// <summary>
    /// Sends a friend request for the row's account, with the id string parsed by long.Parse, which
    /// throws on a non-numeric id. The Connection is put in InternalData so onRequestFriendSuccess
    /// can flag the same object that searchResults holds. The analytic is sent once the request is
    /// issued, whatever its outcome.
    /// </summary>
    public void performRequestFriend(Connection result)
    {
        RequestFriendRequest requestFriend = new RequestFriendRequest(long.Parse(result.getConnectionAccountId()));
        requestFriend.InternalData = result;

        requestFriend.OnRequestBegin += new Action<APIRequest>((APIRequest obj) => { DialogManager.Instance.ShowLoading(obj); });
        requestFriend.OnRequestEnd += new Action<APIRequest>((APIRequest obj) => { DialogManager.Instance.HideLoading(obj); });
        requestFriend.OnRequestCompletion += onRequestFriendSuccess;
        requestFriend.OnRequestError += onRequestFriendFailure;
        requestFriend.ExternalData = new APILoadingData(true, true, false, "Requesting user as friend...");

        ValtelorAPI.RequestFriend(requestFriend);

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend);
    }

    /// <summary>
    /// On a valid response the connection is flagged pending, so its row shows "pending" on the
    /// next draw. An invalid response shows a timed apology, logs any server message and sends the
    /// failure analytic. A null response does nothing.
    /// </summary>
    public void onRequestFriendSuccess(APIRequest obj)
    {
        DefaultGSONResponse response = obj.GetResponse<DefaultGSONResponse>();

        if (response != null)
        {
            if (response.valid)
            {
                ((Connection)obj.InternalData).isFriendRequestPending = true;

                DialogManager.Instance.ShowTimedDialog(2, "Successfully requested friend.");

                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Success);
            }
            else
            {
                DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.");

                if (response.message != null && response.message.Length > 0)
                {
                    Debug.Log(response.message.ToString());
                }

                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
            }
        }
    }

    /// <summary>
    /// Error callback: the same timed message and failure analytic as an invalid response, with the
    /// connection left unchanged.
    /// </summary>
    public void onRequestFriendFailure(APIRequest obj)
    {
        DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.");

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
    }

    #endregion

}
