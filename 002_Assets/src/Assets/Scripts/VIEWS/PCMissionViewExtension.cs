/*
 * Shows the current profile's missions as an immediate-mode GUI list, grouped into Active, Pending
 * and Completed sections with collapsible dividers and filtered by the text in a local search bar.
 * Start plugs three render callbacks into the required ScrollViewWindowLayout's scroll viewer:
 * RenderMissionsBegin snapshots the row rects, sizes the scroll content and opens a GUI group;
 * RenderMissions draws the sections; RenderMissionsEnd closes that group. The three lists are
 * rebuilt from MenuManager's current profile whenever initialized is false or refresh is set. API
 * completion handlers only set refresh, so the rebuild happens in the next Update. Rows offer
 * preview, accept and cancel actions, each sent as a request through APIHandler.
 */
using System;
using Valtelor;
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(ScrollViewWindowLayout))]
public class PCMissionViewExtension : MonoBehaviour
{
	
	/// <summary>
	/// Fetched in Start; the RequireComponent attribute makes sure it exists on the same
	/// GameObject.
	/// </summary>
	ScrollViewWindowLayout scrollViewWindow;

	/// <summary>
	/// Supplies the filter text that Update copies into searchString each frame.
	/// </summary>
	LocalSearchBarLayout search;

	/// <summary>
	/// Root of the layout tree; InitRects links the list view, the inner list and every row part
	/// under it.
	/// </summary>
	public ARRect rect_root;
	public ARRect rect_ListView;
		public ARRect rect_ListView_List;

	public ARRect windowRect;
	public ARRect rect_Row;
	public ARRect rect_Row_Pic;
	public ARRect rect_Row_Name;
	public ARRect rect_Row_Description;
	public ARRect rect_Row_Expand;
	public ARRect rect_Row_Quit;
	public ARRect rect_Row_Status;
	public ARRect rect_Row_Underline;
	/// <summary>
	/// Working copies of the ARRects, re-read at the start of each render pass and then moved down
	/// one row height per drawn line by stepDownByRowHeight.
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

	public GUIStyle profilePicStyle;
	private GUIStyle searchBarStyle;
	private GUIStyle middleCenterText;
	private GUIStyle scrollViewDividerStyle;
	private GUIStyle greenButtonStyle;
	private GUIStyle navButtonStyle;

	/// <summary>
	/// Buckets filled by GenerateMissionLists; they are cleared before every rebuild so missions
	/// are not added twice.
	/// </summary>
	private List<DefaultMission> activeMissions = new List<DefaultMission>();
	private List<DefaultMission> pendingMissions = new List<DefaultMission>();
	private List<DefaultMission> completedMissions = new List<DefaultMission>();
	
	/// <summary>
	/// Toggled by clicking a section's divider; a collapsed section still takes one line for its
	/// divider.
	/// </summary>
	private bool expandedActive = true;
	private bool expandedPending = true;
	private bool expandedCompleted = true;
	/// <summary>
	/// Status-button caption, rewritten for each row in DrawMissions.
	/// </summary>
	private string status;
	
	private GUIStyle emptyStyle = new GUIStyle();
	private GUIStyle nameStyle = new GUIStyle();
	
	public Texture2D underline;
	public Texture2D empty;
	public Texture2D arrowDownForDivider;
	public Texture2D arrowUpForDivider;
	
	/// <summary>
	/// False until GenerateMissionLists has run; OnDisable resets it so the lists are rebuilt when
	/// the view is shown again.
	/// </summary>
	private bool initialized = false;
	/// <summary>
	/// Set by request callbacks and consumed by Update, which rebuilds the lists on the next frame.
	/// </summary>
	private bool refresh = false;
	/// <summary>
	/// Unity calls OnEnable before Start on the first activation, so this flag keeps that first
	/// enable from sending the analytic and fetch that Start sends itself.
	/// </summary>
	private bool started = false;

