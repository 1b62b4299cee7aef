/*
 * Shows a profile screen for one account using Unity's immediate-mode GUI. It has a banner with
 * back and more-options buttons, an info panel with picture, name, gender and location, a friend
 * action button and friend count, and a paged list of that account's published levels. OnEnable
 * resets all per-visit state, takes the account id from MenuManager or from a saved back-stack
 * object, builds the styles and calls FetchProfile. Its success handler stores the ProfileResponse
 * in resp, derives the button labels in updateButtons and requests level page 0; each level page
 * that arrives raises showResultCount. Block, flag and friend actions each send one request and,
 * on a valid reply, flip a flag on resp and call updateButtons, so the labels that steer the next
 * click stay in step with the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using Valtelor;

public class PCUserProfileMenu : MonoBehaviour
{
	/// <summary>
	/// Used for level arrow buttons; OnEnable gives it the empty texture as background and
	/// image-only layout, so only an image is drawn.
	/// </summary>
	private GUIStyle levelArrowStyle = new GUIStyle();
	/// <summary>
	/// Works with profileImageLoading as a small download state machine: loaded and not loading
	/// starts a download, which sets loaded false until PerformLoadImage finishes. Loading then
	/// stays true, so the picture is fetched once per OnEnable.
	/// </summary>
	private bool profileImageLoaded = true;
	private int selectedLevel;
	private Texture[] myLevels;
	/// <summary>
	/// Taken from the same GameObject in Start; DisplayLevels only opens a level while its selected
	/// flag is set.
	/// </summary>
	private ScrollableView myScrollView;
	private GUIStyle levelTitleStyle;
	private GUIStyle subtitleStyle;
	private GUIStyle largeTextStyle;
	private GUIStyle smallTextStyle;
	private GUIStyle navButtonStyle;
	private GUIStyle middleLeftText;
	private GUIStyle middleCenterText;
	private GUIStyle scrollViewDividerStyle;
	private GUIStyle imageStyle;
	private Vector2 scrollViewVectorLevel;

	public ARRect windowRect;
	public ARRect bannerRect;
	public Vector2 backButtonPosition;
	public Vector2 settingsButtonPosition;
	/// <summary>
	/// One ARRect size serves several spots: GetRectAR(position) places it at the given Vector2, so
	/// the back and more buttons share this size at different positions.
	/// </summary>
	public ARRect navButtonARRect;
	public ARRect infoContainerRect;

	public ARRect profilePictureARRect;
	public Vector2 profilePicturePosition;
	public ARRect nameARRect;
	public Vector2 namePosition;
	public ARRect informationARRect;
	public Vector2 informationPosition;
	public ARRect containerARRect;
	public ARRect listButtonARRect;

	/// <summary>
	/// Gets Update each frame and Render inside LevelsWindow, and calls back into DisplayLevels for
	/// the rows and DisplayEnd for the footer.
	/// </summary>
	public ScrollViewer viewer;

	public ARRect dividerARRect;
	public Vector2 topDividerPosition;
	public Vector2 bottomDividerPosition;

	public ARRect actionArrowARRect;
	public Vector2 friendsArrowPosition;
	public ARRect actionTextARRect;
	public Vector2 friendsTextPosition;
	public ARRect actionClickableARRect;
	public Vector2 friendsClickablePosition;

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
	public ARRect scrollViewArrowARRect;

	/// <summary>
	/// Replaced by a new texture each time PerformLoadImage completes; drawn only while
	/// profileImageLoaded is true and the profile has an image URL.
	/// </summary>
	public Texture2D profilePicture;
	public Texture2D placeholderProfilePicture;
	public Texture2D placeholderLevelPicture;
	public Texture2D arrow;
	public Texture2D edit;
	public Texture2D trash;
	public Texture2D playArrow;
	public Texture2D underline;
	public Texture2D friendsIcon;
	public Texture2D empty;
	public Texture2D checkMark;
	public Texture2D levelSeparator;

	private bool profileImageLoading;
	private WWWForm form;
	/// <summary>
	/// Null until FetchProfileSuccess gets a valid reply; InformationWindow draws nothing while it
	/// is null, and performRequestFriend does nothing.
	/// </summary>
	private ProfileInfoData profileInfo;
	private FriendInfoData friendInfo;
	/// <summary>
	/// Latest profile reply, either fetched or restored from the back stack. updateButtons reads
	/// its blocked, flagged and friend flags, and every success callback writes them. Block, flag,
	/// remove, accept and reject requests do nothing while it is null.
	/// </summary>
	private ProfileResponse resp;

	/// <summary>
	/// These three labels are compared as exact strings in the click handlers, so the text set in
	/// updateButtons and the literals checked in BannerWindow and InformationWindow must stay
	/// identical. They are empty until updateButtons first runs.
	/// </summary>
	private string friendButtonText;
	private string blockButtonText;
	private string flagButtonText;
	
	/// <summary>
	/// Holds the friend state set by setBothFriendValues; failure callbacks restore it to the value
	/// that matches the unchanged relationship.
	/// </summary>
	private bool friendSelected;
	private bool tempFriendValue;
	private bool friendToggleLoading;

	/// <summary>
	/// Keys for the BackStackObject that friendsClicked fills and OnEnable reads back when the user
	/// returns to this menu.
	/// </summary>
	private static string ACCOUNT_ID = "Account_Id";
	private static string PROFILE_RESP = "Profile_Resp";
	
	private string accountId;

	/// <summary>
	/// Entry for the viewed account in MenuManager's profile registry; its communityPack.Levels
	/// holds the fetched levels. LevelsWindow skips rendering while it is null.
	/// </summary>
	private UserProfile thisProfile;
	/// <summary>
	/// True when the menu is re-entered from the back stack; FetchProfile then refreshes without
	/// showing the loading dialog over the restored content.
	/// </summary>
	private bool loadProfileInBackground;

	public ARRect scrollARRect;
	/// <summary>
	/// showResultIncrement is how many rows one "show me more" reveals, and getResultIncrement is
	/// how many levels one server page holds. With the defaults, page 0 brings 20 levels and shows
	/// 10. "show me more" shows 20, then "load me more" asks for page 1, and its arrival raises the
	/// count to 30.
	/// </summary>
	public int showResultIncrement = 10;
	public int getResultIncrement = 20;
	private int showResultCount = 0;
	private int lastPage = 0;
	
	/// <summary>
	/// Set by the level request's begin and end events, so the title shows a loading suffix while a
	/// page is in flight.
	/// </summary>
	private string levelTitle = string.Empty;

	/// <summary>
	/// Stays empty until the first level request ends, so an empty list shows a blank label instead
	/// of the no-levels message while it loads.
	/// </summary>
	string zeroStateText = string.Empty;

	private void Awake()
	{
		// Keeps Update and OnGUI from running until something enables the component; enabling it
		// runs OnEnable, which is what loads data for each visit.
		this.enabled = false;
	}
	// Use this for initialization
	void Start ()
	{
		// Start runs once per component, so the viewer callbacks are subscribed only once even
		// though OnEnable runs on every visit.
		myScrollView = gameObject.GetComponent<ScrollableView> ();
		// Nests the rects so the scroll area is laid out inside the levels container and the row
		// width inside the scroll area.
		viewer.scrollARRect.parent = containerARRect;
		scrollARRect.parent = viewer.scrollARRect;
		viewer.onRenderList += DisplayLevels;
		viewer.onRenderListEnd += DisplayEnd;
	}
	void Update()
	{
		viewer.Update ();
	}
	void OnEnable()
	{
		// Clears the logged-in user's community level list; the viewed account's list is cleared
		// separately below.
		MenuManager.Instance.profiles.currentProfile.communityPack.Levels.Clear ();

		profileInfo = null;
		friendInfo = null;
		profileImageLoaded = true;
		profileImageLoading = false;
		
		friendButtonText = string.Empty;
		blockButtonText = string.Empty;
		flagButtonText = string.Empty;
		zeroStateText = string.Empty;

		tempFriendValue = false;
		friendSelected = false;
		// friendToggleLoading starts true on each visit.
		friendToggleLoading = true;
		
		resp = null;

		showResultCount = 0;
		lastPage = 0;
		// With no back-stack object the id comes from MenuManager. Otherwise the saved id and
		// reply are restored and updateButtons runs at once, so the buttons show right away while
		// FetchProfile refreshes quietly.
		if (MenuManager.Instance.tempBackStackObject == null) {
			loadProfileInBackground = false;
			accountId = MenuManager.Instance.userProfileId;
		} else {
			Debug.Log ("Response get bypassed because of on back");
			accountId = MenuManager.Instance.tempBackStackObject.getString(ACCOUNT_ID);

			resp = MenuManager.Instance.tempBackStackObject.getProfileResponse(PROFILE_RESP);
			loadProfileInBackground = true;

			updateButtons ();
		}
		
		// getProfile can return null for an account not yet in the registry, hence the chain of
		// null checks before clearing its levels.
		thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
		if (thisProfile != null && thisProfile.communityPack != null && thisProfile.communityPack.Levels != null) {
			thisProfile.communityPack.Levels.Clear ();
		}

		navButtonStyle = MenuManager.Instance.menuSkin.FindStyle ("NavButton");

		// Styles that get new alignment are copies made with new GUIStyle, so changing them leaves
		// the shared skin styles alone; navButtonStyle and imageStyle are used unchanged and are
		// not copied.
		subtitleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextXSmall"));
		subtitleStyle.alignment = TextAnchor.MiddleLeft;
		subtitleStyle.stretchHeight = true;

		levelTitleStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextMedium"));
		levelTitleStyle.alignment = TextAnchor.UpperLeft;

		middleLeftText = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextSmall"));
		middleLeftText.alignment = TextAnchor.MiddleLeft;

		middleCenterText = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextSmall"));

		imageStyle = MenuManager.Instance.menuSkin.FindStyle ("Image");

		smallTextStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextXSmall"));
		smallTextStyle.alignment = TextAnchor.UpperLeft;

		largeTextStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("SecondaryTextMedium"));
		largeTextStyle.alignment = TextAnchor.UpperLeft;

		scrollViewDividerStyle = new GUIStyle (MenuManager.Instance.menuSkin.FindStyle ("ScrollViewItem"));
		levelArrowStyle.normal.background = empty;
		levelArrowStyle.imagePosition = ImagePosition.ImageOnly;

		// MyProfile_Viewed is sent on every visit; TheirProfile_Viewed is sent only when the
		// account id parses as a long and carries that number.
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.MyProfile_Viewed);
		long id;
		if (long.TryParse (accountId, out id)) {
			ValtelorAPI.SendAnalytic (AnalyticDefinedTags.TheirProfile_Viewed, id);
		}
		
		FetchProfile ();
	}
	
	void OnGUI ()
	{
		// Windows 1 to 4 hold the visible panels. Window 1000 is the full background; it is drawn
		// last but sends itself to the back from inside its own function.
		GUI.skin = MenuManager.Instance.menuSkin;
		GUI.Window (1, bannerRect.GetRectAR (), BannerWindow, "Profile", GUI.skin.FindStyle ("BannerWindow"));

		GUI.Window (2, infoContainerRect.GetRectAR (), InformationWindow, string.Empty, GUI.skin.FindStyle ("ContainerWindow"));

		GUI.Window (3, levelTitleRect.GetRectAR (), LevelsTitleWindow, string.Empty, GUI.skin.FindStyle ("ContainerWindow"));

		GUI.Window(4, containerARRect.GetRectAR(), LevelsWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));

		GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}
	private void BackgroundWindow(int id){
		// Each window function lowers GUI.depth before drawing its contents.
		GUI.depth--;
		GUI.BringWindowToBack (id);
	}
	
	void BannerWindow (int id)
	{
		GUI.depth--;

		// Hiding the loading dialog first keeps a pending request's spinner from staying over the
		// previous menu.
		if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle))
		{
			DialogManager.Instance.HideDialog("LoadingDialog");
			MenuManager.Instance.onBack();
		}

		if (GUI.Button ( navButtonARRect.GetRectAR (settingsButtonPosition), "more", navButtonStyle)) {
			DialogManager.Instance.HideDialog("LoadingDialog");
			// Both choice buttons show the current labels, and each delegate reads the label again
			// when clicked to pick the action. With labels still empty before updateButtons, the
			// else branches run, and those return at once while resp is null.
			DialogManager.Instance.ShowChoice("More Options", string.Empty,
           		true, true, blockButtonText, delegate()
			                       {
										if (blockButtonText.Equals("unblock user")){
											performUnblockUser();
										} else {
											performBlockUser();
										}
           							}, flagButtonText, delegate()
								    {
										if (flagButtonText.Equals("remove flag")){
											performDeleteFlag();
										} else {
											performFlagUser();
										}
           							});
		}
	}
	
	void InformationWindow (int id)
	{
		GUI.depth--;

		if (profileInfo == null) {
			return;
		}
		// Shows the downloaded picture only while profileImageLoaded is true and the profile has
		// an image URL. The first pass with a URL and a connection starts the download and turns
		// profileImageLoaded off, so the placeholder is drawn until PerformLoadImage sets it back.
		if (profileImageLoaded && !profileInfo.getProfileImage().Equals(string.Empty)){ 
			if (!profileImageLoading && HasInternetConnection) {
				Debug.Log(profileInfo.getProfileImage());
				WWW www = new WWW(profileInfo.getProfileImage());
				profileImageLoading = true;
				profileImageLoaded = false;
				StartCoroutine(PerformLoadImage(www));
			}
			// The button has an empty body and draws the picture with no style; a click does
			// nothing.
			if (GUI.Button (profilePictureARRect.GetRectAR(profilePicturePosition), profilePicture, GUIStyle.none)) {
			}
		} else {
			if(GUI.Button(profilePictureARRect.GetRectAR(profilePicturePosition), placeholderProfilePicture, GUIStyle.none)){
			}
		}

		GUI.Label (nameARRect.GetRectAR(namePosition), profileInfo.getDisplay (), largeTextStyle);
		// The info line is built from gender plus city and state code. With both city and state
		// empty, or no address at all, it falls back to the gender or "No Information". Gender
		// "F", city "Springfield", state code "IL" gives "F | Springfield, IL".
		if (profileInfo.getGender ().Equals (string.Empty)) {
			if (profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null){
				// The empty check looks at getState while the text uses getStateCode, so a state
				// with an empty code still takes the formatted branch.
				if (profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty)){
					GUI.Label (informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
				} else {
					GUI.Label (informationARRect.GetRectAR(informationPosition), profileInfo.contact.contactInfo.address.getCity () + ", " + profileInfo.contact.contactInfo.address.getStateCode (), smallTextStyle);	
				}
			} else {
				GUI.Label (informationARRect.GetRectAR(informationPosition), "No Information", smallTextStyle);
			}
		} else {
			if (profileInfo.contact != null && profileInfo.contact.contactInfo != null && profileInfo.contact.contactInfo.address != null){
				if (profileInfo.contact.contactInfo.address.getCity().Equals(string.Empty) && profileInfo.contact.contactInfo.address.getState().Equals(string.Empty)){
					GUI.Label (informationARRect.GetRectAR(informationPosition), profileInfo.getGender (), smallTextStyle);
				} else {
					GUI.Label (informationARRect.GetRectAR(informationPosition), profileInfo.getGender () + " | " + profileInfo.contact.contactInfo.address.getCity () + ", " + profileInfo.contact.contactInfo.address.getStateCode (), smallTextStyle);	
				}
			} else {
				GUI.Label (informationARRect.GetRectAR(informationPosition), profileInfo.getGender (), smallTextStyle);
			}
		}
		
		// The label is passed as both text and tooltip, and the click is routed by exact label
		// text. "request pending" only shows a wait message and returns early.
		if (GUI.Button(Add_RemoveFriendARRect.GetRectAR(Add_RemoveFriendPosition), new GUIContent(friendButtonText, friendButtonText), navButtonStyle)){
			if (friendButtonText.Equals("request pending")){
				setBothFriendValues(true);
				DialogManager.Instance.ShowTimedDialog(2.0f, "Waiting for user to respond to request.", null);
				return;
			}else if (friendButtonText.Equals("remove friend")){
				performRemoveFriend();
			} else if (friendButtonText.Equals("answer request")){
				// An incoming request offers accept or reject; each choice sends its own request
				// and updates the labels on success.
				DialogManager.Instance.ShowChoice("Add as friend?", "Accept or reject user as friend.",
                                                  false, true, "accept", delegate() {
														performAcceptFriend();
           							} , "reject", delegate() {
														performRejectUser();
           							});
			} else if (friendButtonText.Equals("friend request")){
				performRequestFriend();
			}
		}

		GUI.DrawTexture (dividerARRect.GetRectAR(topDividerPosition), underline);

		// Shows 0 friends until the profile fetch fills friendInfo.
		int friendCount = 0;
		if (friendInfo != null)
			friendCount = friendInfo.friendCount;
		GUI.Label (actionTextARRect.GetRectAR(friendsTextPosition), friendCount + " friends", middleLeftText);
		GUI.DrawTexture (actionArrowARRect.GetRectAR(friendsArrowPosition), arrow);

		GUI.DrawTexture (dividerARRect.GetRectAR(bottomDividerPosition), underline);
		
		// An invisible button over the whole friends row, drawn after the text and arrow so the
		// full row opens the friends list.
		if (GUI.Button (actionClickableARRect.GetRectAR(friendsClickablePosition), empty, GUIStyle.none)){
			friendsClicked();
		}
	}

	void LevelsTitleWindow(int id){
		GUI.depth--;
		GUI.Label (titleLevelsARRect.GetRectAR(titleLevelsPosition), levelTitle, levelTitleStyle);
	}

	void LevelsWindow (int id)
	{
		// Nothing renders until a profile entry exists, because DisplayLevels and DisplayEnd read
		// thisProfile.communityPack without null checks.
		if (thisProfile == null) {
			return;
		}
		viewer.Render ();
	}	

	private void DisplayLevels(){
		// Iterates a copy so a callback that clears or refills Levels during this GUI pass does
		// not change the list being drawn.
		List <DefaultGameLevel> levels = new List<DefaultGameLevel>(thisProfile.communityPack.Levels);
		if (levels.Count == 0) {
			GUILayout.Label (zeroStateText, subtitleStyle, null); 
		} else {

					// Draws at most showResultCount rows and skips indexes past the list end; a
					// count of 10 with 7 levels draws 7.
					for (int i=0; i<showResultCount; i++) {
						if (i >= levels.Count)
							continue;
						DefaultGameLevel level = levels [i];
						string levelName = level.LevelName;
						if (string.IsNullOrEmpty (levelName))
							levelName = "Untitled Level";
						
						GUILayout.BeginVertical (GUILayout.MaxWidth (scrollARRect.GetRectAR ().width), GUILayout.MaxHeight (scrollViewArrowARRect.GetRectAR ().height));
						GUILayout.BeginHorizontal ();
						GUILayout.Label (string.Format ("{0}", levelName), subtitleStyle);
						GUILayout.FlexibleSpace ();
						GUILayout.Label (playArrow, imageStyle, GUILayout.Width (scrollViewArrowARRect.GetRectAR ().width), GUILayout.Height (scrollViewArrowARRect.GetRectAR ().height));
						// GetLastRect returns the play-arrow label's rect, and an empty button
						// with the divider style is laid over it, so only the arrow is clickable.
						Rect r = GUILayoutUtility.GetLastRect ();
						if (GUI.Button (r, "", scrollViewDividerStyle)) {
							if (myScrollView.selected) {
								// Before opening the preview, the level is added to the current
								// user's community list and MenuManager's ids are set: mission and
								// game to 0, pack to -2 (the same pack id performGetLevels filters
								// on), level to this level's id.
								MenuManager.Instance.profiles.currentProfile.AddLevelToCommunity (level);
								
								MenuManager.Instance.MissionId = 0;
								MenuManager.Instance.GameId = 0;
								MenuManager.Instance.PackId = -2;
								MenuManager.Instance.LevelId = level.GameLevelId;
								MenuManager.Instance.levelToPreview = level;
								MenuManager.Instance.ActivateMenu ("LevelPreviewMenu", true, null);
							}
						}
						GUILayout.EndHorizontal ();
						GUILayout.Label (levelSeparator, imageStyle, GUILayout.Width (scrollARRect.GetRectAR ().width), GUILayout.ExpandWidth (true));
						GUILayout.EndVertical ();
			
					}
		}
	}

	/// <summary>
	/// Footer under the list. While fewer rows are shown than are loaded, "show me more" reveals
	/// showResultIncrement more without a request. Once all loaded rows are shown and the pack
	/// reports more results, "load me more" fetches the page after lastPage. An empty list gets no
	/// footer.
	/// </summary>
	private void DisplayEnd(){
		float boundHeight = listButtonARRect.GetRectAR ().height;
		
		List <DefaultGameLevel> myLevels = thisProfile.communityPack.Levels;
		
		if (myLevels.Count != 0) {
			if (showResultCount < myLevels.Count) {
				if (GUILayout.Button ("show me more", navButtonStyle, GUILayout.MaxWidth (scrollARRect.GetRectAR ().width), GUILayout.Height (boundHeight))) {
					showResultCount += showResultIncrement;
				}
			} else {
				if (thisProfile.communityPack.hasMoreResults) {
					if (GUILayout.Button ("load me more", navButtonStyle, GUILayout.MaxWidth (scrollARRect.GetRectAR ().width), GUILayout.Height (boundHeight))) {
						performGetLevels (lastPage + 1, SortFields.LEVEL_CREATED);
					}
				} 
				
			}
		} 
	}

	private void gamesClicked(){
		Debug.Log ("Games Clicked");
	}
	private void levelsClicked(){
		Debug.Log ("Levels Clicked");
		BackStackObject bso = new BackStackObject ();
		bso.add (LevelsListMenu.PROFILE_INFO, profileInfo);
		bso.add (LevelsListMenu.ACCOUNT_ID, string.Empty);
		MenuManager.Instance.ActivateMenu <LevelsListMenu> (true, null, bso);	
	}
	private void groupsClicked(){
		Debug.Log ("Groups Clicked");
		MenuManager.Instance.ActivateMenu <GroupsListMenu> (true, null);
	}
	private void friendsClicked(){
		Debug.Log ("Friends Clicked! - From " + GetType().Name);
		// Saves the account id and current reply with this menu, so coming back restores the
		// screen through the back-stack branch of OnEnable.
		BackStackObject bso = new BackStackObject (MenuManager.Instance.UserProfileMenu);
		bso.add(ACCOUNT_ID, accountId);
		bso.add(PROFILE_RESP, resp);
		MenuManager.Instance.ActivateMenu <FriendsListMenu> (true, bso);
	}
	
	/// <summary>
	/// Polls once per frame until the download finishes or reports an error. It then creates an
	/// RGBA32 texture sized to the picture rect and loads the bytes into it; Unity resizes the
	/// texture to the image. Setting profileImageLoaded lets InformationWindow draw it.
	/// </summary>
	private IEnumerator PerformLoadImage(WWW www){
		Debug.Log ("LOAD IMAGE: "+www.url.ToString());
		while (!www.isDone && www.error == null) {
			yield return null;
		}
		profilePicture = new Texture2D ((int)profilePictureARRect.GetRectAR(profilePicturePosition).width, (int)profilePictureARRect.GetRectAR(profilePicturePosition).height, TextureFormat.RGBA32, false);
		www.LoadImageIntoTexture(profilePicture);
		profileImageLoaded = true;
	}

	private void performGetLevels (int page, SortFields sortField) {
		// lastPage is recorded before the request is sent, so "load me more" counts from the
		// latest requested page.
		lastPage = page;
		
		FindLevelRequest findRequest = new FindLevelRequest ();
		// long.Parse throws if the account id is not numeric, and the request is then never sent.
		findRequest.OwnerId = long.Parse (accountId);
		findRequest.SortField = sortField;
		// Page is sent as a result offset, not a page number: page 1 with getResultIncrement 20
		// gives 20, with PageSize 20.
		findRequest.Page = page * getResultIncrement;
		findRequest.PageSize = getResultIncrement;
		findRequest.ResultsInDescendingOrder = true;
		findRequest.ReturnScores = true;
		findRequest.AddOwnershipFilters (Ownership.FRIENDS,Ownership.PUBLIC);
		findRequest.ReturnGameObjectCount = true;
		findRequest.AddPackIds(new int[]{-2});
		findRequest.AddResponseGroups (ResponseGroup.MISSION_DEFAULT_LEVELS_COMMUNITY,ResponseGroup.PROFILE);
		findRequest.OnRequestCompletion += getLevelsSuccess;
		findRequest.OnRequestError += ServerDown;
		findRequest.OnRequestBegin += delegate (APIRequest obj) {
			levelTitle = "User's Published Levels - Loading...";
		};
		findRequest.OnRequestEnd += delegate (APIRequest obj) {
			levelTitle = "User's Published Levels";
			zeroStateText = "User has no published levels.";
		};
		findRequest.OnRequestFailed += delegate (APIRequest obj) {
			DialogManager.Instance.ShowAlert ("Not Connected To Internet", "Please turn on wifi or you Internet connection");
		};
		findRequest.OnRequestInvalid += delegate (APIRequest obj) {
			DialogManager.Instance.ShowAlert ("Invalid Identifier", "Please ensure that you are logged in!");
		};
		ValtelorAPI.FindLevels (findRequest);
	}
	private void getLevelsSuccess (APIRequest request) {
		// The levels are parsed into thisProfile by AppDataHelper, then the visible count grows by
		// one increment. thisProfile is read again from the registry so it points at the
		// registry's current entry.
		AppResponse resp = request.GetResponse <AppResponse> ();
		if (resp != null && resp.valid) {
			AppDataHelper dataHelper = new AppDataHelper ();
			MissionResponse missionResponse = dataHelper.ParseAppResponse (thisProfile, resp);
			showResultCount += showResultIncrement;

			thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
		} else {
			DialogManager.Instance.ShowAlert ("Couldn't connect to server. Please try again later");
		}
	}
	/// <summary>
	/// Bound to OnRequestError of the level request.
	/// </summary>
	private void ServerDown (APIRequest request) {
		DialogManager.Instance.ShowAlert ("Server Unavailable");
	}
	
	private void ShowZeroState(){
		string ctaString = "You haven't created any levels yet!\nClick here to create some now!";
		if (GUILayout.Button(ctaString, middleCenterText, GUILayout.ExpandWidth(true), GUILayout.ExpandHeight(true))){
			MenuManager.Instance.PackId = -1;
			MenuManager.Instance.LevelId = 0;
			MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu", false, null);
		}
	}

	/// <summary>
	/// Reads network reachability through the legacy iPhoneSettings API; only NotReachable counts
	/// as offline.
	/// </summary>
	public bool HasInternetConnection {
		get {
			return (iPhoneSettings.internetReachability != iPhoneNetworkReachability.NotReachable);
		}
	}

	/// <summary>
	/// Offered after a successful block when the user is still a friend; "yes" sends the
	/// remove-friend request and "no" does nothing.
	/// </summary>
	public void alsoRemoveFriendDialog(){
        DialogManager.Instance.ShowChoice("Remove Friend?", "Also remove user as friend?",
		                                 false, false, "yes", delegate() {
												performRemoveFriend();
													} , "no", delegate() {
														return;
               							});
	}
	
	/// <summary>
	/// Each action below follows the same pattern. It needs resp for the target account id and
	/// wires the loading dialog to begin and end. It maps failed and invalid requests to messages
	/// and sets the success and error handlers. The analytic is sent right after dispatch, whatever
	/// the outcome.
	/// </summary>
	public void performBlockUser () {
		if (resp == null)
			return;
		
		BlockAccountRequest bReq = new BlockAccountRequest (resp.profileInfo.accountId);
		bReq.BlockFlagValue = true;
		bReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		bReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		bReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
		};
		bReq.OnRequestCompletion += onBlockUserSuccess;
		bReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
		};
		bReq.OnRequestError += onBlockUserFailure;
		bReq.ExternalData = new APILoadingData (true, true, false, "Blocking user...");
		ValtelorAPI.BlockAccount (bReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Block_User);
	}
	public void onBlockUserSuccess (APIRequest obj) {
		// The local resp is the action reply and shadows the field; this.resp is the profile state
		// being updated. A null reply is ignored.
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {
			if (resp.valid) {
				// Marking the profile blocked and rebuilding labels turns the more-options entry
				// into "unblock user" for the next click.
				this.resp.isBlocked = true;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully blocked user.", delegate {
					if (this.resp.isFriend){
						alsoRemoveFriendDialog();
					} else {
					}
				});
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Block_User_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue blocking user.", null);
				// The server message is only logged, never shown to the user.
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Block_User_Failed);
			}
			
		}
	}
	public void onBlockUserFailure (APIRequest obj) {
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue blocking user.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Block_User_Failed);
	}
	
	
	public void performUnblockUser () {
		if (resp == null)
			return;
		
		BlockAccountRequest bReq = new BlockAccountRequest (resp.profileInfo.accountId);
		// Unblocking uses the same request type as blocking, with the flag value false.
		bReq.BlockFlagValue = false;
		bReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		bReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		bReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
		};
		bReq.OnRequestCompletion += onUnblockUserSuccess;
		bReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
		};
		bReq.OnRequestError += onUnblockUserFailure;
		bReq.ExternalData = new APILoadingData (true, true, false, "Unblocking user...");
		ValtelorAPI.BlockAccount (bReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Unblock_User);
	}
	public void onUnblockUserSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {
			if (resp.valid) {
				this.resp.isBlocked = false;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully unblocked user.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Unblock_User_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue unblocking user.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Unblock_User_Failed);
			}
		}
	}
	public void onUnblockUserFailure (APIRequest obj) {
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue unblocking user.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Unblock_User_Failed);
	}
	
	public void performDeleteFlag () {
		if (resp == null)
			return;
		
		// Removes this account's flag; on success updateButtons turns the label back to "flag
		// user".
		DeleteFlagRequest dfReq = new DeleteFlagRequest (FlagObjectType.ACCOUNT, resp.profileInfo.accountId);
		dfReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		dfReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		dfReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
		};
		dfReq.OnRequestCompletion += onDeleteFlagSuccess;
		dfReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
		};
		dfReq.OnRequestError += onDeleteFlagFailure;
		dfReq.ExternalData = new APILoadingData (true, true, false, "Removing flag...");
		ValtelorAPI.DeleteFlag (dfReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Delete_User_Flag);
	}
	public void onDeleteFlagSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {			
			if (resp.valid) {
				this.resp.isFlagged = false;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully removed flag.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Delete_User_Flag_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue removing flag.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Delete_User_Flag_Failed);
			}
		}
	}
	public void onDeleteFlagFailure (APIRequest obj) {
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue removing flag.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Delete_User_Flag_Failed);
	}
	
	public void performFlagUser () {
		if (resp == null)
			return;
		
		// Flags the account; on success the more-options entry reads "remove flag".
		FlagObjectRequest foReq = new FlagObjectRequest (FlagObjectType.ACCOUNT, resp.profileInfo.accountId);
		foReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		foReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		foReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
		};
		foReq.OnRequestCompletion += onFlagUserSuccess;
		foReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
		};
		foReq.OnRequestError += onFlagUserFailure;
		foReq.ExternalData = new APILoadingData (true, true, false, "Flagging user...");
		ValtelorAPI.FlagObject (foReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Flag_User);
	}
	public void onFlagUserSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {			
			if (resp.valid) {
				this.resp.isFlagged = true;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully flagged user.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Flag_User_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue flagging user.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Flag_User_Failed);
			}
		}
	}
	public void onFlagUserFailure (APIRequest obj) {
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue flagging user.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Flag_User_Failed);
	}
	
	/// <summary>
	/// Every failure path sets friendSelected back to true, which is the value updateButtons gives
	/// while the user is still a friend.
	/// </summary>
	public void performRemoveFriend () {
		if (resp == null){
			friendSelected = true;
			return;
		}
		
		
		RemoveFriendRequest rfReq = new RemoveFriendRequest (resp.profileInfo.accountId);
		// Unlike the other friend requests, removal also carries the app name from AppSettings.
		rfReq.AppName = MenuManager.Instance.AppSettings.AppName;
		rfReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		rfReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		rfReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
			friendSelected = true;
		};
		rfReq.OnRequestCompletion += onRemoveFriendSuccess;
		rfReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
			friendSelected = true;
		};
		rfReq.OnRequestError += onRemoveFriendFailure;
		rfReq.ExternalData = new APILoadingData (true, true, false, "Removing user as friend...");
		ValtelorAPI.RemoveFriend (rfReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Remove_Friend);
	}
	public void onRemoveFriendSuccess (APIRequest obj) {
		// This reply is read as DefaultResponse, while the other actions use DefaultGSONResponse.
		DefaultResponse resp = obj.GetResponse <DefaultResponse> ();
		if (resp != null) {
			
			
			if (resp.valid) {
				// Clearing all three friend flags makes updateButtons fall through to "friend
				// request".
				this.resp.isFriend = false;
				this.resp.isFriendRequested = false;
				this.resp.isFriendRequestPending = false;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully removed friend.", delegate {
				});
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Remove_Friend_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue removing friend.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				friendSelected = true;
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Remove_Friend_Failed);
			}
			
		}
	}
	public void onRemoveFriendFailure (APIRequest obj) {
		friendSelected = true;
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue removing friend.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Remove_Friend_Failed);
	}
	
	/// <summary>
	/// Failure paths here reset friendSelected to false, matching a user who is not yet a friend.
	/// </summary>
	public void performAcceptFriend () {
		if (resp == null){
			friendSelected = false;
			return;
		}
		
		
		AcceptFriendRequest afReq = new AcceptFriendRequest (resp.profileInfo.accountId);
		afReq.NotifyFriend = true;
		afReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		afReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		afReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
			friendSelected = false;
		};
		afReq.OnRequestCompletion += onAcceptFriendSuccess;
		afReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
			friendSelected = false;
		};
		afReq.OnRequestError += onAcceptFriendFailure;
		afReq.ExternalData = new APILoadingData (true, true, false, "Accepting user as friend...");
		ValtelorAPI.AcceptFriend (afReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Accept_Friend);
	}
	public void onAcceptFriendSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {
			
			
			if (resp.valid) {
				// Only isFriend is set; updateButtons checks it first, so the label becomes
				// "remove friend" even though the pending flag is left as it was.
				this.resp.isFriend = true;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully accepted friend.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Accept_Friend_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue accepting friend.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				friendSelected = false;
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Accept_Friend_Failed);
			}
			
		}
	}
	public void onAcceptFriendFailure (APIRequest obj) {
		friendSelected = false;
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue accepting friend.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Accept_Friend_Failed);
	}
	
	public void performRejectUser () {
		if (resp == null){
			friendSelected = false;
			return;
		}
		
		
		// Rejecting sends a notification to the other user, as accepting does.
		RejectFriendRequest rfReq = new RejectFriendRequest (resp.profileInfo.accountId);
		rfReq.NotifyFriend = true;
		rfReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		rfReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		rfReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
			friendSelected = false;
		};
		rfReq.OnRequestCompletion += onRejectUserSuccess;
		rfReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
			friendSelected = false;
		};
		rfReq.OnRequestError += onRejectUserFailure;
		rfReq.ExternalData = new APILoadingData (true, true, false, "Rejecting user...");
		ValtelorAPI.RejectFriend (rfReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Reject_Friend);
	}
	public void onRejectUserSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {
			
			
			if (resp.valid) {
				// Clears every friend flag, as removal does, so the button returns to "friend
				// request".
				this.resp.isFriend = false;
				this.resp.isFriendRequested = false;
				this.resp.isFriendRequestPending = false;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully rejected user.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Reject_Friend_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue rejecting user.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				friendSelected = false;
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Reject_Friend_Failed);
			}
			
		}
	}
	public void onRejectUserFailure (APIRequest obj) {
		friendSelected = false;
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue rejecting user.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Reject_Friend_Failed);
	}
	
	public void performRequestFriend () {
		// Unlike the other friend actions, this one checks profileInfo and takes the target id
		// from it instead of from resp.
		if (profileInfo == null){
			friendSelected = false;
			return;
		}
		
		RequestFriendRequest rfReq = new RequestFriendRequest (profileInfo.accountId);
		rfReq.OnRequestBegin += delegate(APIRequest obj) {
			DialogManager.Instance.ShowLoading(obj);
		};
		rfReq.OnRequestEnd += delegate(APIRequest obj) {
			DialogManager.Instance.HideLoading(obj);
		};
		rfReq.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Not Connected To Internet", "Please turn on wifi or your Internet connection");
			friendSelected = false;
		};
		rfReq.OnRequestCompletion += onRequestFriendSuccess;
		rfReq.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
			friendSelected = false;
		};
		rfReq.OnRequestError += onRequestFriendFailure;
		rfReq.ExternalData = new APILoadingData (true, true, false, "Requesting user as friend...");
		ValtelorAPI.RequestFriend (rfReq);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Request_Friend);
	}
	public void onRequestFriendSuccess (APIRequest obj) {
		DefaultGSONResponse resp = obj.GetResponse <DefaultGSONResponse> ();
		if (resp != null) {
			
			
			if (resp.valid) {
				// Setting isFriendRequested makes updateButtons show "request pending" and mark
				// the friend state as selected.
				this.resp.isFriendRequested = true;
				updateButtons();
				DialogManager.Instance.ShowTimedDialog (2.0f, "Successfully requested friend.", null);
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Success);
			} else {
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue requesting friend.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
				friendSelected = false;
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
			}
			
		}
	}
	public void onRequestFriendFailure (APIRequest obj) {
		friendSelected = false;
		DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue requesting friend.", null);
		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Request_Friend_Failed);
	}
	
	private void FetchProfile ()
	{
		// Requests the profile, contact, app, stats and connection sections for the viewed
		// account. The loading dialog is wired only for a fresh visit, not for a background
		// refresh after a back navigation.
		ProfileRequest request = new ProfileRequest ();
		request.AddFilter (ProfileFilters.PROFILE);
		request.AddFilter (ProfileFilters.PROFILE_CONTACT);
		request.AddFilter (ProfileFilters.APPS);
		request.AddFilter (ProfileFilters.APPS_STATS);
		request.AddFilter (ProfileFilters.CONNECTIONS);
		request.AddFilter (ProfileFilters.CONNECTIONS_FRIENDS_GROUP);
		request.AddFilter (ProfileFilters.CONNECTIONS_PRIVATE_GROUP);
		request.ConnectionAccountId = accountId;
		if (!loadProfileInBackground) {
			request.OnRequestBegin += delegate(APIRequest obj) {
				DialogManager.Instance.ShowLoading(obj);
			};
			request.OnRequestEnd += delegate(APIRequest obj) {
				DialogManager.Instance.HideLoading(obj);
			};
		}
		request.OnRequestCompletion += FetchProfileSuccess;
		request.OnRequestError += delegate(APIRequest obj) {
			DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
		};
		request.OnRequestFailed += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Not Connected To Internet.", null);
		};
		request.OnRequestInvalid += delegate(APIRequest obj) {
			DialogManager.Instance.ShowTimedDialog(2.0f, "Please provide a DeviceID and AccountID.", null);
		};
		request.ExternalData = new APILoadingData (true, true, true, "Getting User Profile...");
		
		ValtelorAPI.GetUserProfile (request);
		ValtelorAPI.SendAnalytic (AnalyticDefinedTags.Profile_Get);
	}
	
	private void FetchProfileSuccess (APIRequest request)
	{
		// The raw response text is mapped with LitJson. resp is stored even when the reply is
		// marked invalid, and later actions read it.
		resp = JsonMapper.ToObject <ProfileResponse> (request.Response);
		if (resp != null) {
			if (resp.valid) {
				
				// The account id is parsed with int.Parse here but with long.Parse in
				// performGetLevels, so an id outside int range throws here. The new entry replaces
				// the registry copy, and profileInfo and friendInfo are then read back from it.
				MenuManager.Instance.profiles.UpdateProfile(new UserProfile(int.Parse(accountId), resp.profileInfo, resp.appInfo, resp.friendInfo));
				thisProfile = MenuManager.Instance.profiles.getProfile(accountId);
				profileInfo = thisProfile.profileInfo;
				friendInfo = thisProfile.friendInfo;

				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Success);
				
				updateButtons();

				// Levels are cleared before page 0 is requested, so a refresh does not add to rows
				// left from an earlier load.
				thisProfile.communityPack.Levels.Clear();
				performGetLevels (0, SortFields.LEVEL_CREATED);
				
			} else {
				ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Failed);
				DialogManager.Instance.ShowTimedDialog (2.0f, "We're sorry, but there was an issue getting user profile.", null);
				if (resp.message.Length > 0) {
					Debug.Log (resp.message.ToString ());
				}
			}
		}
	}

	private void updateButtons(){
		// Requires resp to be non-null. The friend label follows a fixed priority of friend, then
		// sent request, then incoming request, then none. isFriend false with isFriendRequested
		// true gives "request pending" with both friend values true.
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
		
		if (resp.isFriend) {
			friendButtonText = "remove friend";
			setBothFriendValues (true);
		} else {
			// Both values are reset to false first; only the sent-request case sets them back to
			// true.
			setBothFriendValues (false);
			if (resp.isFriendRequested) {
				friendButtonText = "request pending";
				setBothFriendValues (true);
			} else if (resp.isFriendRequestPending) {
				friendButtonText = "answer request";
			} else {
				friendButtonText = "friend request";
			}
		}
	}

	private void setBothFriendValues(bool Value){
		friendSelected = Value;
		tempFriendValue = Value;
	}
	
	private bool checkFriendToggled(bool currentValue){
		if (currentValue != tempFriendValue) {
			friendToggleLoading = !friendToggleLoading;
			tempFriendValue = currentValue;
			return true;
		}
		return false;
	}
	
}
