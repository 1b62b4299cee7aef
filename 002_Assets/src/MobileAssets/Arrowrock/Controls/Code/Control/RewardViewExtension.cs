/*
 * Shows the player's reward offers in a scrolling immediate-mode GUI list, under three collapsible
 * section headers, filtered by a search string. Refresh sends a wallet request, and its completion
 * callback stores the offers in responseData. Update then copies them into displayData and
 * rebuilds the section lists. On each GUI pass the scroll viewer calls RenderRewardsBegin,
 * RenderRewards and RenderRewardsEnd in that order: Begin snapshots the row rectangles, opens a
 * GUI group and sizes the scroll content, and every header or row drawn moves the shared
 * rectangles down one row height. Tapping a row opens a detail menu, while its quit icon asks for
 * confirmation, sends a discard request and then refreshes.
 */
using UnityEngine;
using System.Collections.Generic;
using Valtelor;

[RequireComponent(typeof(ScrollViewWindowLayout))]
public class RewardViewExtension : MonoBehaviour
{
    /// <summary>
    /// Fetched in Start; its scroll viewer calls the three render callbacks that draw this list.
    /// </summary>
    ScrollViewWindowLayout scrollViewWindow;
    LocalSearchBarLayout search;

    /// <summary>
    /// Layout rectangles in the 800x480 design space; InitRects chains them into a parent hierarchy
    /// so each resolves relative to its parent.
    /// </summary>
    public ARRect rect_root;
    public ARRect rect_ListView;
    public ARRect rect_ListView_List;
    public ARRect rect_Row;
    public ARRect rect_Row_Pic;
    public ARRect rect_Row_Name;
    public ARRect rect_Row_Description;
    public ARRect rect_Row_Expand;
    public ARRect rect_Row_Quit;
    public ARRect rect_Row_Status;
    public ARRect rect_Row_Underline;

    /// <summary>
    /// Working copies of the row-part rectangles: RenderRewardsBegin resets them each pass and
    /// stepDownByRowHeight advances them, so during drawing they hold the current row's position.
    /// </summary>
    Rect rowRect;
    Rect picRect;
    Rect underlineRect;
    Rect expandRect;
    Rect quitRect;
    Rect statusRect;
    Rect titleRect;
    Rect descriptionRect;
    Rect dividerTitleRect;

    public ARRect dividerTitleARRect;
    public Vector2 dividerTitlePosition;

    public GUIStyle profilePicStyle;
    GUIStyle searchBarStyle;
    GUIStyle middleCenterText;

    public Texture2D quit;
    Texture2D status;
    public Texture2D activeMission;
    public Texture2D updatedMission;
    public Texture2D acceptedMission;
    public Texture2D pendingMission;

    public Texture2D underline;
    public Texture2D empty;
    public Texture2D arrowDownForDivider;
    public Texture2D arrowUpForDivider;

    /// <summary>
    /// GenerateRewardLists puts every offer into activeRewards; the three lists are drawn in the
    /// order active, pending, completed.
    /// </summary>
    List<OfferData> activeRewards = new List<OfferData>();
    List<OfferData> pendingMissions = new List<OfferData>();
    List<OfferData> completedMissions = new List<OfferData>();

    /// <summary>
    /// Set once the lists are built and cleared on disable, so OnEnable rebuilds from displayData
    /// when re-enabled.
    /// </summary>
    bool initialized;
    bool refresh;
    /// <summary>
    /// Keeps Refresh from starting a second wallet request while one is outstanding; cleared on
    /// completion and on disable.
    /// </summary>
    bool refreshing;
    /// <summary>
    /// Handoff from the request callback to Update; non-null means new offers are waiting to be
    /// shown.
    /// </summary>
    List<OfferData> responseData;

    /// <summary>
    /// Toggled by header taps; a collapsed section adds only its header row to the scroll height.
    /// </summary>
    bool expandedActive = true;
    bool expandedPending = true;
    bool expandedCompleted = true;

    GUIStyle emptyStyle = new GUIStyle();
    GUIStyle nameStyle = new GUIStyle();
    GUIStyle cellStyle = new GUIStyle();
    /// <summary>
    /// Static, so it is shared by every instance; Update copies it from the search bar, and the row
    /// counting and drawing both filter by it so they agree.
    /// </summary>
    static private string searchString = string.Empty;

    List<OfferData> displayData = new List<OfferData>();

    void OnEnable()
    {
        // Rebuilds from whatever displayData holds from an earlier response before the new request
        // returns.
        if(!initialized && MenuManager.Instance != null)
        {
            ClearRewards();
            GenerateRewardLists();
        }

        // OnEnable runs before Start, so on first enable this request sets refreshing and the
        // Refresh in Start is skipped until it completes.
        Refresh();
    }