	/// <summary>
	/// Rebuilds the lists when MenuManager is available; otherwise Update does it on the next
	/// frame.
	/// </summary>
	void OnEnable ()
	{
		if((!initialized) && (MenuManager.Instance != null))
		{
			ClearMissions();
			GenerateMissionLists();
		}
		if(started)
		{
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyMissions_Viewed);
			GetMissions();
		}
	}
	
	/// <summary>
	/// Hiding the loading dialog stops a spinner from staying up if the view closes while a request
	/// is running.
	/// </summary>
	void OnDisable()
	{
		initialized = false;
		DialogManager.Instance.HideDialog<LoadingDialog>();
	}

	// Use this for initialization
	void Start ()
	{
		search = GetComponent<LocalSearchBarLayout>();
		scrollViewWindow = GetComponent<ScrollViewWindowLayout>();
		// The viewer calls these back to draw; Begin and End must stay paired because Begin opens
		// the GUI group that End closes.
		scrollViewWindow.scrollViewer.OnRenderListBegin = RenderMissionsBegin;
		scrollViewWindow.scrollViewer.OnRenderList = RenderMissions;
		scrollViewWindow.scrollViewer.OnRenderListEnd = RenderMissionsEnd;
		if(!initialized)
		{
			ClearMissions();
			GenerateMissionLists();
		}
		InitRects();
		InitStyles();
		// Caps the search text at 20 characters.
		search.searchBar.MaxCharacters = 20;
		started = true;
		if(started)
		{
			// First showing of the view: record the analytic and ask the server for fresh mission
			// data.
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyMissions_Viewed);
			GetMissions();
		}
	}

	/// <summary>
	/// Sets the parent of each row part to the row, which is nested in the list and then the list
	/// view, so each part's rect is resolved inside its parent.
	/// </summary>
	private void InitRects()
	{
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
		
		// The window covers the whole list view, while the scroll viewer covers only the inner
		// list area.
		scrollViewWindow.window.layoutRect = rect_ListView;
		scrollViewWindow.scrollViewer.layoutRect = rect_ListView_List;
	}
	
	/// <summary>
	/// Each style is copied from the skin, so changing nameStyle's alignment does not change the
	/// shared SecondaryTextSmall style.
	/// </summary>
	private void InitStyles()
	{
		middleCenterText = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
		nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
		nameStyle.alignment = TextAnchor.MiddleLeft;
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
		greenButtonStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("GreenButtonWide"));
		navButtonStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("NavButton"));
	}

	/// <summary>
	/// Static, so all instances of this component share it; line counting and drawing both read it,
	/// keeping content height and drawn rows in step.
	/// </summary>
	private static string searchString = string.Empty;
	/// <summary>
	/// If both initialized is false and refresh is set, the lists are cleared and rebuilt twice in
	/// the same frame, which gives the same result.
	/// </summary>
	private void Update ()
	{
		if(!initialized)
		{
			ClearMissions();
			GenerateMissionLists();
		}
		if(refresh)
		{
			refresh = false;
			ClearMissions();
			GenerateMissionLists();
		}
		
		searchString = search.SearchString;
	}

	/// <summary>
	/// Shows the loading dialog while the request runs; MissionUpdateSuccess handles the reply.
	/// </summary>
	private void GetMissions()
	{
		MissionUpdateRequest request = new MissionUpdateRequest();
		request.ExternalData = new APILoadingData(true, true, true, "getting updates...");
		request.OnRequestBegin+=DialogManager.Instance.ShowLoading;
		request.OnRequestBegin+=(obj)=>{};

		request.OnRequestEnd+=DialogManager.Instance.HideLoading;
		request.OnRequestCompletion+=this.MissionUpdateSuccess;
		APIHandler.Instance.MakeAPIRequest(request);
	}
	
	/// <summary>
	/// A null response gives a formatting alert and an invalid one shows the server message. A
	/// valid one is parsed into app data under the request's account id and sets refresh so the
	/// next Update rebuilds from the updated profile.
	/// </summary>
	private void MissionUpdateSuccess(APIRequest obj)
	{
		AppResponse response = obj.GetResponse<AppResponse>();
		if(response != null)
		{
			if(response.valid)
			{
				MenuManager.Instance.StoreMissionUpdateTimestamp();
				AppDataHelper helper = new AppDataHelper();
				helper.ParseAppResponse(obj.AccountID.ToString(), response);
				refresh = true;
			}
			else
			{
				DialogManager.Instance.ShowAlert("error", response.message);
			}
		}
		else
		{
			DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
		}
	}

	private void ClearMissions()
	{
		activeMissions.Clear();
		pendingMissions.Clear();
		completedMissions.Clear();
	}
	
	/// <summary>
	/// Missions with id 0 are skipped. ACTIVE, UPDATED and ACCEPTED go to the active list, and
	/// statuses not named in the switch go into no list.
	/// </summary>
	private void GenerateMissionLists()
	{
		foreach(DefaultMission mission in MenuManager.Instance.profiles.currentProfile.missions)
		{
			if(mission.missionId == 0)
			{
				continue;
			}
			MissionInviteStatus status = mission.InviteStatus;
			switch(status)
			{
				case MissionInviteStatus.ACTIVE:
				case MissionInviteStatus.UPDATED:
				case MissionInviteStatus.ACCEPTED:
				{
					activeMissions.Add(mission);
					break;
				}
				case MissionInviteStatus.PENDING:
					pendingMissions.Add(mission);
					break;
				case MissionInviteStatus.COMPLETED:
					completedMissions.Add(mission);
					break;
			}
		}
		
		// Orders active missions by the underlying values of their InviteStatus enum, ascending.
		// List.Sort is not stable, so missions with equal status may not keep their profile order.
		activeMissions.Sort((DefaultMission x, DefaultMission y) => 
		{
			int result = (int)x.InviteStatus - (int)y.InviteStatus; 
			if(result == 0)
			{
				return 0;
			}
			return result;	
		});
		
		// Set even when the profile has no missions, so an empty profile is not rebuilt every
		// frame.
		initialized = true;
	}

	/// <summary>
	/// Window function for the background window: it pushes the window behind the others so the
	/// list draws on top.
	/// </summary>
	private void BackgroundWindow(int id)
	{
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}

	public void RenderMissionsBegin()
	{
		// Window id 1000 holds the full-screen background drawn in the Background style.
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
		
		// Re-reading every rect here resets the rows to the top, undoing the previous pass's
		// step-downs.
		rowRect = rect_Row.GetRectAR();
		picRect = rect_Row_Pic.GetRectAR();
		underlineRect = rect_Row_Underline.GetRectAR();
		expandRect = rect_Row_Expand.GetRectAR();
		quitRect = rect_Row_Quit.GetRectAR();
		statusRect = rect_Row_Status.GetRectAR();
		titleRect = rect_Row_Name.GetRectAR();
		descriptionRect = rect_Row_Description.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();
		
		// Closed by RenderMissionsEnd; row rects are relative to the inner list area from here on.
		GUI.BeginGroup(rect_ListView_List.GetRectAR());
		
        // Each section counts one divider line plus its matching rows if expanded. For example, 3
        // matching active, pending collapsed with 2 and completed expanded but empty gives 4 + 1 +
        // 1 = 6 lines.
        int lineCount = 0;
		if(activeMissions != null)
		{
			if(expandedActive)
			{
				lineCount += getLineCountForSection(activeMissions);
			}
			lineCount++;//for divider;
		}
		if(pendingMissions != null)
		{
			if(expandedPending)
			{
				lineCount += getLineCountForSection(pendingMissions);
			}
			lineCount++;//for divider;
		}
		if(completedMissions != null)
		{
			if(expandedCompleted)
			{
				lineCount += getLineCountForSection(completedMissions);
			}
			lineCount++;//for divider;
		}
		// Content height is lines times row height, so it must match the rows RenderMissions
		// actually draws or scrolling will over- or under-run.
		scrollViewWindow.scrollViewer.viewer.scrollViewARRect = new Rect(0, 0, rowRect.width, lineCount*rowRect.height);
	}
	
	/// <summary>
	/// The order matters: each section starts where the previous one's step-downs left the shared
	/// rects.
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
	/// The invisible row-wide button over the divider toggles the section only when the scroll
	/// viewer's selected flag is also set. The title shows the full list size, not the count that
	/// passes the search filter.
	/// </summary>
	private void RenderActiveMissions()
	{
		if(GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
		{
			expandedActive = !expandedActive;
		}

		if(activeMissions != null)
		{
			GUI.Label(dividerTitleRect, "Active ("+activeMissions.Count+")", middleCenterText);
		}
		else
		{
			GUI.Label(dividerTitleRect, "Active ("+0+")", middleCenterText);
		}
		GUI.DrawTexture(underlineRect, underline);
		if(expandedActive)
		{
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		}
		else
		{
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		}
		
		// Moves past the divider line so the first mission row is drawn below it.
		stepDownByRowHeight();
		if(expandedActive && (activeMissions != null) && activeMissions.Count > 0)
		{
			DrawMissions(activeMissions);
		}
	}
	
	/// <summary>
	/// Same divider-and-rows layout as the active section, for pending missions.
	/// </summary>
	private void RenderPendingMissions()
	{
		if(GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
		{
			expandedPending = !expandedPending;
		}

		if(pendingMissions != null)
		{
			GUI.Label(dividerTitleRect, "Pending ("+pendingMissions.Count+")", middleCenterText);
		}
		else
		{
			GUI.Label(dividerTitleRect, "Pending ("+0+")", middleCenterText);
		}
		GUI.DrawTexture(underlineRect, underline);
		if(expandedPending)
		{
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		}
		else
		{
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		}
		stepDownByRowHeight();

		if(expandedPending && (pendingMissions != null) && pendingMissions.Count > 0)
		{
			DrawMissions(pendingMissions);
		}
	}
	
	/// <summary>
	/// Same divider-and-rows layout, for completed missions.
	/// </summary>
	private void RenderCompletedMissions()
	{
		if(GUI.Button(rowRect, empty, emptyStyle) && scrollViewWindow.scrollViewer.viewer.selected)
		{
			expandedCompleted = !expandedCompleted;
		}
		
		if(completedMissions != null)
		{
			GUI.Label(dividerTitleRect, "Completed ("+completedMissions.Count+")", middleCenterText);
		}
		else
		{
			GUI.Label(dividerTitleRect, "Completed ("+0+")", middleCenterText);
		}
		GUI.DrawTexture(underlineRect, underline);
		if(expandedCompleted)
		{
			GUI.DrawTexture(expandRect, arrowDownForDivider);
		}
		else
		{
			GUI.DrawTexture(expandRect, arrowUpForDivider);
		}
		
		stepDownByRowHeight();
		if(expandedCompleted && (completedMissions != null) && completedMissions.Count > 0)
		{
			DrawMissions(completedMissions);
		}
	}
	
	/// <summary>
	/// Applies the same filters as getLineCountForSection, skipping untitled or non-matching
	/// missions without stepping down, so drawn rows match the counted lines. The status button
	/// reads Preview for ACTIVE, UPDATED and ACCEPTED, reads Accept for PENDING, and is hidden for
	/// other statuses such as COMPLETED. Only ACTIVE uses the green style.
	/// </summary>
	private void DrawMissions(List<DefaultMission> missions)
	{
		if(missions == null)
		{
			return;
		}
		int count = missions.Count;
		for(int i=0; i<count; i++)
		{
			DefaultMission mission = missions[i];
			string storedName = mission.title;
			if(string.IsNullOrEmpty(storedName))
			{
				continue;
			}
			if(!Contains(storedName, searchString, StringComparison.CurrentCultureIgnoreCase))
			{
				continue;
			}
			status = "Preview";
			bool showStatus = false;
			bool isGreenButton = false;
			switch(mission.InviteStatus)
			{
				case MissionInviteStatus.ACTIVE:
				{
					showStatus = true;
					isGreenButton = true;
					break;
				}
				case MissionInviteStatus.UPDATED:
				{
					showStatus = true;
					break;
				}
				case MissionInviteStatus.ACCEPTED:
				{
					showStatus = true;
					break;
				}
				case MissionInviteStatus.PENDING:
				{
					status = "Accept";
					showStatus = true;
					break;
				}
				default:
					status = string.Empty;
					break;
			}

			// The row-wide preview button is left out while the pointer is over Cancel or a
			// visible status button, so clicking those does not also open the preview.
			bool hoveredByQuit = quitRect.Contains(Event.current.mousePosition);
			bool hoveredByAccept = showStatus? statusRect.Contains(Event.current.mousePosition) : false;
			if(!hoveredByQuit && !hoveredByAccept)
			{
				if(GUI.Button(rowRect, string.Empty, scrollViewDividerStyle) && scrollViewWindow.scrollViewer.viewer.selected)
				{
					MissionPreview(mission);
				}
			}
			GUI.Label(titleRect, storedName, nameStyle);
			GUI.Label(descriptionRect, mission.description, nameStyle);
			// Cancel is drawn on every listed row, including completed ones.
			if(GUI.Button(quitRect, "Cancel", navButtonStyle))
			{
				MissionQuit(mission);
			}
			if(showStatus)
			{
				if(!isGreenButton)
				{
					if(GUI.Button(statusRect, status, navButtonStyle))
					{
						MissionStatusCheck(mission);
					}
				}
				else
				{
					if(GUI.Button(statusRect, status, greenButtonStyle))
					{
						MissionStatusCheck(mission);
					}
				}
			}
			
			GUI.DrawTexture(underlineRect, underline);
			// One step per drawn mission, matching the one line counted for it.
			stepDownByRowHeight();
		}
	}

	/// <summary>
	/// Stores the mission id on MenuManager before switching to the preview menu.
	/// </summary>
	private void MissionPreview(DefaultMission mission)
	{
		MenuManager.Instance.MissionId = mission.missionId;
		MenuManager.Instance.ActivateMenu(MenuManager.Instance.MissionPreviewMenu, true);
	}

	/// <summary>
	/// Sends a QUIT status request and carries the mission in InternalData so the callback removes
	/// the same object from the profile. When ReturnAppResponse is set, an AppResponse is tried
	/// first, with DefaultGSONResponse as the fallback. On success the mission is removed, an
	/// analytic is sent and refresh is set. Failures show the server message only when it is
	/// non-empty.
	/// </summary>
	private void MissionQuit(DefaultMission mission)
	{
		MissionStatusRequest request = new MissionStatusRequest(); 
		request.Status = MissionInviteStatus.QUIT;
		request.MissionId = mission.missionId;
		request.InternalData = mission;
		request.ExternalData = new APILoadingData(true, true, false, "quiting " + mission.title);
		request.OnRequestBegin+=DialogManager.Instance.ShowLoading;
		request.OnRequestEnd+=DialogManager.Instance.HideLoading;
		request.OnRequestCompletion+=(APIRequest obj)=>
		{
			DefaultMission missionToRemove = obj.GetInternalData<DefaultMission>();
			MissionStatusRequest msr = obj as MissionStatusRequest;
			if(msr.ReturnAppResponse)
			{
				AppResponse response = obj.GetResponse<AppResponse>();
				if(response != null)
				{
					if(response.valid)
					{
						AppDataHelper helper = new AppDataHelper();
						helper.ParseAppResponse(response);
						MenuManager.Instance.profiles.currentProfile.missions.Remove(missionToRemove);
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
						refresh = true;
					}
					else
					{
						string message = response.message;
						if((message != null) && (message.Length > 0))
						{
							DialogManager.Instance.ShowAlert(message);
						}
					}
				}
				else
				{
					DefaultGSONResponse dgr = obj.GetResponse<DefaultGSONResponse>();
					if(dgr != null)
					{
						if(dgr.valid)
						{
							MenuManager.Instance.profiles.currentProfile.missions.Remove(missionToRemove);
							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
							refresh = true;
						}
						else
						{
							string message = dgr.message;
							if((message != null) && (message.Length > 0))
							{
								DialogManager.Instance.ShowAlert(message);
							}
						}
					}
					else
					{
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
					}
				}
			}
			else
			{
				DefaultGSONResponse dgr = obj.GetResponse<DefaultGSONResponse>();
				if(dgr != null)
				{
					if(dgr.valid)
					{
						MenuManager.Instance.profiles.currentProfile.missions.Remove(missionToRemove);
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Quit, obj.GetInternalData<DefaultMission>().missionId);
						refresh = true;
					}
					else
					{
						string message = dgr.message;
						if((message != null) && (message.Length > 0))
						{
							DialogManager.Instance.ShowAlert(message);
						}
					}
				}
				else
				{
					DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
				}
			}
		};
		APIHandler.Instance.MakeAPIRequest(request);
	}

	/// <summary>
	/// Sends an ACCEPTED status request with the same response handling as MissionQuit. On success
	/// it records the analytic and sets refresh so the lists regroup from the profile.
	/// </summary>
	private void MissionAccept(DefaultMission mission)
	{
		MissionStatusRequest request = new MissionStatusRequest(); 
		request.Status = MissionInviteStatus.ACCEPTED;
		request.MissionId = mission.missionId;
		request.InternalData = mission;
		request.ExternalData = new APILoadingData(true, true, false, "accepting mission...");
		request.OnRequestBegin+=DialogManager.Instance.ShowLoading;
		request.OnRequestEnd+=DialogManager.Instance.HideLoading;
		request.OnRequestCompletion+=(APIRequest obj)=>
		{
			DefaultMission acceptedMission = obj.GetInternalData<DefaultMission>();
			MissionStatusRequest msr = obj as MissionStatusRequest;
			if(msr.ReturnAppResponse)
			{
				AppResponse response = obj.GetResponse<AppResponse>();
				if(response != null)
				{
					if(response.valid)
					{
						AppDataHelper helper = new AppDataHelper();
						helper.ParseAppResponse(response);
						refresh = true;
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, acceptedMission.missionId);
					}
					else
					{
						string message = response.message;
						if((message != null) && (message.Length > 0))
						{
							DialogManager.Instance.ShowAlert(message);
						}
					}
				}
				else 
				{
					DefaultGSONResponse dgr = obj.GetResponse<DefaultGSONResponse>();
					if(dgr != null)
					{
						if(dgr.valid)
						{
							refresh = true;
							ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, obj.GetInternalData<DefaultMission>().missionId);
						}
						else
						{
							string message = dgr.message;
							if((message != null) && (message.Length > 0))
							{
								DialogManager.Instance.ShowAlert(message);
							}
						}
					}
					else
					{
						DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
					}
				}
			}
			else
			{
				DefaultGSONResponse dgr = obj.GetResponse<DefaultGSONResponse>();
				if(dgr != null)
				{
					if(dgr.valid)
					{
						refresh = true;
						ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Accepted, obj.GetInternalData<DefaultMission>().missionId);
					}
					else
					{
						string message = dgr.message;
						if((message != null) && (message.Length > 0))
						{
							DialogManager.Instance.ShowAlert(message);
						}
					}
				}
				else
				{
					DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
				}
			}
		};
		APIHandler.Instance.MakeAPIRequest(request);
	}
	
	/// <summary>
	/// Routes the status button: PENDING accepts, ACTIVE, UPDATED, ACCEPTED and COMPLETED open the
	/// preview, and any other status does nothing.
	/// </summary>
	private void MissionStatusCheck(DefaultMission mission)
	{
		MissionInviteStatus status = mission.InviteStatus;
		switch(status)
		{
			case MissionInviteStatus.ACTIVE:
			case MissionInviteStatus.UPDATED:
			case MissionInviteStatus.ACCEPTED:
			case MissionInviteStatus.COMPLETED:
			{
				MissionPreview(mission);
				break;
			}
			case MissionInviteStatus.PENDING:
			{
				MissionAccept(mission);
				break;
			}
		}
	}
	
	/// <summary>
	/// Counts rows exactly as DrawMissions would draw them. An empty search string matches every
	/// titled mission because IndexOf of an empty string returns 0.
	/// </summary>
	private int getLineCountForSection(List<DefaultMission> missions)
	{
		int count = missions.Count;
		int lines = 0;
		for(int i=0; i<count; i++)
		{
			DefaultMission mission = missions[i];
			string storedName = mission.title;
			if(string.IsNullOrEmpty(storedName))
			{
				continue;
			}
			if(!Contains(storedName, searchString, StringComparison.CurrentCultureIgnoreCase))
			{
				continue;
			}
			lines++;
		}
		return lines;
	}

	/// <summary>
	/// Finds a substring using the given comparison, which String.Contains does not take here.
	/// </summary>
	private bool Contains(string str, string value, StringComparison comparisonType) 
	{
		return str.IndexOf(value, comparisonType) >= 0;
	}
	
	/// <summary>
	/// Every rect moves by the same height; changing rowRect.y first leaves its height untouched,
	/// so the later lines still use the right offset.
	/// </summary>
	private void stepDownByRowHeight()
	{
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

	/// <summary>
	/// Requests full app data; AppDataSuccess handles the reply, and only the end event hides the
	/// loading dialog.
	/// </summary>
	[Obsolete("This method uses AppDataRequest, which is forbidden!")]
	private void GetUpdatedMissions()
	{
		AppDataRequest request = new AppDataRequest();
		request.OnRequestCompletion+=this.AppDataSuccess;
		request.OnRequestEnd+=DialogManager.Instance.HideLoading;
		APIHandler.Instance.MakeAPIRequest(request);
	}
	
	/// <summary>
	/// Any missing or invalid response gets one generic alert. On success the data is parsed and
	/// refresh is set.
	/// </summary>
	private void AppDataSuccess(APIRequest request)
	{
		AppResponse response = request.GetResponse<AppResponse>();
		if((response != null) && (response.valid))
		{
			AppDataHelper helper = new AppDataHelper();
			helper.ParseAppResponse(response);
			refresh = true;
		}
		else
		{
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		}
		DialogManager.Instance.HideLoading(request);
	}
}
