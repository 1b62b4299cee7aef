/*
 * Draws a leaderboard screen with Unity's immediate-mode GUI. It has a banner with back, global
 * and local buttons, a panel showing the player's own score and rank above a scrolling list of
 * ranked entries, and an action bar that switches the ranking category. OnEnable loads styles,
 * links the ARRect tree and sends a leaderboard request. LeaderboardSuccess fills the shared
 * LeaderboardObject, and ShowResults reads it on every GUI pass, filtered by the current mode and
 * type. Switching scope sends a new request; switching category only changes the filter and logs
 * an analytic.
 */
using System;
using System.Collections.Generic;

using Valtelor;

using UnityEngine;

public class LeaderboardMenu : MonoBehaviour, IShowsTutorialAtStartup {
	/// <summary>
	/// Fetched from the same GameObject in OnEnable; ShowResults reads and writes its
	/// scrollPosition and checks its selected flag before treating a row click as real.
	/// </summary>
	private ScrollableView myScrollView;

	// boxes and rects
	public Vector2 backButtonPosition;	
	public Vector2 globalButtonPosition;
	public Vector2 localButtonPosition;
	
	// AR Rects
	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect myLeaderboardInfoARRect;
	public ARRect leaderboardInfoARRect; 
	public ARRect navButtonARRect;
	public ARRect actionButtonARRect;
	public Vector2 pointsButtonPosition;
	public Vector2 levelsButtonPosition;
	public Vector2 invitationsButtonPosition;
	public ARRect containerARRect;
	public ARRect scrollARRect;
	public ARRect scrollAreaARRect;
	public ARRect actionBarARRect;
	public ARRect resultButtonARRect;

	public ARRect myScoreLabel;
	public ARRect myScoreValue;	
	public ARRect myRankLabel;
	public ARRect myRankValue;
	public ARRect userDividerRect;

	public ARRect rect_ListView, dividerTitleARRect;
	public Vector2 dividerTitlePosition;
	
	public ARRect rect_ListView_Row;
	public ARRect rect_ListView_List;
	public ARRect rect_ListView_Row_Rank;
	public ARRect rect_ListView_Row_RankLabel;
	public ARRect rect_ListView_Row_Pic;
	public ARRect rect_ListView_Row_Name;
	public ARRect rect_ListView_Row_Score;
	public ARRect rect_ListView_Row_Arrow;
	public ARRect rect_ListView_Row_Underline;
	
	// row rects
	private Rect rowRect;
	private Rect picRect;
	private Rect underlineRect;
	private Rect arrowRect;
	private Rect nameRect;
	private Rect lastPlayedRect;
	private Rect rankRect;
	private Rect rankLabelRect;
	private Rect dividerTitleRect;

	/// <summary>
	/// Choose which category button gets the toggled style; ActionBarWindow sets one true and the
	/// other two false whenever it changes type.
	/// </summary>
	public bool pointsToggled;
	public bool levelsToggled;
	public bool invitationsToggled;

	// colors
	public Color numberColor;

	// styles
	GUIStyle bannerWindowStyle;
	GUIStyle containerWindowStyle;
	GUIStyle actionBarWindowStyle;
	GUIStyle navButtonStyle;
	GUIStyle navButtonToggledStyle;
	GUIStyle columnButtonStyle;
	GUIStyle columnButtonToggledStyle;
	GUIStyle labelStyle;
	GUIStyle valueStyle;
	GUIStyle scoreValueStyle;
	GUIStyle scrollViewDividerStyle;
	
	/// <summary>
	/// Initialised here so they are non-null before LoadStyles replaces them with copies of skin
	/// styles.
	/// </summary>
	private GUIStyle nameStyle = new GUIStyle();
	private GUIStyle numberStyle = new GUIStyle();
	private GUIStyle emptyStyle = new GUIStyle();
	private GUIStyle lastPlayedStyle = new GUIStyle();
	
	public Texture arrow;
	public Texture underline;
	public Texture2D rank;
	
	public TextAnchor textAlignment;

	// core variables
	public string tutorialToShow = string.Empty;

	/// <summary>
	/// Current scope; ShowResults passes it to the LeaderboardObject to pick which data to show,
	/// and ToggleLeaderboardMode flips it.
	/// </summary>
	LeaderboardMode mode = Valtelor.LeaderboardMode.GLOBAL;