    void OnDisable()
    {
        // Lets the next enable rebuild the lists and send a new request even if the pending one
        // never completes; the loading dialog it may have shown is hidden.
        initialized = false;
        refreshing = false;

        DialogManager.Instance.HideDialog<LoadingDialog>();
    }

    void Start()
    {
        scrollViewWindow = GetComponent<ScrollViewWindowLayout>();
        search = GetComponent<LocalSearchBarLayout>();

        // Hooks drawing into the scroll viewer; without these the list renders nothing.
        scrollViewWindow.scrollViewer.OnRenderListBegin = RenderRewardsBegin;
        scrollViewWindow.scrollViewer.OnRenderList = RenderRewards;
        scrollViewWindow.scrollViewer.OnRenderListEnd = RenderRewardsEnd;

        InitRects();
        // Needs MenuManager.Instance.menuSkin to exist when Start runs.
        InitStyles();

        search.searchBar.MaxCharacters = 20;

        Refresh();
    }

    void InitRects()
    {    
         // Chain is root, list view, list, row, then row parts; ARM.GetRectAR resolves parents
         // recursively, so each part lands relative to the row.
         rect_ListView.parent = rect_root;
         rect_ListView_List.parent = rect_ListView;
         rect_Row.parent = rect_ListView_List;
         rect_Row_Pic.parent = rect_Row;
         rect_Row_Name.parent = rect_Row;
         rect_Row_Expand.parent = rect_Row;
         rect_Row_Quit.parent = rect_Row;
         rect_Row_Status.parent = rect_Row;
         rect_Row_Underline.parent = rect_Row;
         rect_Row_Description.parent = rect_Row;
         dividerTitleARRect.parent = rect_Row;

         scrollViewWindow.window.layoutRect = rect_ListView;
         scrollViewWindow.scrollViewer.layoutRect = rect_ListView_List;
    }

    void InitStyles() 
    {
        middleCenterText = MenuManager.Instance.menuSkin.FindStyle("PrimaryTextSmall");
        // Copied so changing the alignment does not alter the shared skin style; middleCenterText
        // uses the skin style directly.
        nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        nameStyle.alignment = TextAnchor.UpperLeft;

        cellStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
    }

    void Update() 
    {
        if(responseData != null)
        {
            // Copying and then nulling the field means each response is processed only once.
            displayData = new List<OfferData>(responseData);
            responseData = null;

            // Clear comes first because GenerateRewardLists appends.
            ClearRewards();
            GenerateRewardLists();
        }

        if(refresh)
        {
            refresh = false;

            ClearRewards();
            GenerateRewardLists();
        }

        searchString = search.SearchString;
    }

    void ClearRewards()
    {
        activeRewards.Clear();
        pendingMissions.Clear();
        completedMissions.Clear();    
    }

    /// <summary>
    /// Appends every displayData offer to activeRewards, so it must follow ClearRewards or offers
    /// repeat.
    /// </summary>
    void GenerateRewardLists()
    {
        foreach(var offer in displayData)
        {
            activeRewards.Add(offer);
        }

        initialized = true;
    }
    
    public void RenderRewardsBegin(){
        
        rowRect = rect_Row.GetRectAR();
        picRect = rect_Row_Pic.GetRectAR();
        underlineRect = rect_Row_Underline.GetRectAR();
        expandRect = rect_Row_Expand.GetRectAR();
        quitRect = rect_Row_Quit.GetRectAR();
        statusRect = rect_Row_Status.GetRectAR();
        titleRect = rect_Row_Name.GetRectAR();
        descriptionRect = rect_Row_Description.GetRectAR();
        dividerTitleRect = dividerTitleARRect.GetRectAR();
        
        // Later GUI calls are relative to the list rectangle until RenderRewardsEnd closes this
        // group.
        GUI.BeginGroup(rect_ListView_List.GetRectAR());

        // Each section adds one header row even when empty, plus its matching rows when expanded.
        // Example: 5 active offers with 3 matching the search, an expanded empty pending section
        // and a collapsed completed one give 3+1 + 0+1 + 1 = 6 rows of content height.
        int rowCount=0;
        if(activeRewards != null)
        {
            if(expandedActive){
                rowCount += getLineCountForSection(activeRewards);
            }
            rowCount += 1;
        }
        
        if(pendingMissions != null)
        {
            if(expandedPending){
                rowCount += getLineCountForSection(pendingMissions);
            }
            rowCount += 1;
        }
        
        if(completedMissions != null)
        {
            if(expandedCompleted){
                rowCount += getLineCountForSection(completedMissions);
            }
            rowCount += 1;
        }

        scrollViewWindow.scrollViewer.viewer.scrollViewARRect = new Rect(0,0,rowRect.width,rowCount*rowRect.height);
    }

