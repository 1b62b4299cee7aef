/*
 * Builds a three-section mission list (active, pending and completed) from the current profile's
 * missions. It draws the list as immediate-mode GUI rows inside a scroll view supplied by the
 * ScrollViewWindowLayout on the same GameObject. The scroll viewer calls RenderMissionsBegin,
 * RenderMissions and RenderMissionsEnd on each GUI pass: Begin caches the row rects and sizes the
 * scroll content, and each drawn row moves those shared rects down with stepDownByRowHeight.
 * Server calls for updates, quitting and accepting finish by setting refresh, so Update clears and
 * regenerates the lists on the next frame. Rows are filtered by a static search string that Update
 * copies from LocalSearchBarLayout every frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using Valtelor;

[RequireComponent( typeof(ScrollViewWindowLayout))]
public class MissionViewExtension : MonoBehaviour
{
    /// <summary>
    /// Both are fetched from this GameObject in Start; only ScrollViewWindowLayout is listed in
    /// RequireComponent, so the search bar has to be added separately.
    /// </summary>
    private ScrollViewWindowLayout scrollViewWindow;
    private LocalSearchBarLayout search;

    /// <summary>
    /// GenerateMissionLists rebuilds each list from the profile by appending only, so ClearMissions
    /// must run before it.
    /// </summary>
    private List<DefaultMission> activeMissions = new List<DefaultMission>();
    private List<DefaultMission> pendingMissions = new List<DefaultMission>();
    private List<DefaultMission> completedMissions = new List<DefaultMission>();
    /// <summary>
    /// Each section has an expanded flag that a tap on its header toggles; a collapsed section
    /// takes up only its header row.
    /// </summary>
    private bool expandedActive = true;
    private bool expandedPending = true;
    private bool expandedCompleted = true;

	// Required GUI Rects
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
	/// These are working copies taken from the ARRects at the start of each render pass and shifted
	/// down one row at a time while drawing. They are in the coordinates of the group begun on
	/// rect_ListView_List.
	/// </summary>
	private Rect rowRect;
	private Rect picRect;
	private Rect underlineRect;
	private Rect expandRect;
	private Rect quitRect;
	private Rect statusRect;
	private Rect titleRect;
	private Rect descriptionRect;
	private Rect dividerTitleRect;
	public ARRect dividerTitleARRect;
	public Vector2 dividerTitlePosition;
	
	// Style Variables
	private GUIStyle emptyStyle = new GUIStyle();
	public GUIStyle profilePicStyle;
	private GUIStyle nameStyle = new GUIStyle();
	private GUIStyle searchBarStyle;
	private GUIStyle middleCenterText;
	private GUIStyle scrollViewDividerStyle;
	
	// Textures
	public Texture2D quit;
	private Texture2D status;
	public Texture2D activeMission;
	public Texture2D updatedMission;
	public Texture2D acceptedMission;
	public Texture2D pendingMission;
	public Texture2D underline;
	public Texture2D empty;	
	public Texture2D arrowDownForDivider;
	public Texture2D arrowUpForDivider;

	/// <summary>
	/// OnDisable clears initialized and GenerateMissionLists sets it. Server callbacks set refresh
	/// to ask Update for a rebuild. started lets OnEnable skip the fetch until Start has run once.
	/// </summary>
	private bool initialized = false;
	private bool refresh = false;
	private bool started = false;

	
	/// <summary>
	/// The search string is static, so every instance shares it; Update overwrites it each frame,
	/// and both the row count and the drawn rows filter with it.
	/// </summary>
	static String searchString = String.Empty;


    /// <summary>
    /// Unity runs OnEnable before Start on the first activation, so started is still false here and
    /// Start sends the first analytic and fetch; later re-enables send them here. The lists are
    /// rebuilt here only when a MenuManager instance exists.
    /// </summary>
    private void OnEnable()
    {
        if (!initialized && MenuManager.Instance != null)
        {
            ClearMissions();
            GenerateMissionLists();
        }
        if (started)
        {
            // analytic - title - mymissions
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyMissions_Viewed);

            // Call server for mission updates only after initialized
            GetMissions();
        }
    }


	private void OnDisable()
	{
		// Clearing initialized forces a fresh GenerateMissionLists on the next enable or Update.
		initialized = false;
        DialogManager.Instance.HideDialog<LoadingDialog>();
	}
	
	
	/// <summary>
	/// Hooks the three render callbacks into the scroll viewer, builds the lists if needed, links
	/// the rect hierarchy and copies the styles, then records that Start has run.
	/// </summary>
	private void Start()
    {

		scrollViewWindow = GetComponent<ScrollViewWindowLayout>();
        search = GetComponent<LocalSearchBarLayout>();

		// Register the render ticks
		scrollViewWindow.scrollViewer.OnRenderListBegin = RenderMissionsBegin;
		scrollViewWindow.scrollViewer.OnRenderList = RenderMissions;
		scrollViewWindow.scrollViewer.OnRenderListEnd = RenderMissionsEnd;

        if (!initialized)
        {
            ClearMissions();
            GenerateMissionLists();
        }

		InitRects();
		InitStyles();

        search.searchBar.MaxCharacters = 20;

        // Signal that start has been called
        started = true;

        if (started)
        {
            // analytic - title - mymissions
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyMissions_Viewed);

            // Call server for mission updates only after initialized
            GetMissions();
        }
	}
	
	
	
	/// <summary>
	/// Chains the ARRect parents root -&gt; list view -&gt; list -&gt; row, so each row element,
	/// including the section title, is placed relative to the row rect. The window and the scroll
	/// viewer then lay out with the two list-view rects.
	/// </summary>
	private void InitRects()
    {
		// Let rect_ListView share what belongs to rect_root
		rect_ListView.parent = rect_root;
		
		// Let rect_ListView_List share what belongs to rect_ListView
		rect_ListView_List.parent = rect_ListView;
		
		// Window List Rows
		rect_Row.parent = rect_ListView_List;
		rect_Row_Pic.parent = rect_Row;
		rect_Row_Name.parent = rect_Row;
		rect_Row_Expand.parent = rect_Row;
		rect_Row_Quit.parent = rect_Row;
		rect_Row_Status.parent = rect_Row;
		rect_Row_Underline.parent = rect_Row;		
		rect_Row_Description.parent = rect_Row;
		dividerTitleARRect.parent = rect_Row;
		
		// Update the window to use layoutRect
		scrollViewWindow.window.layoutRect = rect_ListView;
		scrollViewWindow.scrollViewer.layoutRect = rect_ListView_List;
	}
	
	
	
	private void InitStyles()
    {
        // Styles are copied from the menu skin, so changing the alignment below leaves the skin's
        // shared style untouched.
        middleCenterText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("PrimaryTextSmall"));
        
        nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        nameStyle.alignment = TextAnchor.UpperLeft;
        
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
	}
	
	
	
	// Update is called once per frame
	private void Update()
    {
        // Rebuilds whenever initialized is false, for example when OnEnable found no MenuManager
        // instance.
        if (!initialized)
        {
            ClearMissions();
            GenerateMissionLists();
        }
		
		// Ensure there's no stale data in the lists
		if (refresh)
        {
			refresh = false;
            // Server callbacks only set refresh, so the lists change here in Update and never
            // while a GUI pass is iterating over them.
            ClearMissions();
            GenerateMissionLists();
		}
		
		// Get the search string
		MissionViewExtension.searchString = search.SearchString;
	}

	#region getting data from server
    /// <summary>
    /// Fetches mission updates with a loading dialog shown while the request runs. On completion,
    /// MissionUpdateSuccess parses the response into the profile and flags a rebuild.
    /// </summary>
    private void GetMissions()
    {
        MissionUpdateRequest request = new MissionUpdateRequest();
        request.ExternalData = new APILoadingData(true, true, true, "getting updates...");
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestBegin += delegate(APIRequest obj) { };
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += MissionUpdateSuccess;
        APIHandler.Instance.MakeAPIRequest(request);
    }

    private void MissionUpdateSuccess(APIRequest obj)
    {
        // A null AppResponse means the body could not be read as one, and the user gets a generic
        // alert; an invalid response shows the server's message instead.
        AppResponse response = obj.GetResponse<AppResponse>();
        if (response != null)
        {
            if (response.valid)
            {
                // Only a valid response records the update timestamp and is parsed into app data
                // keyed by the request's account ID. The lists pick up the new missions on the
                // next Update through refresh.
                MenuManager.Instance.StoreMissionUpdateTimestamp();

                AppDataHelper dataHelper = new AppDataHelper();
                dataHelper.ParseAppResponse(obj.AccountID.ToString(), response);
                refresh = true;
            }
            else
            {
                DialogManager.Instance.ShowAlert("serror", response.message);
            }
        }
        else
        {
            DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
        }
    }
    #endregion


    private void ClearMissions()
    {
        activeMissions.Clear();
        pendingMissions.Clear();
        completedMissions.Clear();
	}
	
	private void GenerateMissionLists()
    {
        // Missions with id 0 are skipped. A status other than the five handled here, such as QUIT,
        // puts the mission in no section at all.
        foreach (DefaultMission queueMission in MenuManager.Instance.profiles.currentProfile.missions)
        {
            //ignore the main menu game pack mission
            if (queueMission.missionId == 0)
                continue;

            switch (queueMission.InviteStatus)
            {
                case MissionInviteStatus.ACTIVE:
                case MissionInviteStatus.UPDATED:
                case MissionInviteStatus.ACCEPTED:
                    activeMissions.Add(queueMission);
                    break;
                case MissionInviteStatus.PENDING:
                    pendingMissions.Add(queueMission);
                    break;
                case MissionInviteStatus.COMPLETED:
                    completedMissions.Add(queueMission);
                    break;
            }
        }

        // Orders the active list by the integer value of InviteStatus, which groups ACTIVE,
        // UPDATED and ACCEPTED rows together. List.Sort is not stable, so the order within one
        // status is not preserved.
        activeMissions.Sort((x, y) =>
        {
            int result = (int) x.InviteStatus - (int) y.InviteStatus;
            return result == 0 ? 0 : result;
        });

        // This is set only after all three lists are filled, which stops Update from rebuilding
        // every frame.
        initialized = true;
	}
	
	/// <summary>
	/// Runs at the start of each scroll-view render. Taking fresh rect copies puts the first row
	/// back at the top, because the previous pass moved its copies down.
	/// </summary>
	public void RenderMissionsBegin()
    {
		// Get the rects
		rowRect = rect_Row.GetRectAR();
		picRect = rect_Row_Pic.GetRectAR();
		underlineRect = rect_Row_Underline.GetRectAR();
		expandRect = rect_Row_Expand.GetRectAR();
		quitRect = rect_Row_Quit.GetRectAR();
		statusRect = rect_Row_Status.GetRectAR();
		titleRect = rect_Row_Name.GetRectAR();
		descriptionRect = rect_Row_Description.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();
				
		// Get the parent rect for positioning
		Rect parentRect = rect_ListView_List.GetRectAR();
		
		// The group is opened here and closed in RenderMissionsEnd, so all rows draw in the list
		// rect's local coordinates.
		GUI.BeginGroup(parentRect);
		
		// Content height counts one header row per section plus the search-matching rows of each
		// expanded section. For example, with 3 matching active missions expanded, pending
		// collapsed and 0 completed expanded, the total is (1+3)+1+(1+0) = 6 rows, so the content
		// is 6 * rowRect.height tall.
		int rowCount = 0;
		
		if(activeMissions != null)
        {
            if (expandedActive)
                rowCount += getLineCountForSection(activeMissions);

            rowCount++;
        }
				
		if(pendingMissions != null)
        {
            if (expandedPending)
                rowCount += getLineCountForSection(pendingMissions);

            rowCount++;
        }
		
		if(completedMissions != null)
        {
            if (expandedCompleted)
			    rowCount += getLineCountForSection(completedMissions);

            rowCount++;
        }

        // getLineCountForSection must apply the same filter as DrawMissions, or the scroll height
        // and the drawn rows will disagree.
        scrollViewWindow.scrollViewer.viewer.scrollViewARRect = new Rect(0, 0, rowRect.width, rowCount * rowRect.height);
	}
	
	
	
	/// <summary>
	/// The call order matters: each section starts where the previous one left rowRect, so active,
	/// pending and completed stack from top to bottom.
	/// </summary>
	public void RenderMissions()
    {
		RenderActiveMissions();
		RenderPendingMissions();
		RenderCompletedMissions();
	}
	
	public void RenderMissionsEnd()
    {
		GUI.EndGroup();
	}
	
	
	/// <summary>
	/// The header is an invisible button covering the whole row, and a click toggles the section
	/// only when the scroll viewer reports selected. The title, underline and arrow all draw on
	/// that same row before stepping down, and the section's missions follow only while it is
	/// expanded.
	/// </summary>
	private void RenderActiveMissions()
    {
		// Active
		if(GUI.Button(rowRect, empty, emptyStyle))
			if(this.scrollViewWindow.scrollViewer.viewer.selected)
				this.expandedActive = !this.expandedActive;
				
		// Title Divider
		if(activeMissions != null)
			GUI.Label(dividerTitleRect, "Active " + "(" + activeMissions.Count + ")", middleCenterText);	
		else
			GUI.Label(dividerTitleRect, "Active " + "(" + "0" + ")", middleCenterText);	
		
		// Underline
		GUI.DrawTexture(underlineRect, underline);
		
		// Expand Arrow
		if(expandedActive) //draw the arrows
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		else
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		
		// Step Down
		stepDownByRowHeight();
		
		// Check if "Active" is expanded
		if(expandedActive)
        {
			// Check if there are any active missions
			if(activeMissions != null)
			{
				if(activeMissions.Count != 0)
					DrawMissions(activeMissions);
			}
		}
	}
	
	/// <summary>
	/// Uses the same layout as RenderActiveMissions, driven by the pending list and
	/// expandedPending.
	/// </summary>
	private void RenderPendingMissions()
    {
		// Pending
		if(GUI.Button(rowRect, empty, emptyStyle))
			if(this.scrollViewWindow.scrollViewer.viewer.selected)
				this.expandedPending = !this.expandedPending;
				
		// Title Divider
		if(pendingMissions != null)
			GUI.Label(dividerTitleRect, "Pending " + "(" + pendingMissions.Count + ")", middleCenterText);	
		else
			GUI.Label(dividerTitleRect, "Pending " + "(" + "0" + ")", middleCenterText);	

		// Underline
		GUI.DrawTexture(underlineRect, underline);
		
		// Expand Arrow
		if(expandedPending) //draw the arrows
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		else
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		
		// Step Down
		stepDownByRowHeight();
		
		// Check if "Pending" is expanded
		if(expandedPending)
        {
			// Check if there are any pending missions
			if(pendingMissions != null)
			{
				if(pendingMissions.Count != 0)
					DrawMissions(pendingMissions);
			}
		}
	}
	
	/// <summary>
	/// Uses the same layout as RenderActiveMissions, driven by the completed list and
	/// expandedCompleted.
	/// </summary>
	private void RenderCompletedMissions()
    {
		// Completed
		if(GUI.Button(rowRect, empty, emptyStyle))
        {
			if(this.scrollViewWindow.scrollViewer.viewer.selected)
				this.expandedCompleted = !this.expandedCompleted;
        }
				
		// Title Divider
		if(completedMissions != null)
			GUI.Label(dividerTitleRect, "Completed " + "(" + completedMissions.Count + ")", middleCenterText);	
		else
			GUI.Label(dividerTitleRect, "Completed " + "(" + "0" + ")", middleCenterText);
		
		// Underline
		GUI.DrawTexture(underlineRect, underline);
		
		// Expand Arrow
		if(expandedCompleted) //draw the arrows
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		else
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		
		// Step Down
		stepDownByRowHeight();
		
		// Check if "Completed" is expanded
		if(expandedCompleted)
        {
			// Check if there are any completed missions
			if(completedMissions != null)
			{
				if(completedMissions.Count != 0)
					DrawMissions(completedMissions);
			}
		}
	}
	
	/// <summary>
	/// Draws one row for each mission whose non-empty title contains the search string, ignoring
	/// case, and steps down one row after each; skipped missions take no space, which matches
	/// getLineCountForSection. An empty search string matches every titled mission, because IndexOf
	/// of an empty string returns 0.
	/// </summary>
	private void DrawMissions(List<DefaultMission> missions)
    {
		// Check if missions is valid
		if(missions == null) return;
		
		// Get the count
		int count = missions.Count;
		
		// Draw missions
		for(int i = 0; i < count; i++)
        {
			// Get a quick reference to the mission
			DefaultMission mission = missions[i];
			
			// Get the title to compare
			string title = mission.title;
			
			// Check if it's valid title
			if(String.IsNullOrEmpty(title))
				continue;
			
			// Check if it contains the string
            if (!this.Contains(title, MissionViewExtension.searchString, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
			
            // The icon comes from the MissionImages cache, keyed by the icon's URL. The status
            // texture is chosen by invite status, and COMPLETED or any other status falls through
            // to the empty texture.
            ImageAsset imgAsset = MenuManager.Instance.caches.GetAsset("MissionImages", mission.icon.fullURL);
            status = null;
            switch (mission.InviteStatus)
            {
                case MissionInviteStatus.ACTIVE:
                    status = this.activeMission;
                    break;
                case MissionInviteStatus.UPDATED:
                    status = this.updatedMission;
                    break;
                case MissionInviteStatus.ACCEPTED:
                    status = this.acceptedMission;
                    break;
                case MissionInviteStatus.PENDING:
                    status = this.pendingMission;
                    break;
                default:
                    status = this.empty;
                    break;
            }

			bool firePreview = false;

			// Check if user is hovering over split rects
			if(!quitRect.Contains(Event.current.mousePosition) &&
				!statusRect.Contains(Event.current.mousePosition))
			{
				firePreview = true;
			}

			if(firePreview)
			{
				if(GUI.Button(rowRect, "", scrollViewDividerStyle))
				{
					// As with the headers, the preview opens only when the viewer reports
					// selected.
					if(this.scrollViewWindow.scrollViewer.viewer.selected)
					{
						MissionPreview( mission );
					}
				}
			}

			// Image
			GUI.DrawTexture(picRect, imgAsset.GetImage(), ScaleMode.ScaleToFit);

			// Mission Name
			GUI.Label(titleRect, title, nameStyle);

			// Mission Description
			GUI.Label(descriptionRect, mission.description, nameStyle);
			
			// Quit Icon
			if(GUI.Button(quitRect, string.Empty, GUIStyle.none))
            {
                MissionQuit(mission);
			}
			// The quit and status buttons use GUIStyle.none and are invisible, so the textures
			// drawn right after them are what the user sees.
			GUI.DrawTexture(quitRect, quit);
			
			// Status
			if (GUI.Button(statusRect, string.Empty, GUIStyle.none))
            {
                MissionStatusCheck(mission);
			}
			GUI.DrawTexture(statusRect, status);
			
			// Underline
			GUI.DrawTexture(underlineRect, underline);

			// Advances every cached rect so that the next mission or section header draws one row
			// lower.
			stepDownByRowHeight();

		}
	}

	/// <summary>
	/// Sets MenuManager.MissionId to this mission before switching to MissionPreviewMenu.
	/// </summary>
	private void MissionPreview(DefaultMission mission){
		MenuManager.Instance.MissionId = mission.missionId;
		MenuManager.Instance.ActivateMenu("MissionPreviewMenu");
	}

	/// <summary>
	/// Sends a QUIT status for the mission and carries the mission object in InternalData, so the
	/// callback can remove that same object from the profile.
	/// </summary>
	private void MissionQuit(DefaultMission mission)
    {
        MissionStatusRequest request = new MissionStatusRequest();
        request.Status = MissionInviteStatus.QUIT;
        request.MissionId = mission.missionId;
        request.InternalData = mission;

        request.ExternalData = new APILoadingData(true, true, false, "quiting " + mission.title);
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += delegate(APIRequest obj)
        {
            DefaultMission passedMission = obj.GetInternalData<DefaultMission>();
            MissionStatusRequest missionRequest = obj as MissionStatusRequest;
            // There are three response paths. With ReturnAppResponse, the body is read as an
            // AppResponse and parsed into app data, falling back to DefaultGSONResponse when that
            // read yields null; without it, only DefaultGSONResponse is read. Each valid path
            // removes the mission, sends the quit analytic and sets refresh, while an invalid
            // response with an empty message shows nothing.
            if (missionRequest.ReturnAppResponse)
            {
                AppResponse resp = obj.GetResponse<AppResponse>();
                if (resp != null)
                {
                    if (resp.valid)
                    {
                        AppDataHelper dataHelper = new AppDataHelper();
                        dataHelper.ParseAppResponse(resp);

                        MenuManager.Instance.profiles.currentProfile.missions.Remove(passedMission);
                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
                        refresh = true;
                    }
                    else if (!string.IsNullOrEmpty(resp.message))
                    {
                        DialogManager.Instance.ShowAlert(resp.message);
                    }
                }
                else
                {
                    DefaultGSONResponse defaultResponse = obj.GetResponse<DefaultGSONResponse>();
                    if (defaultResponse != null)
                    {
                        if (defaultResponse.valid)
                        {
                            MenuManager.Instance.profiles.currentProfile.missions.Remove(passedMission);
                            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
                            refresh = true;
                        }
                        else if (!string.IsNullOrEmpty(defaultResponse.message))
                        {
                            DialogManager.Instance.ShowAlert(defaultResponse.message);
                        }
                    }
                    else
                        DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
                }
            }
            else
            {
                DefaultGSONResponse defaultResponse = obj.GetResponse<DefaultGSONResponse>();
                if (defaultResponse != null)
                {
                    if (defaultResponse.valid)
                    {
                        MenuManager.Instance.profiles.currentProfile.missions.Remove(passedMission);
                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
                        refresh = true;
                    }
                    else if (!string.IsNullOrEmpty(defaultResponse.message))
                    {
                        DialogManager.Instance.ShowAlert(defaultResponse.message);
                    }
                }
                else
                    DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
            }
        };

        APIHandler.Instance.MakeAPIRequest(request);
    }
	
	/// <summary>
	/// Reached for PENDING missions through MissionStatusCheck. It sends ACCEPTED and follows the
	/// same three response paths as MissionQuit, but it keeps the mission in the profile and parses
	/// app data only on the AppResponse path before setting refresh.
	/// </summary>
	private void MissionAccept(DefaultMission mission)
    {
        MissionStatusRequest request = new MissionStatusRequest();
        request.Status = MissionInviteStatus.ACCEPTED;
        request.MissionId = mission.missionId;
        request.InternalData = mission;

        request.ExternalData = new APILoadingData(true, true, false, "accepting mission...");
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += delegate(APIRequest obj)
        {
            DefaultMission passedMission = obj.GetInternalData<DefaultMission>();
            MissionStatusRequest missionRequest = obj as MissionStatusRequest;
            if (missionRequest.ReturnAppResponse)
            {
                AppResponse resp = obj.GetResponse<AppResponse>();
                if (resp != null)
                {
                    if (resp.valid)
                    {
                        AppDataHelper dataHelper = new AppDataHelper();
                        dataHelper.ParseAppResponse(resp);
                        refresh = true;
                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, passedMission.missionId);
                    }
                    else if (!string.IsNullOrEmpty(resp.message))
                    {
                        DialogManager.Instance.ShowAlert(resp.message);
                    }
                }
                else
                {
                    DefaultGSONResponse defaultResponse = obj.GetResponse<DefaultGSONResponse>();
                    if (defaultResponse != null)
                    {
                        if (defaultResponse.valid)
                        {
                            refresh = true;
                            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, obj.GetInternalData<DefaultMission>().missionId);
                        }
                        else if (!string.IsNullOrEmpty(defaultResponse.message))
                        {
                            DialogManager.Instance.ShowAlert(defaultResponse.message);
                        }
                    }
                    else
                        DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
                }
            }
            else
            {
                DefaultGSONResponse defaultResponse = obj.GetResponse<DefaultGSONResponse>();
                if (defaultResponse != null)
                {
                    if (defaultResponse.valid)
                    {
                        refresh = true;
                        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, obj.GetInternalData<DefaultMission>().missionId);
                    }
                    else if (!string.IsNullOrEmpty(defaultResponse.message))
                    {
                        DialogManager.Instance.ShowAlert(defaultResponse.message);
                    }
                }
                else
                    DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
            }
        };

        APIHandler.Instance.MakeAPIRequest(request);
	}
	
	/// <summary>
	/// Tapping the status icon previews an active, updated, accepted or completed mission and
	/// accepts a pending one; any other status does nothing.
	/// </summary>
	private void MissionStatusCheck(DefaultMission mission)
    {
	    switch (mission.InviteStatus)
	    {
            case MissionInviteStatus.ACTIVE:
            case MissionInviteStatus.UPDATED:
            case MissionInviteStatus.ACCEPTED:
            case MissionInviteStatus.COMPLETED:
                this.MissionPreview(mission);
                break;
            case MissionInviteStatus.PENDING:
                this.MissionAccept(mission);
                break;
	    }
	}

	/// <summary>
	/// Counts the missions that DrawMissions will draw, using the same empty-title and search
	/// checks.
	/// </summary>
	private int getLineCountForSection(List<DefaultMission> missions)
    {
		// Get the count
		int count = missions.Count;
		int items = 0;
		
		// Count matching missions
		for(int i = 0; i < count; i++)
        {
			// Get a quick reference to the mission
			DefaultMission mission = missions[i];
			
			// Get the title to compare
			string title = mission.title;
			
			// Check if it's valid title
			if(String.IsNullOrEmpty(title))
				continue;
			
			// Check if it contains the string
			if(!this.Contains(title, MissionViewExtension.searchString, StringComparison.OrdinalIgnoreCase))
				continue;
			
			items++;
		}
		return items;
	}

    /// <summary>
    /// A substring test with the given comparison. Both callers pass OrdinalIgnoreCase, so "Sky"
    /// matches "SKYLINE".
    /// </summary>
    private bool Contains(string str, String value, StringComparison comparisonType)
    {
        return str.IndexOf(value, comparisonType) >= 0;
    }
	
	/// <summary>
	/// Shifts all nine cached rects by rowRect.height. That height is never changed here, so every
	/// rect moves by the same amount.
	/// </summary>
	private void stepDownByRowHeight(){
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

    [Obsolete("This method uses AppDataRequest, which is forbidden!")]
    private void GetUpdatedMissions()
    {
        AppDataRequest request = new AppDataRequest();
        request.OnRequestCompletion += AppDataSuccess;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        APIHandler.Instance.MakeAPIRequest(request);
    }

    private void AppDataSuccess(APIRequest request)
    {
        AppResponse resp = request.GetResponse<AppResponse>();
        if (resp != null && resp.valid)
        {
            AppDataHelper dataHelper = new AppDataHelper();
            dataHelper.ParseAppResponse(resp);
            refresh = true;
        }
        else
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");

        DialogManager.Instance.HideLoading(request);
    }
}