	/// <summary>
	/// Asks DialogManager to show the tutorial named by the inspector field tutorialToShow.
	/// </summary>
	public void ShowTutorial() {
		DialogManager.Instance.ShowTutorial(TutorialToShow, null);
	}

	public string TutorialToShow {
		get { return tutorialToShow; }
	}

	/// <summary>
	/// Current ranking category; ShowResults filters by it, GetScoreLabel names it, and Update
	/// rejects NONE.
	/// </summary>
	RankType type = Valtelor.RankType.POINTS;

	/// <summary>
	/// Sent as the request query on every GetLeaderboard call; nothing in this class assigns it
	/// after initialisation.
	/// </summary>
	string searchString = string.Empty;

	/// <summary>
	/// Shared state: LeaderboardSuccess fills it from a response and ShowResults reads from it on
	/// each GUI pass.
	/// </summary>
	LeaderboardObject leaderboard = new LeaderboardObject();

	#region standard unity methods
	/// <summary>
	/// Disabling here means Start, Update and OnGUI wait until another component enables this menu.
	/// </summary>
	void Awake() {
		enabled = false;
	}

	// Use this for initialization
	void Start() {
		// Start runs once, on the first enable and after OnEnable, so the analytic sent by
		// ViewLeaderBoard sees the GLOBAL mode OnEnable has just set.
		pointsToggled = true;
		
		type = RankType.POINTS;
		
		ViewLeaderBoard();
	}

	void OnEnable() {
		// Runs on every enable: reloads styles, rebuilds the rect tree, resets the scope to GLOBAL
		// and requests fresh data.
		LoadStyles();

		// Links the rects into one tree rooted at leaderboardInfoARRect: panel pieces and the list
		// view hang off the panel, the list off the list view, the row off the list, and each row
		// piece off the row.
		myRankLabel.parent = leaderboardInfoARRect;
		myRankValue.parent = leaderboardInfoARRect;
		myScoreLabel.parent = leaderboardInfoARRect;
		myScoreValue.parent = leaderboardInfoARRect;
		userDividerRect.parent = leaderboardInfoARRect;
		rect_ListView.parent = leaderboardInfoARRect;
		rect_ListView_List.parent = rect_ListView;
		rect_ListView_Row.parent = rect_ListView_List;
		rect_ListView_Row_Rank.parent = rect_ListView_Row;
		rect_ListView_Row_RankLabel.parent = rect_ListView_Row;
		rect_ListView_Row_Pic.parent = rect_ListView_Row;
		rect_ListView_Row_Name.parent = rect_ListView_Row;
		rect_ListView_Row_Arrow.parent = rect_ListView_Row;
		rect_ListView_Row_Underline.parent = rect_ListView_Row;
		rect_ListView_Row_Score.parent = rect_ListView_Row;
		dividerTitleARRect.parent = rect_ListView_Row;

		myScrollView = GetComponent<ScrollableView>();

		mode = Valtelor.LeaderboardMode.GLOBAL;

		// The first request passes NONE for mode, rank type and sort field instead of the current
		// values; ShowResults then picks the mode and type from what was loaded.
		GetLeaderboard(LeaderboardMode.NONE, RankType.NONE, LeaderboardSortFields.NONE, searchString);
	}
	
	/// <summary>
	/// The banner, button, label and value styles are shared references into the skin, while the
	/// name, number, last-played and divider styles are copies. Alignment and color can therefore
	/// be changed on the copies without altering the skin.
	/// </summary>
	void LoadStyles() {
		bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");
		containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		actionBarWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ActionBarWindow");
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
		navButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("NavButtonToggled");
		columnButtonStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButton");
		columnButtonToggledStyle = MenuManager.Instance.menuSkin.FindStyle("ColumnButtonToggled");
		labelStyle = MenuManager.Instance.menuSkin.FindStyle("Subtitle");
		valueStyle = MenuManager.Instance.menuSkin.FindStyle("Title");

		nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		nameStyle.alignment = textAlignment;
		numberStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextMedium"));
		numberStyle.alignment = textAlignment;
		numberStyle.normal.textColor = numberColor;
		lastPlayedStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
		lastPlayedStyle.alignment = textAlignment;
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
	}
	
	// Update is called once per frame
	void Update() {
		// Update does nothing except throw if type ever becomes NONE, a value meant only for
		// requests.
		switch (type) {
			case RankType.NONE:
				throw new ArgumentOutOfRangeException("RankType", type, "This value is only allowed for LeaderboardRequest!");
		}
	}

