/*
 * Shows another user's profile screen with Unity's immediate-mode GUI: a banner with back and
 * more-options buttons, a panel with picture, name, gender, location, friend and follow toggles,
 * and a scrollable list of that user's published levels. OnEnable resets per-visit state, takes
 * the account id from MenuManager or from a back-stack entry, and calls FetchProfile.
 * FetchProfileSuccess caches the profile and asks for the first page of levels through
 * performGetLevels. The shared resp field holds the relationship flags; each friend, follow, block
 * or flag success handler edits those flags and calls updateButtons, which sets the button texts
 * and toggle states that OnGUI draws every frame. The ScrollViewer draws the level rows through
 * the DisplayLevels and DisplayEnd callbacks hooked up in Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Valtelor;
using LitJson;
public class UserProfileMenu : MonoBehaviour {
	private int selectedLevel;
	private Texture[] myLevels;

	/// <summary>
	/// Sibling ScrollableView component; its selected flag decides whether tapping a level row
	/// opens the preview.
	/// </summary>
	private ScrollableView myScrollView;

	private GUIStyle levelTitleStyle;
	private GUIStyle titleStyle;
	private GUIStyle subtitleStyle;
	private GUIStyle levelArrowStyle = new GUIStyle();
	private GUIStyle largeTextStyle;
	private GUIStyle smallTextStyle;
	private GUIStyle RegularButtonBlobStyle;
	private GUIStyle navButtonStyle;
	private GUIStyle middleLeftText;
	private GUIStyle scrollViewDividerStyle;
	private GUIStyle imageStyle;
	private Vector2 scrollViewVectorLevel;
	
	#region ARRects

	/// <summary>
	/// Layout rectangles and positions; an ARRect paired with a Vector2 is resolved through
	/// GetRectAR(position), so one size serves several spots, as navButtonARRect does for both the
	/// back and more buttons.
	/// </summary>
	public ARRect windowRect;
	public ARRect bannerRect;
	public Vector2 backButtonPosition;
	public Vector2 settingsButtonPosition;
	public ARRect navButtonARRect;
	public ARRect infoContainerRect;
	public ARRect userProfilePictureARRect;
	public Vector2 profilePicturePosition;
	public ARRect nameARRect;
	public Vector2 namePosition;
	public ARRect informationARRect;
	public Vector2 informationPosition;
	public ARRect containerARRect;
	public ARRect listButtonARRect;
	/// <summary>
	/// Draws the levels list; Start parents its scroll rect to containerARRect and registers
	/// DisplayLevels and DisplayEnd as its row and footer callbacks.
	/// </summary>
	public ScrollViewer viewer;
	public ARRect dividerARRect;
	public Vector2 topDividerPosition;
	public Vector2 bottomDividerPosition;
	public ARRect verticalDividerARRect;
	public Vector2 verticalDividerPosition;
	public ARRect actionArrowARRect;
	public Vector2 arrowFriendsPosition;
	public Vector2 arrowLevelsPosition;
	public ARRect actionTextARRect;
	public Vector2 friendsTextPosition;
	public Vector2 levelsTextPosition;
	public ARRect actionClickableARRect;
	public Vector2 friendsClickablePosition;
	public Vector2 levelsClickablePosition;
	public ARRect levelTitleRect;
	public ARRect titleLevelsARRect;
	public Vector2 titleLevelsPosition;
	public ARRect levelsGridARRect;
	public Vector2 levelsGridPosition;
	public ARRect Add_RemoveFriendARRect;
	public Vector2 Add_RemoveFriendPosition;
	public ARRect FollowARRect;
	public Vector2 FollowPosition;
	public ARRect checkMarkARRect;
	public Vector2 friendCheckMarkPosition;
	public Vector2 followCheckMarkPosition;
	public ARRect scrollViewButtonARRect;
	#endregion
	
	/// <summary>
	/// userProfilePicture is replaced by a new texture in PerformLoadImage; emptyProfilePicture is
	/// drawn when there is no image URL or a download is still running.
	/// </summary>
	public Texture2D userProfilePicture, emptyProfilePicture, placeholderLevelPicture, arrow, underline, divider, friendsIcon, empty, checkMark, levelSeparator;
	/// <summary>
	/// Latest profile response for the viewed user; its friend, follow, block and flag flags drive
	/// updateButtons, and it is stored in the back stack so a return visit can show it at once.
	/// </summary>
	private ProfileResponse resp;
	/// <summary>
	/// profileImageLoaded starts true so InformationWindow starts a download; loaded false with
	/// loading true means a download is running, and both true means the texture is ready to draw.
	/// </summary>
	private bool profileImageLoading;
	private bool profileImageLoaded = true;
	private WWWForm form;
	/// <summary>
	/// Tooltip of the control under the pointer; both toggles use their own text as tooltip, so
	/// this holds the hovered toggle's text.
	/// </summary>
	private string hover;

	private bool hoverFriend;
	private bool friendSelected;
	private bool hoverFollow;
	private bool followSelected;
	/// <summary>
	/// True while idle; checkFriendToggled and checkFollowToggled flip them to false on a user
	/// click, and InformationWindow then sends exactly one server command and sets them back to
	/// true.
	/// </summary>
	private bool friendToggleLoading;
	private bool followToggleLoading;
	/// <summary>
	/// These texts double as state keys: InformationWindow, the more-options lambdas and the hover
	/// check compare against these exact strings, so wording changes in updateButtons must be
	/// matched in every comparison.
	/// </summary>
	private string friendButtonText;
	private string followButtonText;
	private string blockButtonText;
	private string flagButtonText;

	private string levelsListTitle = "My Published Levels";
	
	/// <summary>
	/// Keys for the back-stack entry that lets OnEnable restore this screen's account id and
	/// response.
	/// </summary>
	private static string ACCOUNT_ID = "Account_Id";
	private static string PROFILE_RESP = "Profile_Resp";

	private ProfileInfoData profileInfo;
	private FriendInfoData friendInfo;

	private string accountId;
	private UserProfile thisProfile;
	/// <summary>
	/// Set on a back-stack return so FetchProfile refreshes without the loading dialog while the
	/// restored resp is already shown.
	/// </summary>
	private bool loadProfileInBackground;

	public ARRect scrollARRect;
	/// <summary>
	/// showResultIncrement rows are revealed per "show me more" tap, while getResultIncrement
	/// levels are asked for per server page; with 10 and 20, each fetched page takes two reveals to
	/// show fully.
	/// </summary>
	public int showResultIncrement = 10;
	public int getResultIncrement = 20;
	/// <summary>
	/// showResultCount caps the rows DisplayLevels draws; lastPage is the page index of the latest
	/// level request, so "load me more" asks for lastPage + 1.
	/// </summary>
	private int showResultCount;
	private int lastPage;
	/// <summary>
	/// Stays empty until the first level request ends, so no "no levels" text flashes while
	/// loading.
	/// </summary>
	private string zeroStateText = string.Empty;

	/// <summary>
	/// Last toggle values seen; they differ from friendSelected and followSelected only in the
	/// frame a user click changes the toggle.
	/// </summary>
	private bool tempFriendValue;
	private bool tempFollowValue;
	/// <summary>
	/// Set during the block flow so that, after a friend is removed, the user is also asked about
	/// unfollowing.
	/// </summary>
	private bool followWithUnfollowQuestion = false;

	#region Initialization
	/// <summary>
	/// Starts disabled, so OnGUI and Update don't run until the component is enabled, and each
	/// enabling reruns OnEnable's reset and fetch.
	/// </summary>
	void Awake ()
	{
		enabled = false;
	}

	// Use this for initialization
	void Start () 
	{	
		// Chains the scroll rects: the viewer's scroll area sits inside containerARRect and
		// scrollARRect inside that, so row widths read from scrollARRect follow the container.
		myScrollView = GetComponent<ScrollableView>();
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		// Start runs once per component lifetime, unlike OnEnable, so these callbacks are added a
		// single time across visits.
		viewer.onRenderList += DisplayLevels;
		viewer.onRenderListEnd += DisplayEnd;
	}

	// Update is called once per frame
	void Update () 
	{
		// Forwards each frame's update to the viewer.
		viewer.Update ();
	}

	/// <summary>
	/// Resets every per-visit field, since the same component is reused for each profile viewed;
	/// the toggle-loading flags start true so no command fires before a click.
	/// </summary>
	void OnEnable()
	{
		friendButtonText = string.Empty;
		followButtonText = string.Empty;
		blockButtonText = string.Empty;
		flagButtonText = string.Empty;
		levelsListTitle = "User's Published Levels - Loading...";
		profileImageLoaded = true;
		profileImageLoading = false;
		tempFollowValue = false;
		followSelected = false;
		tempFriendValue = false;
		friendSelected = false;
		friendToggleLoading = true;
		followToggleLoading = true;
		followWithUnfollowQuestion = false;
		resp = null;
		showResultCount = 0;
		lastPage = 0;
		zeroStateText = string.Empty;
		loadProfileInBackground = false;
		profileInfo = null;
		
		// Releases the texture held in userProfilePicture; PerformLoadImage creates a fresh one
		// whenever a picture finishes loading.
		Destroy(userProfilePicture);
		
		// A back-stack object, such as one built by friendsClicked or levelsClicked, means the
		// user came back to this screen; accountId and resp come from it, the buttons are rebuilt
		// at once, and FetchProfile below runs in background mode.
		if (MenuManager.Instance.tempBackStackObject == null)
		{
			accountId = MenuManager.Instance.userProfileId;
		}
		else
		{
			Debug.Log ("Response get bypassed because of on back");
			accountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);
			resp = MenuManager.Instance.tempBackStackObject.getProfileResponse(PROFILE_RESP);
			loadProfileInBackground = true;
			updateButtons();
		}
		
		// May be null when the account isn't cached yet; LevelsWindow then draws nothing until
		// FetchProfileSuccess fills it.
		thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
		
		// Empties any cached levels so the list starts blank and is rebuilt from page 0.
		if (thisProfile != null && thisProfile.communityPack != null && thisProfile.communityPack.Levels != null) {
			thisProfile.communityPack.Levels.Clear();
		}
		
		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle ("NavButton");
		RegularButtonBlobStyle = MenuManager.Instance.menuSkin.FindStyle ("IdolwildButtonBlob");

		// Styles that get their alignment changed are copied with new GUIStyle so the skin's
		// shared styles stay untouched; styles used as they are, like navButtonStyle and
		// imageStyle, are taken directly.
		subtitleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextXSmall"));
		subtitleStyle.alignment = TextAnchor.MiddleLeft;
		subtitleStyle.stretchWidth = true;
		
		levelTitleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("PrimaryTextMedium"));
		levelTitleStyle.alignment = TextAnchor.UpperLeft;
		
		titleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("Title"));
		
		middleLeftText = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextSmall"));
		middleLeftText.alignment = TextAnchor.MiddleLeft;

		imageStyle = MenuManager.Instance.menuSkin.FindStyle ("Image");

		smallTextStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextXSmall"));
		smallTextStyle.alignment = TextAnchor.UpperLeft;

		largeTextStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextMedium"));
		largeTextStyle.alignment = TextAnchor.UpperLeft;
		
		scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
		levelArrowStyle.normal.background = empty;
		levelArrowStyle.imagePosition = ImagePosition.ImageOnly;

		long id;
		// The analytic is sent only when the account id parses as a long; a non-numeric id skips
		// it without error.
		if (long.TryParse(accountId, out id))
			ValtelorAPI.SendAnalytic(AnalyticDefinedTags.TheirProfile_Viewed, id);

		// Starts the profile request; its success handler also starts the first level request.
		FetchProfile();
	}

	#endregion

	/// <summary>
	/// Draws four content windows and a full-screen background with id 1000; BackgroundWindow
	/// pushes itself to the back, so although it is submitted last it renders behind the others.
	/// Window ids must stay distinct, since Unity keys window state by id.
	/// </summary>
	void OnGUI()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.Window(1, bannerRect.GetRectAR(), BannerWindow, "User Profile", GUI.skin.FindStyle("BannerWindow"));
		GUI.Window(2, infoContainerRect.GetRectAR(), InformationWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window(3, levelTitleRect.GetRectAR(), LevelsTitleWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window(4, containerARRect.GetRectAR(), LevelsWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
		GUI.Window( 1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background") );
	}
	
	/// <summary>
	/// Runs inside the background window and sends it behind every other window each frame.
	/// </summary>
	private void BackgroundWindow( int id )
	{
		GUI.depth--;
		GUI.BringWindowToBack( id );
	}
	
	private void BannerWindow( int id )
	{
		// Hides any loading dialog before navigating or opening the options choice, so the two
		// don't overlap.
		GUI.depth--;
		GUIStyle navStyle = GUI.skin.FindStyle("NavButton");
		if(GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}
		if(GUI.Button(navButtonARRect.GetRectAR(settingsButtonPosition), "more", navStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			// The lambdas read blockButtonText and flagButtonText when tapped and pick the command
			// by text: "unblock user" runs performUnblockUser and any other text runs
			// performBlockUser, and likewise for flags. Before resp loads both texts are empty, so
			// the else commands run and return at once while resp is null.
			DialogManager.Instance.ShowChoice("More Options", string.Empty, true, true, blockButtonText, 
                                              ()=>{if (blockButtonText.Equals("unblock user")){performUnblockUser();} else {performBlockUser();}}, flagButtonText, 
                                              ()=>{if (flagButtonText.Equals("remove flag")){performDeleteFlag();} else {performFlagUser();}});
		}
	}

	/// <summary>
	/// Draws nothing until FetchProfileSuccess sets profileInfo.
	/// </summary>
	private void InformationWindow( int id )
	{
		GUI.depth--;
		if(profileInfo == null)
			return;
		// Picture states: with a URL and no download running, the first frame starts one (loaded
		// becomes false); until the coroutine sets loaded back to true the else branch shows
		// emptyProfilePicture; afterwards loaded and loading are both true, so the downloaded
		// picture is drawn and no new download starts.
		if(profileImageLoaded && !profileInfo.getProfileImage().Equals(string.Empty))
		{
			// Without a connection the download isn't started and the picture button draws
			// whatever userProfilePicture holds.
			if(!profileImageLoading && HasInternetConnection)
			{	
				Debug.Log (profileInfo.getProfileImage());
				WWW www = new WWW (profileInfo.getProfileImage());
				profileImageLoading = true;
				profileImageLoaded = false;
				StartCoroutine (PerformLoadImage (www));
			}
			else if(GUI.Button(userProfilePictureARRect.GetRectAR(profilePicturePosition), userProfilePicture, GUIStyle.none))
			{	
			}
		}
		else if(GUI.Button(userProfilePictureARRect.GetRectAR(profilePicturePosition), emptyProfilePicture, GUIStyle.none))
		{	
		}
		GUI.Label(nameARRect.GetRectAR(namePosition), profileInfo.getDisplay(), largeTextStyle);
		// Builds the info line from gender and location: gender G with city C and state code S
		// gives "G | C, S", G alone gives "G", no gender gives "C, S", and nothing at all gives
		// "No Information". Location counts as empty only when both city and state are empty,
		// though the state code is what gets shown.
		if(profileInfo.getGender().Equals(string.Empty))
		{
			if(profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null)
			{
				if(profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty))
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
				}
				else
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.contact.contactInfo.address.getCity() + ", " + profileInfo.contact.contactInfo.address.getStateCode(), smallTextStyle);
				}
			}
			else
			{
				GUI.Label(informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
			}
		}
		else
		{
			if(profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null)
			{
				if(profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty))
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender(), smallTextStyle);
				}
				else
				{
					GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender() + " | " + profileInfo.contact.contactInfo.address.getCity() + ", " + profileInfo.contact.contactInfo.address.getStateCode(), smallTextStyle);
				}
			}
			else
			{
				GUI.Label(informationARRect.GetRectAR(informationPosition), profileInfo.getGender(), smallTextStyle);
			}
		}

		// Click trace: with friendSelected, tempFriendValue false and friendToggleLoading true, a
		// click makes the toggle return true; checkFriendToggled sees the change, sets loading
		// false and remembers true; the branch below then runs one command and sets loading back
		// to true.
		friendSelected = GUI.Toggle(Add_RemoveFriendARRect.GetRectAR(Add_RemoveFriendPosition), friendSelected, new GUIContent(friendButtonText, friendButtonText), RegularButtonBlobStyle);
		checkFriendToggled(friendSelected);
		if (friendToggleLoading == false) {
			friendToggleLoading = true;
			// A pending request can't be cancelled here: the toggle is forced back on, a notice
			// shows, and the method returns, so the follow toggle and the rest of this window are
			// not drawn this frame.
			if (friendButtonText.Equals ("request pending")) {
				setBothFriendValues (true);
				DialogManager.Instance.ShowTimedDialog (2, "Waiting for user to respond to request.", null);
				return;
			} else if (friendButtonText.Equals ("remove friend")) {
				performRemoveFriend ();
			} else if (friendButtonText.Equals ("answer request")) {
				DialogManager.Instance.ShowChoice ("Add as friend?", "Accept or reject user as friend.", false, true, "accept", () => {
					performAcceptFriend ();
				}, "reject", () => {
					performRejectUser ();
				});
			} else if (friendButtonText.Equals ("friend request")) {
				performRequestFriend ();
			}
		}

		// Same click pattern as the friend toggle; the new toggle value picks the command, so
		// selecting sends follow and clearing sends unfollow.
		followSelected = GUI.Toggle(FollowARRect.GetRectAR(FollowPosition), followSelected, new GUIContent(followButtonText, followButtonText), RegularButtonBlobStyle);
		checkFollowToggled(followSelected);
		if(followToggleLoading == false)
		{
			followToggleLoading = true;
			if(followSelected)
			{
				performFollowUser();
			}
			else
			{
				performUnfollowUser();
			}
		}

		// XOR of hovering and selected: a check mark shows on an unselected toggle while hovered,
		// as a preview, and on a selected toggle while not hovered. For example, selected and not
		// hovered gives false ^ true = true, so the mark is drawn.
		hover = GUI.tooltip.ToString();
		if ((hover.Equals("friend request") || hover.Equals("answer request") || hover.Equals("remove friend")) ^ friendSelected) {
			hoverFriend = true;
		} else {
			hoverFriend = false;
		}

		if ((hover.Equals("follow") || hover.Equals("unfollow")) ^ followSelected) {
			hoverFollow = true;
		} else {
			hoverFollow = false;
		}

		if(hoverFriend)
		{
			GUI.DrawTexture(checkMarkARRect.GetRectAR(friendCheckMarkPosition), checkMark);
		}

		if(hoverFollow)
		{
			GUI.DrawTexture(checkMarkARRect.GetRectAR(followCheckMarkPosition), checkMark);
		}

		GUI.DrawTexture(dividerARRect.GetRectAR(topDividerPosition), underline);
		// Shows 0 friends until the profile's friendInfo is loaded.
		int friendCount = 0;
		if(friendInfo != null)
			friendCount = friendInfo.friendCount;
		GUI.Label(actionTextARRect.GetRectAR(friendsTextPosition), friendCount + " friends", middleLeftText);
		GUI.DrawTexture(actionArrowARRect.GetRectAR(arrowFriendsPosition), arrow);

		GUI.DrawTexture(verticalDividerARRect.GetRectAR(verticalDividerPosition), divider);
		GUI.Label(actionTextARRect.GetRectAR(levelsTextPosition), "levels", middleLeftText);
		GUI.DrawTexture(actionArrowARRect.GetRectAR(arrowLevelsPosition), arrow);
		GUI.DrawTexture(dividerARRect.GetRectAR(bottomDividerPosition), underline);

		// Transparent buttons laid over the friends and levels rows make each whole row clickable.
		if(GUI.Button(actionClickableARRect.GetRectAR(friendsClickablePosition), empty, GUI.skin.FindStyle("MiddleCenterText")))
		{
			friendsClicked();
		}

		if(GUI.Button(actionClickableARRect.GetRectAR(levelsClickablePosition), empty, GUI.skin.FindStyle("MiddleCenterText")))
		{
			levelsClicked();
		}
		
	}

	/// <summary>
	/// Derives every button text and toggle state from resp, and reads resp without a null check,
	/// so call it only once resp is set. Setting the toggles with setBoth keeps checkFriendToggled
	/// and checkFollowToggled from treating the change as a click.
	/// </summary>
	private void updateButtons()
	{
		if (resp.isBlocked) {
			blockButtonText = "unblock user";
		} else {
			blockButtonText = "block user";
		}
		
		if (resp.isFlagged) {
			flagButtonText = "remove flag";
		} else {
			flagButtonText = "flag user";
		}
		
		// Final friend toggle state: on for a friend or a request already sent (shown as "request
		// pending"), off for an incoming request to answer or no relationship.
		if (resp.isFriend) {
			friendButtonText = "remove friend";
			setBothFriendValues(true);
		} else {
			setBothFriendValues(false);
			if (resp.isFriendRequested) {
				friendButtonText = "request pending";
				setBothFriendValues(true);
			} else if (resp.isFriendRequestPending) {
				friendButtonText = "answer request";
			} else {
				friendButtonText = "friend request";
			}
		}
		
		if (resp.isFollowing) {
			followButtonText = "unfollow";
			setBothFollowValues(true);
		} else {
			followButtonText = "follow";
			setBothFollowValues(false);
		}
	}

	/// <summary>
	/// Shows levelsListTitle, which performGetLevels switches between its loading and loaded
	/// wording.
	/// </summary>
	private void LevelsTitleWindow( int id )
	{
		GUI.depth--;
		if(profileInfo == null)
			return;
		GUI.Label(titleLevelsARRect.GetRectAR(titleLevelsPosition), levelsListTitle, levelTitleStyle);
	}

	/// <summary>
	/// The viewer's callbacks read thisProfile.communityPack, so nothing renders until a profile
	/// exists.
	/// </summary>
	private void LevelsWindow( int id )
	{
		if (thisProfile == null)
			return;
		viewer.Render ();
	}
	
	/// <summary>
	/// Iterates over a snapshot copy of the profile's levels; an empty list shows zeroStateText
	/// instead of rows.
	/// </summary>
	private void DisplayLevels() {
		List<DefaultGameLevel> items = new List<DefaultGameLevel>(thisProfile.communityPack.Levels);
		
		if (items.Count == 0)
		{
			GUILayout.Label(zeroStateText, subtitleStyle);
			return;
		}

		// Draws at most showResultCount rows, skipping indices past the list. With showResultCount
		// 10 and 20 levels loaded, rows 0 to 9 draw; with 30 and 20 loaded, the last 10 indices
		// are skipped.
		for (int i = 0; i < showResultCount; ++i)
		{
			if (i >= items.Count)
				continue;
			
			DefaultGameLevel level = items[i];
			
			string name = level.LevelName;
			if (string.IsNullOrEmpty(name)) {
				name = "Untitled Level";
			}

			// Each entry is one vertical group capped at the scroll width: name, then "by" author
			// with an arrow, then likes, dislikes and plays, then a separator image.
			GUILayout.BeginVertical(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
			// string.Format ignores surplus arguments, so the title shows only the name and the
			// next label shows only "by " plus the author.
			GUILayout.Label(string.Format("{0}", name, level.Author), titleStyle);
			GUILayout.BeginHorizontal();
			GUILayout.Label(string.Format("by {1}", name, level.Author), subtitleStyle);
			GUILayout.FlexibleSpace();
			GUILayout.Label(arrow, imageStyle);
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal();
			
			// Singular wording only for exactly one, so 1 gives "1 like" and 0 gives "0 likes".
			string likeString = level.likesCount == 1 ? "like" : "likes";
			string dislikeString = level.dislikesCount == 1 ? "dislike" : "dislikes";
			
			// subtitleStyle is shared by the other labels, so its colour is saved, set to dark
			// green and then red for the counts, and restored before the plays label.
			Color originalColor = subtitleStyle.normal.textColor;
			subtitleStyle.normal.textColor = new Color(0, 0.44f, 0);
			GUILayout.Label(string.Format("{0} {1}", level.likesCount, likeString), subtitleStyle);
			subtitleStyle.normal.textColor = Color.red;
			GUILayout.Label(string.Format("{0} {1}", level.dislikesCount, dislikeString), subtitleStyle);
			subtitleStyle.normal.textColor = originalColor;
			GUILayout.Label(string.Format("{0} Plays", level.downloadCount), subtitleStyle);
			GUILayout.EndHorizontal();
			GUILayout.EndVertical();
			GUILayout.EndHorizontal();
			GUILayout.Label(levelSeparator, imageStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));
			GUILayout.EndVertical();
			// GetLastRect returns the rect of the vertical group just closed, so the invisible
			// button below covers the whole entry.
			Rect lastRect = GUILayoutUtility.GetLastRect();

			if (GUI.Button(lastRect, string.Empty, scrollViewDividerStyle))
			{
				// Acts only when myScrollView.selected is true. Registers the level with
				// MenuManager's current profile and sets its mission, game, pack and level ids
				// before opening LevelPreviewMenu; the pack id -2 matches the one performGetLevels
				// filters on.
				if (myScrollView.selected) {
					MenuManager.Instance.profiles.currentProfile.AddLevelToCommunity(level);
					MenuManager.Instance.MissionId = 0;
					MenuManager.Instance.GameId = 0;
					MenuManager.Instance.PackId = -2;
					MenuManager.Instance.LevelId = level.GameLevelId;
					MenuManager.Instance.levelToPreview = level;
					MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true, null);
				}
			}		
		}
	}
	
	/// <summary>
	/// Footer under the rows: first reveals more already-fetched levels, and only when all are
	/// shown offers to fetch the next server page. Example with increments 10 and 20: page 0 loads
	/// 20 levels and showResultCount becomes 10; "show me more" makes it 20; then "load me more"
	/// requests page 1, whose success raises the count to 30.
	/// </summary>
	private void DisplayEnd() {
		float height = listButtonARRect.GetRectAR().height;
		List<DefaultGameLevel> items = thisProfile.communityPack.Levels;
		
		if (items.Count == 0)
			return;
		
		if (showResultCount < items.Count) {
			if (GUILayout.Button("show me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
			{
				showResultCount += showResultIncrement;
			}
			return;
		}
		
		if (thisProfile.communityPack.hasMoreResults) {
			if (GUILayout.Button("load me more", navButtonStyle, GUILayout.MaxWidth(scrollARRect.GetRectAR().width), GUILayout.Height(height)))
			{	
				performGetLevels(lastPage + 1, SortFields.LEVEL_CREATED);
			}
		}

	}

	#region Toggle Setting Methods
	/// <summary>
	/// Sets a toggle and its remembered value together, so the next check sees no change and no
	/// command fires; server handlers use these to apply or revert states.
	/// </summary>
	private void setBothFriendValues(bool Value)
	{
		friendSelected = Value;
		tempFriendValue = Value;
	}

	private void setBothFollowValues(bool Value)
	{
		followSelected = Value;
		tempFollowValue = Value;
	}

	/// <summary>
	/// Returns true when the drawn toggle differs from the remembered value, flips the loading flag
	/// and stores the new value. The flip moves an idle true to false, and InformationWindow resets
	/// it to true after sending the command.
	/// </summary>
	private bool checkFriendToggled(bool currentValue)
	{
		if(currentValue != tempFriendValue)
		{
			friendToggleLoading = !friendToggleLoading;
			tempFriendValue = currentValue;
			return true;
		}
		return false;
	}
	
	private bool checkFollowToggled(bool currentValue)
	{
		if(currentValue != tempFollowValue)
		{
			followToggleLoading = !followToggleLoading;
			tempFollowValue = currentValue;
			return true;
		}
		return false;
	}
	#endregion

	#region NavButton Clicks
	/// <summary>
	/// Only logs; no menu is opened.
	/// </summary>
	private void gamesClicked()
	{
		Debug.Log ("Games Clicked");
	}

	/// <summary>
	/// Saves this screen's account id and response as the return entry, so coming back restores
	/// them without a blocking reload, and passes the profile and account id to LevelsListMenu.
	/// </summary>
	private void levelsClicked()
	{
		Debug.Log ("Levels Clicked");
		BackStackObject userProfileMenu = new BackStackObject(MenuManager.Instance.UserProfileMenu);
		userProfileMenu.add(ACCOUNT_ID, accountId);
		userProfileMenu.add(PROFILE_RESP, resp);
		BackStackObject bObject = new BackStackObject();
		bObject.add(LevelsListMenu.PROFILE_INFO, profileInfo);
		bObject.add(LevelsListMenu.ACCOUNT_ID, accountId);
		MenuManager.Instance.ActivateMenu<LevelsListMenu>(true, userProfileMenu, bObject);
	}

	/// <summary>
	/// Builds the same return entry and uses LevelsListMenu's keys for the data handed to
	/// GroupsListMenu.
	/// </summary>
	private void groupsClicked()
	{
		Debug.Log ("Groups Clicked");
		BackStackObject userProfileMenu = new BackStackObject(MenuManager.Instance.UserProfileMenu);
		userProfileMenu.add(ACCOUNT_ID, accountId);
		userProfileMenu.add(PROFILE_RESP, resp);
		BackStackObject bObject = new BackStackObject();
		bObject.add(LevelsListMenu.PROFILE_INFO, profileInfo);
		bObject.add(LevelsListMenu.ACCOUNT_ID, accountId);
		MenuManager.Instance.ActivateMenu<GroupsListMenu>(true, userProfileMenu, bObject);
	}

	/// <summary>
	/// FriendsListMenu gets only the return entry for this screen.
	/// </summary>
	private void friendsClicked()
	{
		Debug.Log ("Friends Clicked! - From " + this.GetType().Name);
		BackStackObject userProfileMenu = new BackStackObject(MenuManager.Instance.UserProfileMenu);
		userProfileMenu.add(ACCOUNT_ID, accountId);
		userProfileMenu.add(PROFILE_RESP, resp);
		MenuManager.Instance.ActivateMenu<FriendsListMenu>(true, userProfileMenu);
	}
	#endregion

	/// <summary>
	/// Waits a frame at a time until the download finishes or reports an error, then loads the
	/// bytes into a new texture sized to the picture rect and marks the image as loaded for
	/// InformationWindow.
	/// </summary>
	private IEnumerator PerformLoadImage(WWW www)
	{
		Debug.Log ("LOAD IMAGE: " + www.url.ToString());
		while (!www.isDone && www.error == null)
			yield return null;
		
		userProfilePicture = new Texture2D ((int)(userProfilePictureARRect.GetRectAR(profilePicturePosition).width), 
		                                    (int)(userProfilePictureARRect.GetRectAR(profilePicturePosition).height), 
		                                    TextureFormat.ARGB32, false);
		www.LoadImageIntoTexture(userProfilePicture);
		profileImageLoaded = true;
	}

	#region Server Commands
	/// <summary>
	/// All server commands below follow one pattern: the loading dialog is tied to the request's
	/// begin and end, completion and error go to the named handlers, and failed or invalid requests
	/// put the toggle back to its state before the click (false here).
	/// </summary>
	public void performRequestFriend()
	{
		if(profileInfo == null)
		{
			setBothFriendValues(false);
			return;
		}

		// Unlike the other commands, this one reads the account id from profileInfo rather than
		// resp.profileInfo.
		RequestFriendRequest request = new RequestFriendRequest (profileInfo.accountId);
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFriendValues(false);};
		request.OnRequestCompletion += onRequestFriendSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFriendValues(false);};
		request.OnRequestError += onRequestFriendFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Requesting user as friend...");
        
		ValtelorAPI.RequestFriend (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Request_Friend);
	}

	/// <summary>
	/// The local resp is the command's own response and hides the field; this.resp is the profile
	/// response. A valid answer sets isFriendRequested, so updateButtons shows "request pending"
	/// with the toggle on.
	/// </summary>
	public void onRequestFriendSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFriendRequested = true;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully requested friend.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Request_Friend_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFriendValues(false);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Request_Friend_Failed);
		}
	}
	
	/// <summary>
	/// Error path: the toggle goes back off, as before the request click.
	/// </summary>
	public void onRequestFriendFailure(APIRequest obj)
	{
		setBothFriendValues(false);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue requesting friend.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Request_Friend_Failed);
	}

	/// <summary>
	/// Sends an acceptance with NotifyFriend set; success sets isFriend, which makes updateButtons
	/// show "remove friend" with the toggle on.
	/// </summary>
	public void performAcceptFriend()
	{
		if (resp == null)
		{
			setBothFriendValues(false);
			return;
		}

		AcceptFriendRequest request = new AcceptFriendRequest (resp.profileInfo.accountId);
		request.NotifyFriend = true;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFriendValues(false);};
		request.OnRequestCompletion += onAcceptFriendSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFriendValues(false);};
		request.OnRequestError += onAcceptFriendFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Accepting user as friend...");
        
		ValtelorAPI.AcceptFriend (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Accept_Friend);
	}

	public void onAcceptFriendSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFriend = true;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully accepted friend.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Accept_Friend_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue accepting friend.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFriendValues(false);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Accept_Friend_Failed);
		}
	}
	
	public void onAcceptFriendFailure(APIRequest obj)
	{
		setBothFriendValues(false);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue accepting friend.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Accept_Friend_Failed);
	}

	/// <summary>
	/// Sends a rejection with NotifyFriend set; success clears all three friend flags, so
	/// updateButtons falls back to "friend request" with the toggle off.
	/// </summary>
	public void performRejectUser()
	{
		if (resp == null)
		{
			setBothFriendValues(false);
			return;
		}

		RejectFriendRequest request = new RejectFriendRequest (resp.profileInfo.accountId);
		request.NotifyFriend = true;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFriendValues(false);};
		request.OnRequestCompletion += onRejectUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFriendValues(false);};
		request.OnRequestError += onRejectUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Rejecting user...");
        
		ValtelorAPI.RejectFriend (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Reject_Friend);
	}

	public void onRejectUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFriend = false;
			this.resp.isFriendRequested = false;
			this.resp.isFriendRequestPending = false;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully rejected user.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Reject_Friend_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue rejecting user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFriendValues(false);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Reject_Friend_Failed);
		}
	}
	
	public void onRejectUserFailure(APIRequest obj)
	{
		setBothFriendValues(false);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue rejecting user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Reject_Friend_Failed);
	}

	/// <summary>
	/// The toggle was on before the click, so every failure path here puts it back to true rather
	/// than false.
	/// </summary>
	public void performRemoveFriend()
	{
		if (resp == null)
		{
			setBothFriendValues(true);
			return;
		}

		RemoveFriendRequest request = new RemoveFriendRequest (resp.profileInfo.accountId);
		request.AppName = MenuManager.Instance.AppSettings.AppName;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFriendValues(true);};
		request.OnRequestCompletion += onRemoveFriendSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFriendValues(true);};
		request.OnRequestError += onRemoveFriendFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Removing user as friend...");
        
		ValtelorAPI.RemoveFriend (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Remove_Friend);
	}

	/// <summary>
	/// Uses DefaultResponse rather than DefaultGSONResponse. On success, after the timed notice
	/// closes, the unfollow question is asked only if the block flow set
	/// followWithUnfollowQuestion, which is cleared first so it is asked once.
	/// </summary>
	public void onRemoveFriendSuccess(APIRequest obj)
	{
		DefaultResponse resp = obj.GetResponse<DefaultResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFriend = false;
			this.resp.isFriendRequested = false;
			this.resp.isFriendRequestPending = false;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully removed friend.", () => {
				if (followWithUnfollowQuestion == true) {
					followWithUnfollowQuestion = false;
					alsoUnfollowFriendDialog();
				}
			});
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Remove_Friend_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue removing friend.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFriendValues(true);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Remove_Friend_Failed);
		}
	}
	
	public void onRemoveFriendFailure(APIRequest obj)
	{
		setBothFriendValues(true);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue removing friend.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Remove_Friend_Failed);
	}

	/// <summary>
	/// Sends a connection update with IsFollowing true and the current isBlocked and isTrusted
	/// values; failures turn the follow toggle back off.
	/// </summary>
	public void performFollowUser()
	{
		if (resp == null)
		{
			setBothFollowValues(false);
			return;
		}

		ConnectionAddRequest request = new ConnectionAddRequest (resp.profileInfo.accountId);
		request.IsFollowing = true;
		request.IsBlocked = resp.isBlocked;
		request.IsTrusted = resp.isTrusted;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFollowValues(false);};
		request.OnRequestCompletion += onFollowUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFollowValues(false);};
		request.OnRequestError += onFollowUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Following user...");
        
		ValtelorAPI.ConnectionAdd (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Follow_User);
	}

	/// <summary>
	/// Success sets isFollowing, so updateButtons shows "unfollow" with the toggle on.
	/// </summary>
	public void onFollowUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFollowing = true;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully following user.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Follow_User_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue following user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFollowValues(false);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Follow_User_Failed);
		}
	}
	
	public void onFollowUserFailure(APIRequest obj)
	{
		setBothFollowValues(false);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue following user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Follow_User_Failed);
	}

	/// <summary>
	/// Same request type with IsFollowing false; failures turn the toggle back on, its state before
	/// the click.
	/// </summary>
	public void performUnfollowUser()
	{
		if (resp == null)
		{
			setBothFollowValues(true);
			return;
		}

		ConnectionAddRequest request = new ConnectionAddRequest ((long)resp.profileInfo.accountId);
		request.IsFollowing = false;
		request.IsBlocked = resp.isBlocked;
		request.IsTrusted = resp.isTrusted;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection"); setBothFollowValues(true);};
		request.OnRequestCompletion += onUnfollowUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null); setBothFollowValues(true);};
		request.OnRequestError += onUnfollowUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Unfollowing user...");
        
		ValtelorAPI.ConnectionAdd (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unfollow_User);
	}

	/// <summary>
	/// Success clears isFollowing, so updateButtons shows "follow" with the toggle off.
	/// </summary>
	public void onUnfollowUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFollowing = false;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully unfollowed user.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unfollow_User_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue unfollowing user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			
			setBothFollowValues(true);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unfollow_User_Failed);
		}
	}
	
	public void onUnfollowUserFailure(APIRequest obj)
	{
		setBothFollowValues(true);
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue unfollowing user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unfollow_User_Failed);
	}

	/// <summary>
	/// Block and flag commands have no toggle, so their failure paths only show messages.
	/// </summary>
	public void performBlockUser()
	{
		if(resp == null)
			return;

		BlockAccountRequest request = new BlockAccountRequest(resp.profileInfo.accountId);
		request.BlockFlagValue = true;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");};
		request.OnRequestCompletion += onBlockUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null);};
		request.OnRequestError += onBlockUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Blocking user...");
		
		ValtelorAPI.BlockAccount(request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Block_User);
	}

	/// <summary>
	/// "yes" removes the friend, and the remove-success handler then asks about unfollowing if
	/// flagged; "no" goes straight to the unfollow question when the flag is set.
	/// </summary>
	public void alsoRemoveFriendDialog()
	{
		DialogManager.Instance.ShowChoice ("Remove Friend?", "Also remove user as friend?", false, false, "yes", () => {
			performRemoveFriend ();
		}, "no", () => {
			if (followWithUnfollowQuestion == true) 
            {
				followWithUnfollowQuestion = false;
				alsoUnfollowFriendDialog();
			}
		});
	}

	/// <summary>
	/// "yes" sends the unfollow; "no" does nothing.
	/// </summary>
	public void alsoUnfollowFriendDialog()
	{
		DialogManager.Instance.ShowChoice ("Unfollow User?", "Also unfollow user?", false, false, "yes", () => {
			performUnfollowUser ();
		}, "no", null);
	}

	/// <summary>
	/// After a successful block and its timed notice: a friend who is also followed gets
	/// followWithUnfollowQuestion set and the remove-friend question, which leads to the unfollow
	/// question; a friend not followed gets only the remove-friend question; a followed non-friend
	/// gets only the unfollow question.
	/// </summary>
	public void onBlockUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isBlocked = true;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully blocked user.", () => {
				if (this.resp.isFriend) { 
					if (this.resp.isFollowing) { 
						followWithUnfollowQuestion = true;
					} 
					alsoRemoveFriendDialog();
				} else if (this.resp.isFollowing) {
					alsoUnfollowFriendDialog();
				}
			});
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Block_User_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue blocking user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Block_User_Failed);
		}
	}
	
	public void onBlockUserFailure(APIRequest obj)
	{
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue blocking user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Block_User_Failed);
	}

	/// <summary>
	/// Same block request with BlockFlagValue false; success clears isBlocked so the options menu
	/// offers "block user" again.
	/// </summary>
	public void performUnblockUser()
	{
		if(resp == null)
			return;

		BlockAccountRequest request = new BlockAccountRequest(resp.profileInfo.accountId);
		request.BlockFlagValue = false;
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");};
		request.OnRequestCompletion += onUnblockUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null);};
		request.OnRequestError += onUnblockUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Unblocking user...");
		
		ValtelorAPI.BlockAccount(request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unblock_User);
	}

	public void onUnblockUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isBlocked = false;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully unblocked user.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unblock_User_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue unblocking user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unblock_User_Failed);
		}
	}
	
	public void onUnblockUserFailure(APIRequest obj)
	{
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue unblocking user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unblock_User_Failed);
	}

	/// <summary>
	/// Removes this account's flag; success clears isFlagged so the options menu offers "flag user"
	/// again.
	/// </summary>
	public void performDeleteFlag()
	{
		if(resp == null)
			return;
		
		DeleteFlagRequest request = new DeleteFlagRequest(FlagObjectType.ACCOUNT, resp.profileInfo.accountId);
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");};
		request.OnRequestCompletion += onDeleteFlagSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null);};
		request.OnRequestError += onDeleteFlagFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Removing flag...");
		
		ValtelorAPI.DeleteFlag(request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Delete_User_Flag);
	}

	public void onDeleteFlagSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFlagged = false;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully removed flag.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Delete_User_Flag_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue removing flag.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Delete_User_Flag_Failed);
		}
	}
	
	public void onDeleteFlagFailure(APIRequest obj)
	{
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue removing flag.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Delete_User_Flag_Failed);
	}

	/// <summary>
	/// Flags this account; success sets isFlagged so the options menu offers "remove flag".
	/// </summary>
	public void performFlagUser()
	{
		if(resp == null)
			return;

		FlagObjectRequest request = new FlagObjectRequest(FlagObjectType.ACCOUNT, resp.profileInfo.accountId);
		request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
		request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		request.OnRequestFailed += (obj) => {DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");};
		request.OnRequestCompletion += onFlagUserSuccess;
		request.OnRequestInvalid += (obj) => {DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null);};
		request.OnRequestError += onFlagUserFailure;
		request.ExternalData = new APILoadingData(true, true, false, "Flagging user...");
		
		ValtelorAPI.FlagObject(request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Flag_User);
	}

	public void onFlagUserSuccess(APIRequest obj)
	{
		DefaultGSONResponse resp = obj.GetResponse<DefaultGSONResponse>();
		
		if (resp == null)
			return;
		
		if (resp.valid)
		{
			this.resp.isFlagged = true;
			updateButtons();
			DialogManager.Instance.ShowTimedDialog(2, "Successfully flagged user.", null);
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Flag_User_Success);
		}
		else
		{
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue flagging user.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Flag_User_Failed);
		}
	}
	
	public void onFlagUserFailure(APIRequest obj)
	{
		DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue flagging user.", null);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Flag_User_Failed);
	}
	#endregion

	#region Private Functions
	/// <summary>
	/// Flips only the local toggle; the next InformationWindow pass sees the change through
	/// checkFriendToggled and sends the matching command.
	/// </summary>
	private void AddRemoveFriend()
	{
		friendSelected = !friendSelected;
	}
	
	private void FollowUnfollowFriend()
	{
		followSelected = !followSelected;
	}
	
	/// <summary>
	/// Requests the profile with profile, contact, app, stats and connection data, plus the
	/// caller's connection to accountId, which supplies the relationship flags.
	/// </summary>
	private void FetchProfile()
	{
		ProfileRequest request = new ProfileRequest();
		
		request.AddFilter(ProfileFilters.PROFILE);
		request.AddFilter(ProfileFilters.PROFILE_CONTACT);
		request.AddFilter(ProfileFilters.APPS);
		request.AddFilter(ProfileFilters.APPS_STATS);
		request.AddFilter(ProfileFilters.CONNECTIONS);
		request.AddFilter(ProfileFilters.CONNECTIONS_FRIENDS_GROUP);
		request.AddFilter(ProfileFilters.CONNECTIONS_PRIVATE_GROUP);
		request.ConnectionAccountId = accountId;

		// In background mode no loading dialog is tied to the request, so the restored screen
		// stays usable while it refreshes.
		if (loadProfileInBackground == false) {
			request.OnRequestBegin += (obj) => DialogManager.Instance.ShowLoading(obj);
			request.OnRequestEnd += (obj) => DialogManager.Instance.HideLoading(obj);
		}

		request.OnRequestCompletion += FetchProfileSuccess;
		request.OnRequestError += (obj) => DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		request.OnRequestFailed += (obj) => DialogManager.Instance.ShowTimedDialog(2, "Not Connected To Internet.", null);
		request.OnRequestInvalid += (obj) => DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.", null);
		request.ExternalData = new APILoadingData(true, true, true, "Getting User Profile...");
		
		ValtelorAPI.GetUserProfile(request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Profile_Get);
	}
	
	/// <summary>
	/// Deserializes the raw response text into resp, replacing any restored one. On a valid
	/// response the profile is stored in the shared cache and read back, so thisProfile,
	/// profileInfo and friendInfo all refer to the cached entry.
	/// </summary>
	private void FetchProfileSuccess(APIRequest request)
	{
		resp = JsonMapper.ToObject<ProfileResponse>(request.Response);

		if (resp == null)
			return;
		
		if (resp.valid)
		{
			// accountId must parse as an int here.
			MenuManager.Instance.profiles.UpdateProfile (new UserProfile (int.Parse(accountId), resp.profileInfo, resp.appInfo, resp.friendInfo));
			thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
			profileInfo = thisProfile.profileInfo;
			friendInfo = thisProfile.friendInfo;

			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Profile_Get_Success);

			updateButtons();
			
			// Clears stale levels before page 0 is requested, so DisplayLevels starts from an
			// empty list.
			thisProfile.communityPack.Levels.Clear();
			performGetLevels(0, SortFields.LEVEL_CREATED);
		}
		else
		{
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Profile_Get_Failed);
			DialogManager.Instance.ShowTimedDialog(2, "We're sorry, but there was an issue getting user profile.", null);
			
			if (resp.message.Length > 0)
			{
				Debug.Log (resp.message.ToString());
			}
		}
	}
	
	/// <summary>
	/// Fetches one page of this user's friends-visible and public levels, newest first by the given
	/// sort field, and records the page index for "load me more".
	/// </summary>
	private void performGetLevels(int page, SortFields sortField) {
		lastPage = page;

		FindLevelRequest request = new FindLevelRequest();
		request.OwnerId = long.Parse(accountId);
		request.SortField = sortField;
		// Page receives an item offset, not a page number: page 1 with getResultIncrement 20 gives
		// 20, page 2 gives 40.
		request.Page = page * getResultIncrement;
		request.PageSize = getResultIncrement;
		request.ResultsInDescendingOrder = true;
		request.ReturnScores = true;
		request.AddOwnershipFilters(Ownership.FRIENDS, Ownership.PUBLIC);
		request.ReturnGameObjectCount = true;
		request.AddPackIds(-2);
		request.AddResponseGroups(ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY, ResponseGroup.PROFILE);
		
		request.OnRequestCompletion += getLevelsSuccess;
		request.OnRequestError += ServerDown;
		// The title shows the loading suffix while the request runs; when it ends the plain title
		// and the zero-state text are set, whether or not it succeeded.
		request.OnRequestBegin += obj => {
			levelsListTitle = "User's Published Levels - Loading...";
		};
		request.OnRequestEnd += obj => {
			levelsListTitle = "User's Published Levels";
			zeroStateText = "User has no published levels.";
		};
		request.OnRequestFailed += obj => DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or you Internet connection");
		request.OnRequestInvalid += obj => DialogManager.Instance.ShowAlert("Invalid Identifier", "Please ensure that you are logged in!");
		
		ValtelorAPI.FindLevels(request);
	}

    /// <summary>
    /// An invalid or missing response shows an alert and leaves showResultCount unchanged.
    /// Otherwise the parser takes thisProfile and the response, the visible row cap grows by
    /// showResultIncrement, and thisProfile is read again from the cache.
    /// </summary>
    private void getLevelsSuccess(APIRequest request) {
        AppResponse response = request.GetResponse<AppResponse>();

        if (response == null || (!response.valid))
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
            return;
        }
        
		AppDataHelper parser = new AppDataHelper();
        MissionResponse missionResponse = parser.ParseAppResponse(thisProfile, response);
        showResultCount += showResultIncrement;
		thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
	}
	
	/// <summary>
	/// Error handler for level requests; shows a plain alert.
	/// </summary>
	private void ServerDown(APIRequest request)
	{
		DialogManager.Instance.ShowAlert ("Server Unavailable");
	}
	#endregion // Private Functions

	#region AppResponse Parser Helpers
	/// <summary>
	/// True unless Unity reports the network as not reachable; InformationWindow checks it before
	/// starting a picture download.
	/// </summary>
	public bool HasInternetConnection
	{
		get { return iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable; }
	}
	#endregion
}