    public void RenderRewards(){

        RenderActiveRewards();
        RenderPendingMissions();
        RenderCompletedMissions();
    }

    public void RenderRewardsEnd(){

        GUI.EndGroup();
    }

    void RenderActiveRewards(){
        
        // The header button spans the whole row and toggles the section only when the scroll
        // viewer reports selected.
        if (GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
            expandedActive = !expandedActive;
        
        if(activeRewards != null)
        {
            GUI.Label(dividerTitleRect, "Active (" + activeRewards.Count + ")", middleCenterText);
        }
        else
        {
            GUI.Label(dividerTitleRect, "Active (0)", middleCenterText);
        }

        GUI.DrawTexture(underlineRect, underline);
        
        if(expandedActive)
            GUI.DrawTexture(expandRect, arrowDownForDivider);
        else
            GUI.DrawTexture(expandRect, arrowUpForDivider);

        // Moves below the header before drawing rows; each section starts where the previous one
        // ended.
        stepDownByRowHeight();

        if(expandedActive && activeRewards != null && activeRewards.Count != 0){
            DrawRewards(activeRewards);
        }
    }

    void RenderPendingMissions(){
        
        if (GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
            expandedPending = !expandedPending;
        
        
        if(pendingMissions != null)
        {
            GUI.Label(dividerTitleRect, "Pending (" + pendingMissions.Count + ")", middleCenterText);
        }
        else
        {
            GUI.Label(dividerTitleRect, "Pending (0)", middleCenterText);
        }

        GUI.DrawTexture(underlineRect, underline);
        
        if(expandedPending)
            GUI.DrawTexture(expandRect, arrowDownForDivider);
        else
            GUI.DrawTexture(expandRect, arrowUpForDivider);

        stepDownByRowHeight();

        if(expandedPending && pendingMissions != null && pendingMissions.Count != 0){
            DrawRewards(pendingMissions);
        }
    }
    
    void RenderCompletedMissions(){
        
        if (GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
            expandedCompleted = !expandedCompleted;
        
        if(completedMissions != null)
        {
            GUI.Label(dividerTitleRect, "Completed (" + completedMissions.Count + ")", middleCenterText);
        }
        else
        {
            GUI.Label(dividerTitleRect, "Completed (0)", middleCenterText);
        }
        
        GUI.DrawTexture(underlineRect, underline);
        
        if(expandedCompleted)
            GUI.DrawTexture(expandRect, arrowDownForDivider);
        else
            GUI.DrawTexture(expandRect, arrowUpForDivider);
        
        stepDownByRowHeight();
        
        if(expandedCompleted && completedMissions != null && completedMissions.Count != 0){
            DrawRewards(completedMissions);
        }
    }

    /// <summary>
    /// Skips rows with an empty title or no search match, by the same test as
    /// getLineCountForSection; skipped rows do not step down, so no gaps appear.
    /// </summary>
    void DrawRewards(List<OfferData> rewards)
    {
        if(rewards == null)
            return;

        int rewardCount = rewards.Count;

        for(int rewardIndex = 0; rewardIndex < rewardCount; rewardIndex++)
        {
            var reward = rewards[rewardIndex];
            string rewardName = reward.title;

            if(string.IsNullOrEmpty(rewardName))
                continue;

            if(!(Contains(rewardName, searchString, System.StringComparison.OrdinalIgnoreCase)))
                continue;

            ImageAsset rewardImg = MenuManager.Instance.caches.GetAsset("RewardImages", reward.image);

            // While the pointer is over the quit icon, the row-wide button is not drawn, so a tap
            // there reaches only the quit button.
            bool isQuit = quitRect.Contains(Event.current.mousePosition);
            if(!isQuit)
            {
                if(GUI.Button(rowRect, string.Empty, cellStyle) && scrollViewWindow.scrollViewer.viewer.selected)
                    RewardPreview(reward);
            }

            GUI.DrawTexture(picRect, rewardImg.GetImage(), ScaleMode.ScaleToFit);
            GUI.Label(titleRect, rewardName, nameStyle);
            GUI.Label(descriptionRect, reward.reward.subTitle, nameStyle);

            if(GUI.Button(quitRect, string.Empty, GUIStyle.none) && scrollViewWindow.scrollViewer.viewer.selected){
             // Only a "discard" answer sends the discard request; "keep" does nothing.
             DialogManager.Instance.ShowConfirm( delegate(bool ok)
                  {
                        if (ok)
                              RewardDiscard(reward);
                  }, "Confirm", "Would you like to discard this offer?", false, "discard", "keep");
            }
            GUI.DrawTexture(quitRect, quit);

            // Every row uses the activeMission texture as its status icon; tapping it opens the
            // same preview as the row.
            status = activeMission;
            if(GUI.Button(statusRect, string.Empty, GUIStyle.none) && scrollViewWindow.scrollViewer.viewer.selected)
                RewardPreview(reward);

            GUI.DrawTexture(statusRect, status);

            GUI.DrawTexture(underlineRect, underline);

            stepDownByRowHeight();
        }
    }
    
    void RewardPreview(OfferData offer)
    {
        // The offer is passed through a static field that must be set before the menu is
        // activated.
        RewardsDetailMenu.offer = offer;
        MenuManager.Instance.ActivateMenu("RewardsDetailMenu", true, (BackStackObject)null);
    }

    void RewardDiscard(OfferData offer)
    {
        // The transaction id identifies the offer to discard, and InternalData carries the offer
        // back to RemoveOfferComplete.
        OffertDiscardRequest request = new OffertDiscardRequest();
        request.TransactionId = offer.transactionId;
        request.ExternalData = new APILoadingData(true, true, true, "discarding offer...");
        request.InternalData = offer;
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += RemoveOfferComplete;
        APIHandler.Instance.MakeAPIRequest(request);
    }

    void RewardRedeem(OfferData offer)
    {

    }
    
    void MissionStatusCheck(DefaultMission mission)
    {
       
    }

    /// <summary>
    /// Counts only rows DrawRewards will draw, so the scroll height matches the content.
    /// </summary>
    int getLineCountForSection(List<OfferData> reward)
    {
        int rewardCount = reward.Count;

        int numConformingRows = 0;
        for(int rewardIndex = 0; rewardIndex < rewardCount; rewardIndex++)
        {
            var rewards = reward[rewardIndex];
            string rewardName = rewards.title;

            if(string.IsNullOrEmpty(rewardName))
                continue;

            if(!(Contains(rewardName, searchString, System.StringComparison.OrdinalIgnoreCase)))
                continue;

            numConformingRows++;
        }

        return numConformingRows;
    }
    
    bool Contains(string str, string value, System.StringComparison comparisonType) {
        // Ordinal and case-insensitive; an empty search string matches every title because IndexOf
        // returns 0 for it.
        return str.IndexOf(value, comparisonType) >= 0;
    }

    void stepDownByRowHeight()
    {
        // Every part moves by the row height, so all parts keep their offsets within the row.
        rowRect.y += rowRect.height;
        picRect.y += rowRect.height;
        underlineRect.y += rowRect.height;
        expandRect.y += rowRect.height;
        quitRect.y += rowRect.height;
        statusRect.y += rowRect.height;
        titleRect.y += rowRect.height;
        descriptionRect.y += rowRect.height;
        dividerTitleRect.y += rowRect.height;
    }

    void Refresh()
    {
        if(!refreshing)
        {
            refreshing = true;


            GetWalletRequest request = new GetWalletRequest();
            request.ExternalData = new APILoadingData(true, true, true, "checking wallet...");
            request.OnRequestBegin += DialogManager.Instance.ShowLoading;
            request.OnRequestEnd += DialogManager.Instance.HideLoading;
            request.OnRequestCompletion += WalletRequestComplete;
            APIHandler.Instance.MakeAPIRequest(request);
        }
    }

    void WalletRequestComplete(APIRequest request)
    {
        // Only a valid response with a non-null offers list replaces the data; otherwise the
        // current list stays.
        WalletResponse response = request.GetResponse<WalletResponse>();

        if(response != null)
        {
            if(response.valid)
            {
                if(response.offers != null)
                {
                    responseData = new List<OfferData>();

                    foreach(OfferResponse offer in response.offers) {
                        responseData.Add((OfferData)offer);
                    }
                }
            }
            else
            {
            }
        }
        else
        {
        }

        // Cleared on every outcome so a later Refresh can run.
        refreshing = false;
    }

    void RemoveOfferComplete(APIRequest request)
    {
        // Removes the offer stored as InternalData at once; the refreshed wallet response then
        // rebuilds the lists.
        activeRewards.Remove(request.GetInternalData<OfferData>());
        Refresh();
    }
}