	#endregion

#region GUI

	void OnGUI() {
		// Windows are redrawn on every GUI event; the background window gets its own id so it can
		// be sent behind the others.
		GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "leaderboards", bannerWindowStyle);
		GUI.Window(2, leaderboardInfoARRect.GetRectAR(), LeaderboardWindow, string.Empty, containerWindowStyle);
		GUI.Window(3, actionBarARRect.GetRectAR(), ActionBarWindow, string.Empty, actionBarWindowStyle);
		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}	
	
	void BackgroundWindow(int id) {
		// Keeps the full-screen background behind the banner, list and action bar windows.
		--GUI.depth;
		GUI.BringWindowToBack(id);
	}

	void BannerWindow(int id) {

		if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle)) {
			// Hides any loading dialog before leaving so it does not stay on screen after the menu
			// closes.
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}

		// Pressing the scope that is already active does nothing. Otherwise the mode flips, which
		// also logs an analytic, and data for the new scope is requested.
		if (GUI.Button(navButtonARRect.GetRectAR(globalButtonPosition), "global", ( mode == LeaderboardMode.GLOBAL) ? navButtonToggledStyle : navButtonStyle)) {
			if (mode != LeaderboardMode.GLOBAL) {
				ToggleLeaderboardMode();
			
				GetLeaderboard(LeaderboardMode.GLOBAL, RankType.NONE, LeaderboardSortFields.NONE, searchString);
			}
		}
		if (GUI.Button(navButtonARRect.GetRectAR(localButtonPosition), "local", ( mode == LeaderboardMode.LOCAL) ? navButtonToggledStyle : navButtonStyle)) {
			if (mode != LeaderboardMode.LOCAL) {
				ToggleLeaderboardMode();
			
				GetLeaderboard(LeaderboardMode.LOCAL, RankType.NONE, LeaderboardSortFields.NONE, searchString);
			}
		}
	}
	
	void MyLeaderboardWindow(int id) {
			
	}
	
	void LeaderboardWindow(int id) {
		ShowResults();		
	}
	
	/// <summary>
	/// Each button picks its style from its own flag. A click switches type and logs an analytic
	/// but sends no request, since ShowResults filters the already loaded data by type.
	/// </summary>
	void ActionBarWindow(int id) {
		bool returnValue = false;
		
		returnValue = GUI.Button(actionButtonARRect.GetRectAR(pointsButtonPosition), GetScoreLabel(RankType.POINTS), (pointsToggled) ? columnButtonToggledStyle : columnButtonStyle);
		if (returnValue) {
			pointsToggled = true;
			levelsToggled = false;
			invitationsToggled = false;
			
			type = RankType.POINTS;
			ViewLeaderBoard();
		}
		

		returnValue = GUI.Button(actionButtonARRect.GetRectAR(levelsButtonPosition), GetScoreLabel(RankType.DOWNLOADS), (levelsToggled) ? columnButtonToggledStyle : columnButtonStyle);
		if (returnValue) {
			pointsToggled = false;
			levelsToggled = true;
			invitationsToggled = false;
			
			type = RankType.DOWNLOADS;
			ViewLeaderBoard();
		}

		returnValue = GUI.Button(actionButtonARRect.GetRectAR(invitationsButtonPosition), GetScoreLabel(RankType.INVITATIONS), (invitationsToggled) ? columnButtonToggledStyle : columnButtonStyle);
		if (returnValue) {
			pointsToggled = false;
			levelsToggled = false;
			invitationsToggled = true;
			
			type = RankType.INVITATIONS;
			ViewLeaderBoard();
		}
	}

	string GetScoreLabel() {
		return GetScoreLabel(type);
	}

	/// <summary>
	/// Any other value, including NONE, yields an empty label.
	/// </summary>
	string GetScoreLabel(RankType type) {
		switch (type) {
			case RankType.POINTS:
				return "points earned";
			case RankType.DOWNLOADS:
				return "my levels played";
			case RankType.INVITATIONS:
				return "friend invitations";
		}
		return string.Empty;
	}

	string GetRankLabel() {
		switch (mode) {
			case LeaderboardMode.GLOBAL:
				return "global rank:";
			case LeaderboardMode.LOCAL:
				return "local rank";
		}
		
		return string.Empty;
	}

	/// <summary>
	/// Recomputes all row rects first, so the stepping done during the previous pass is discarded
	/// before the first row is drawn.
	/// </summary>
	void ShowResults() {
		int i = 0;

		rowRect = rect_ListView_Row.GetRectAR();
		picRect = rect_ListView_Row_Pic.GetRectAR();
		underlineRect = rect_ListView_Row_Underline.GetRectAR();
		arrowRect = rect_ListView_Row_Arrow.GetRectAR();
		nameRect = rect_ListView_Row_Name.GetRectAR();
		lastPlayedRect = rect_ListView_Row_Score.GetRectAR();
		rankRect = rect_ListView_Row_Rank.GetRectAR();
		rankLabelRect = rect_ListView_Row_RankLabel.GetRectAR();
		dividerTitleRect = dividerTitleARRect.GetRectAR();

		RankItem item = leaderboard.GetLeaderboardForUser(mode, LeaderboardSortFields.TOTAL, type);
		List<RankItem> items = leaderboard.GetLeaderboardList(mode, LeaderboardSortFields.TOTAL, type);

		// When the user has no entry for this mode and type, a default RankItem is used so the
		// labels below draw its default values instead of throwing.
		if (item == null) {
			item = new RankItem();
		}

		// my score
		TextAnchor alignment = labelStyle.alignment;
		// labelStyle belongs to the skin, so its alignment is forced to centre only for this label
		// and then restored.
		labelStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(myScoreLabel.GetRectAR(), GetScoreLabel() + ":", labelStyle);
		labelStyle.alignment = alignment;

		alignment = valueStyle.alignment;
		valueStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(myScoreValue.GetRectAR(), item.scoreValue.ToString(), valueStyle);
		valueStyle.alignment = alignment;

		// my rank
		alignment = labelStyle.alignment;
		labelStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(myRankLabel.GetRectAR(), GetRankLabel(), labelStyle);
		labelStyle.alignment = alignment;

		alignment = valueStyle.alignment;
		valueStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(myRankValue.GetRectAR(), item.rank, valueStyle);
		valueStyle.alignment = alignment;

		GUI.DrawTexture(userDividerRect.GetRectAR(), underline);

		int count = items.Count;
		// The content height is count times the row height; for example, 20 rows of 60 px give a
		// 1200 px tall viewport scrolled inside the list rect.
		Rect viewPort = new Rect(0f, 0f, rowRect.width, count * rowRect.height);
		myScrollView.scrollPosition = GUI.BeginScrollView(rect_ListView_List.GetRectAR(), myScrollView.scrollPosition, viewPort, GUIStyle.none, GUIStyle.none);
		
		for (i = 0; i < count; i++) {
			RankItem currItem = items[i];
			
			if (RenderFakeButton(currItem)) {
				
				// The clicked entry's id is stored before choosing the menu. The ids are compared
				// as strings: the player's own entry opens ProfileMenu and any other opens
				// UserProfileMenu.
				MenuManager.Instance.userProfileId = currItem.owner.accountId.ToString();
				
				if (MenuManager.Instance.userProfileId.Equals(MenuManager.Instance.LoginAccountId.ToString())) {
					MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu, true, null);
				}
				else {
					MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu, true, null);
				}
			}
			
			// For example, a row at y 0 with height 60 moves to y 60, so the next item draws
			// directly below.
			stepDownByRowHeight();
		}
		GUI.EndScrollView();
	}
	
	/// <summary>
	/// Draws one entry at the current rect positions. It returns true only when the invisible
	/// full-row button was clicked and the ScrollableView reports selected.
	/// </summary>
	bool RenderFakeButton(RankItem item) {
		TextAnchor alignment;
		if (rank != null) {
			GUI.DrawTexture(rankRect, rank);			
		}

		alignment = nameStyle.alignment;
		
		nameStyle.alignment = TextAnchor.MiddleCenter;
		// Centres the rank number inside the rank badge.
		numberStyle.alignment = TextAnchor.MiddleCenter;
		GUI.Label(rankLabelRect, item.rank.ToString(), numberStyle);
		nameStyle.alignment = alignment;

		GUI.DrawTexture(arrowRect, arrow);
		GUI.Label(nameRect, item.owner.display, nameStyle);
		GUI.Label(lastPlayedRect, string.Format("{0}: {1}", GetScoreLabel(), item.scoreValue), lastPlayedStyle);
		
		GUI.DrawTexture(underlineRect, underline);
		
		// The empty-text button is drawn last over the whole row, so a click anywhere on the row
		// counts.
		bool returned = GUI.Button(rowRect, string.Empty, scrollViewDividerStyle) && myScrollView.selected;
		
		return returned;
	}
	
	void stepDownByRowHeight() {
		rowRect.y += rowRect.height;
		picRect.y += rowRect.height;
		underlineRect.y += rowRect.height;
		arrowRect.y += rowRect.height;
		nameRect.y += rowRect.height;
		lastPlayedRect.y += rowRect.height;
		rankRect.y += rowRect.height;
		rankLabelRect.y += rowRect.height;
		dividerTitleRect.y += rowRect.height;
	}
	
#endregion GUI
	
#region website methods

	/// <summary>
	/// Each call builds a new request: begin and end show and hide the loading dialog, completion
	/// goes to LeaderboardSuccess, and any error shows a generic alert. accountIds is empty when
	/// none are passed.
	/// </summary>
	void GetLeaderboard(LeaderboardMode mode, RankType rankType, LeaderboardSortFields sortField, string searchString, params long[] accountIds) {
		LeaderboardRequest lr = new LeaderboardRequest();
		lr.Query = searchString;
		lr.LeaderboardMode = mode;
		lr.RankType = rankType;
		lr.SortField = sortField;
		lr.AddAccountIds(accountIds);

		lr.ExternalData = new APILoadingData(true, true, true, "getting leaderboard...");

		lr.OnRequestBegin += DialogManager.Instance.ShowLoading;
		lr.OnRequestEnd += DialogManager.Instance.HideLoading;

		lr.OnRequestCompletion += LeaderboardSuccess;

		lr.OnRequestError += (obj) => {
				DialogManager.Instance.ShowAlert("Error", "we're sorry but the server sent you bad data!");
		};

		ValtelorAPI.LeaderboardUpdate(lr);
	}

	void LeaderboardSuccess(APIRequest request) {
		// Data is replaced only for a valid response. An invalid one with a non-empty message
		// shows that message. A null response, or an invalid one with no message, leaves the
		// previous data untouched.
		RankingResponse response = request.GetResponse<RankingResponse>();
		if (response != null) {

			if (response.valid) {
				leaderboard.Populate(response);
			}
			else if (response.message != null && response.message.Length > 0) {
				DialogManager.Instance.ShowAlert(response.message);
			}
		}
	}

#endregion website methods

	// analytics
	private void SendLeaderboardAnalytic() {
		// Builds an enum member name from mode and type; for example, GLOBAL with DOWNLOADS gives
		// "Global_Levels_Leaderboard_Viewed". Any mode other than GLOBAL contributes "Local_".
		string analyticName = string.Empty;

		if (mode == Valtelor.LeaderboardMode.GLOBAL) {
			analyticName += "Global_";
		}
		else {
			analyticName += "Local_";
		}

		switch (type) {
			case Valtelor.RankType.POINTS:
				analyticName += "Points_";
				break;
			case Valtelor.RankType.DOWNLOADS:
				analyticName += "Levels_";
				break;
			case Valtelor.RankType.INVITATIONS:
				analyticName += "Invites_";
				break;
			default:
				throw new ArgumentOutOfRangeException("RankType", type, "This value is not allowed for analytics!");
		}

		analyticName += "Leaderboard_Viewed";

		// The parse ignores case, and Enum.Parse throws if no AnalyticDefinedTags member matches
		// the built name.
		AnalyticDefinedTags analyticInfo = (AnalyticDefinedTags)Enum.Parse(typeof(AnalyticDefinedTags), analyticName, true);
		ValtelorAPI.SendAnalytic(analyticInfo);
	}

	private void ViewLeaderBoard() {
		SendLeaderboardAnalytic();
	}

	private void ToggleLeaderboardMode() {
		// Any mode other than GLOBAL or LOCAL, such as NONE, resets to GLOBAL. The analytic is
		// sent afterwards, so it reports the new mode.
		switch (mode) {
			case LeaderboardMode.GLOBAL:
				mode = LeaderboardMode.LOCAL;
				break;
			case LeaderboardMode.LOCAL:
				mode = LeaderboardMode.GLOBAL;
				break;
			default:
				mode = LeaderboardMode.GLOBAL;
				break;
		}

		ViewLeaderBoard();
	}
	
}
