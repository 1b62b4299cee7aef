/*
 * Runs the main menu screen, drawn each frame through Unity's immediate-mode GUI. When enabled, it
 * reconciles the per-account character choice saved in PlayerPrefs, picks the loading-indicator
 * image to match, and caches the skin styles that DrawWindow uses. DrawWindow switches between a
 * guest layout (sign up, sign in, terms link) and a signed-in layout (academy, play, create,
 * shop), with IsGuestProfile deciding which. Update polls shared MenuManager flags, such as the
 * one AppDataSuccess sets through ShowUpdateDialog, and shows each one-time dialog once. The
 * navigation helpers check Online first and then LoginStatus before they activate a target menu.
 */
using System;
using System.Diagnostics;
using System.Text;
using ZalvaZo;
using Valtelor;
using UnityEngine;

/// <summary>A menu manages the visuals and behavior of the window drawn on the main screen.</summary>
public class PCSelectGameMenu : MonoBehaviour, IShowsTutorialAtStartup
{
	/// <summary>
	/// Returned by TutorialToShow and passed to the dialog manager when ShowTutorial runs.
	/// </summary>
	public string tutorialToShow = string.Empty;

	//Internal Vars
	private SlideoutButtonManager slideButtonManager;
	
	//Layout Rects
	public ARRect windowRect;
	public ARRect bannerRect;
	private Texture2D bannerTexture;
	
	public ARRect multiButtonAreaRect;
	public ARRect communityButtonRect;
	public ARRect playButtonRect;
	public ARRect creatorButtonRect;	
	public ARRect signUpButtonRect;
	public ARRect loginButtonRect;
	
	public ARRect iconRect;
	public ARRect dividerRect;
	public ARRect subtitleRect;
	public ARRect versionRect;
	public ARRect shopRect;
	public ARRect NeedToLoginRect;
	public ARRect tosButtonRect;
	public string tosURL;
	
	public Texture2D shopTexture;
	
	private GUIStyle communityButtonTitleStyle;
	private GUIStyle playButtonTitleStyle;
	private GUIStyle creatorButtonTitleStyle;
	private GUIStyle buttonSubtitleStyle;
	private GUIStyle subtitleStyle;
	private GUIStyle menuActionButtonStyle;
	private GUIStyle windowStyle;
	private GUIStyle needToLoginStyle;
	private GUIStyle tosStyle;
	
	//UTILITIES ============================
	public string TutorialToShow{
		get{
			return this.tutorialToShow;
		}
	}
	
	public string NeedToLoginText = string.Empty;
	public string OtherNeedToLoginText = string.Empty;
	
	public void ShowTutorial(){
		DialogManager.Instance.ShowTutorial(this.TutorialToShow, null);
	}
	//Padding = Negative space between objects
	private int padding = 20;
	
	/// <summary>Ensure the component is disabled. Change this as required.</summary>
	private void Awake()
	{
		// Starting disabled keeps OnEnable, Start, Update and OnGUI from running until another
		// object sets enabled to true.
		enabled = false;
	}
		
	/// <summary>Find some important variables we'll be needing.</summary>
	private void Start()
	{
		slideButtonManager = GetComponent<SlideoutButtonManager>();
		if(slideButtonManager != null){
			// A guest profile hides the slide-out buttons and any other profile shows them.
			// OnEnable repeats this check because the login state can change between activations.
			if(IsGuestProfile())
			{
				slideButtonManager.ShowSlideButtons(false);
			}else{
				slideButtonManager.ShowSlideButtons(true);
			}
		}
		
		PlayerPrefs.SetString("IsValtelor","false");
		
		getAppData = true;
		
		// Intro sets ReplayIntro to "true" just before it loads the story scene, so clearing it
		// here limits that flag to one replay.
		PlayerPrefs.SetString("ReplayIntro", "false");
	}

	/// <summary>When the component is enabled, restore the account's character, set the loading indicator and load the styles.</summary>
	private void OnEnable(){ 
		bannerTexture = Resources.Load("Textures/GUI/menus/background_with_logo") as Texture2D;
		slideButtonManager = GetComponent<SlideoutButtonManager>();
		if(slideButtonManager != null && MenuManager.Instance != null){
			if(IsGuestProfile())
			{
				slideButtonManager.ShowSlideButtons(false);
			}else{
				slideButtonManager.ShowSlideButtons(true);
			}
		}
		// Character reconciliation applies only to accounts with a positive id. Slot 0 in the
		// "OriginalCharacter" keys holds the guest's choice, and an id of 0 or less skips the
		// whole block.
		int accountId = MenuManager.Instance.profiles.currentProfile.accountId;
		string original = PlayerPrefs.GetString("OriginalCharacter" + accountId, string.Empty);
		if(accountId > 0)
		{
			if(string.IsNullOrEmpty(original))
			{
				
				// The account has no saved character, so the guest's choice is carried over if
				// there is one. With no guest choice either, the back stack is cleared and the
				// story scene loads.
				string guest = PlayerPrefs.GetString("OriginalCharacter" + 0, string.Empty);
				if(string.IsNullOrEmpty(guest))
				{
					MenuManager.Instance.clearBackStack();
					Application.LoadLevel(MenuManager.Instance.AppSettings.StoryScene);
				}else{
					//redeem original
					PlayerPrefs.DeleteKey("OriginalCharacter" + 0);
					PlayerPrefs.SetString("CurrentHead" + accountId, guest);
					PlayerPrefs.SetString("CurrentBody" + accountId, guest);
					PlayerPrefs.SetString("CurrentFoot" + accountId, guest);
					PlayerPrefs.SetString("OriginalCharacter" + accountId, guest);
					original = guest;
					this.gameObject.SendMessage("RedeemOriginalCharacter", original);
				}
			}else{
				// The account already has an original character, so only empty head, body or foot
				// slots are filled with it. Slots the player already customised are left
				// unchanged.
				string current = PlayerPrefs.GetString("CurrentHead" + accountId, string.Empty);
				if(string.IsNullOrEmpty(current))
				{
					PlayerPrefs.SetString("CurrentHead" + accountId, original);
				}
				current = PlayerPrefs.GetString("CurrentBody" + accountId, string.Empty);
				if(string.IsNullOrEmpty(current))
				{
					PlayerPrefs.SetString("CurrentBody" + accountId, original);
				}
				current = PlayerPrefs.GetString("CurrentFoot" + accountId, string.Empty);
				if(string.IsNullOrEmpty(current))
				{
					PlayerPrefs.SetString("CurrentFoot" + accountId, original);
				}
			}
		}
		
		
		GUIStyle loading = DialogManager.Instance.dialogSkin.FindStyle("LoadingIndicator");
		// The previous indicator texture is unloaded before a new one is assigned, so repeated
		// enables don't keep old textures loaded.
		if(loading.normal.background != null)
		{
			Resources.UnloadAsset(loading.normal.background);
		}
		int index = getCurrentValue(accountId, "OriginalCharacter");
		// The index comes from getCurrentValue, so an unreadable saved value maps to 0 and shows
		// the first texture.
		switch(index)
		{
			case 0:
				loading.normal.background = Resources.Load("Textures/GUI/tools/bundi") as Texture2D;
				break;
			case 1:
				loading.normal.background = Resources.Load("Textures/GUI/tools/deevah") as Texture2D;
	   			break;
			case 2:
				loading.normal.background = Resources.Load("Textures/GUI/tools/djane") as Texture2D;
	   			break;
			case 3:
				loading.normal.background = Resources.Load("Textures/GUI/tools/martia") as Texture2D;
	   			break;
			case 4:
				loading.normal.background = Resources.Load("Textures/GUI/tools/meana") as Texture2D;
	   			break;
		}
		
		MenuManager.Instance.SetToDefaultMission();

		ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MainMenu_Viewed);
		
		communityButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("CommunityMenuButton");
		playButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("PlayMenuButton");
		creatorButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("CreatorMenuButton");
		subtitleStyle = MenuManager.Instance.menuSkin.FindStyle("Subtitle");
		buttonSubtitleStyle = MenuManager.Instance.menuSkin.FindStyle("MainMenuSubtitle");
		menuActionButtonStyle = MenuManager.Instance.menuSkin.FindStyle("SlideButton");
		windowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
		// These styles are copied with new GUIStyle, so changing the alignment here leaves the
		// shared skin style untouched.
		needToLoginStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryText2XSmall"));
		needToLoginStyle.alignment = TextAnchor.MiddleCenter;
		tosStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("NavButton"));
		
		MenuManager.Instance.profiles.currentProfile.RemoveItemsReadyForDeletion();
	}
	//Addl's
	private void OnDisable(){
		// Releases the banner loaded in OnEnable, and each enable loads it again.
		Resources.UnloadAsset(bannerTexture);
		bannerTexture = null;
	}
	
	/// <summary>
	/// Clears the back stack before activating the login menu, so going back from login cannot
	/// return here.
	/// </summary>
	private void redirectToLogIn(){
		DialogManager.Instance.ShowAlert("Please log in.", delegate{
			MenuManager.Instance.clearBackStack();
			MenuManager.Instance.ActivateMenu<LogInMenu>();
		});
	}
	private void Back(){
		if(this.enabled){
			UnityEngine.Debug.Log ("Back from SelectGameMenu.cs");
		}
	}
	
	/// <summary>Every frame, check whether a pending notice should be shown.</summary>
	private void Update(){
		// Each notice uses a Show flag and a Shown flag. Clearing Show and setting Shown before
		// the dialog opens means it appears once, even though Update runs every frame.
		if(MenuManager.Instance.GetVariable<bool>("ShowUpdate") && !MenuManager.Instance.GetVariable<bool>("UpdateShown"))
		{
			MenuManager.Instance["ShowUpdate"] = false;
			MenuManager.Instance["UpdateShown"] = true;
			DialogManager.Instance.ShowTimedDialog(2f, "There is an update for this app. Get it to get new features and levels!",null);
		}
		
		if(MenuManager.Instance.GetVariable<bool>("ShowGuestShouldLogin") && !MenuManager.Instance.GetVariable<bool>("GuestShouldLoginShown"))
		{
			MenuManager.Instance["ShowGuestShouldLogin"] = false;
			MenuManager.Instance["GuestShouldLoginShown"] = true;
			DialogManager.Instance.ShowChoice("Welcome Guest", "To enjoy the full ZalvaZo experience such as creating, sharing, and liking levels, please login or create a new account.", false, true, "login", delegate{
				MenuManager.Instance.clearBackStack();
				MenuManager.Instance.ActivateMenu<LogInMenu>(true);
			}, "register", delegate{
				MenuManager.Instance.clearBackStack();
				MenuManager.Instance.ActivateMenu<SignUpMenu>(true);
			});
		}
	}
	
	/// <summary>Determine how the screen should look.</summary>
	private void OnGUI ()
	{
		GUI.skin = MenuManager.Instance.menuSkin;
		
		GUI.depth = 0;
		// The whole screen is window id 0, and its contents are drawn by the DrawWindow callback.
		GUI.Window(0, windowRect.GetRectAR(), DrawWindow, string.Empty, windowStyle);
	}
	
	private void BackgroundWindow(int id)
	{
		GUI.depth--;
	}
	
	private void DrawWindow(int id)
	{
		GUI.depth--;
		GUI.DrawTexture(bannerRect.GetRectAR(), bannerTexture);
		
		Rect multiButtonRect = multiButtonAreaRect.GetRectAR();
		// The parents are set on every frame before the buttons are drawn, so these rects are
		// resolved against the button area.
		communityButtonRect.parent = multiButtonAreaRect;
		playButtonRect.parent = multiButtonAreaRect;
		creatorButtonRect.parent = multiButtonAreaRect;
		
		// Inside this group, the button rects are laid out relative to the group's origin.
		GUI.BeginGroup(multiButtonRect);

		if(IsGuestProfile())
		{
			if(renderButton(signUpButtonRect, "Sign Up", string.Empty, null, communityButtonTitleStyle, false)){
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.SignUpMenuName, false);
			}
		}else if(renderButton(communityButtonRect, "ZalvaZo Academy", string.Empty, null, communityButtonTitleStyle, false)){
			if(!MenuManager.Instance.Online){
				showOfflineAlert();
			}else if(!MenuManager.Instance.LoginStatus){
				showLogInOrCreatePrompt();
			}else{
				// The pack selection is stored and the search cache is flagged for deletion before
				// the community menu opens, so that menu starts from a fresh search.
				PlayerPrefs.SetString("Pack", "Community");
				PlayerPrefs.SetInt("PackCount", 0);
				PlayerPrefs.GetInt("PackLevel", 0);
				
				MenuManager.Instance["DeleteSearchCache"] = true;
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityMenu, true);
			}
		}
		
		if(!IsGuestProfile())
		{
			if(renderButton(playButtonRect, "Play", string.Empty, null, playButtonTitleStyle, true))
			{	
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectPackMenu, true);
			}
		}
		
		if(IsGuestProfile())
		{
			if(renderButton(loginButtonRect, "Sign In", string.Empty, null, creatorButtonTitleStyle, false)){
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.LogInMenuName, false);
			}
		}else if(renderButton(creatorButtonRect, "Create", string.Empty, null, creatorButtonTitleStyle, false)){
			if(!MenuManager.Instance.Online){
				showOfflineAlert();
			}else if(!MenuManager.Instance.LoginStatus){
				showLogInOrCreatePrompt();
			}else{
				MenuManager.Instance.ActivateMenu("SelectUserLevelMenu", true);	
			}
		}
		GUI.EndGroup();
		
		//Missions
		int missionCount = 0;
		int pendingMissionCount = 0;
					
			// Entries with missionId 0 are skipped. ACTIVE, UPDATED, PENDING and ACCEPTED each add
			// one to missionCount, PENDING also adds to pendingMissionCount, and any other status
			// is not counted.
			foreach(DefaultMission mission in MenuManager.Instance.profiles.currentProfile.missions)
			{
				if(mission.missionId == 0) continue;
				switch(mission.InviteStatus)
				{
				case MissionInviteStatus.ACTIVE:
					missionCount++;
				break;
				case MissionInviteStatus.UPDATED:
					missionCount++;
				break;
				case MissionInviteStatus.PENDING:
					missionCount++;
					pendingMissionCount++;
				break;
				case MissionInviteStatus.ACCEPTED:
					missionCount++;
				break;
				}
			}
		
		GUI.Label(versionRect.GetRectAR(), "Version: " + MenuManager.Instance.AppSettings.AppVersionMajor +"."+MenuManager.Instance.AppSettings.AppVersionMinor +"."+ MenuManager.Instance.AppSettings.revision, subtitleStyle);
		
		
		// The shop button is tested last in this condition, so guests and logged-out players never
		// see it drawn. Shop still repeats the online and login checks.
		if(!IsGuestProfile() && MenuManager.Instance.LoginStatus && GUI.Button(shopRect.GetRectAR(), shopTexture, menuActionButtonStyle))
		{
			Shop();
		}
		slideButtonManager.Render();
		
		if(IsGuestProfile())
		{
			GUI.Label(NeedToLoginRect.GetRectAR(), OtherNeedToLoginText, needToLoginStyle);
			
			if(GUI.Button(tosButtonRect.GetRectAR(), "Terms of Service", tosStyle))
			{
				// An empty tosURL turns the button into a no-op instead of opening a blank URL.
				if(!string.IsNullOrEmpty(tosURL))
				{
					Application.OpenURL(tosURL);
				}
			}
		}
	}
	
	private void showLogInOrCreatePrompt(){
		DialogManager.Instance.ShowChoice("Not Logged In", "Please log in or create an account in order to access the rest of the app!", false, true, "log in", delegate{
			MenuManager.Instance.clearBackStack();
			MenuManager.Instance.ActivateMenu<LogInMenu>(true);
		}, "create", delegate{
			MenuManager.Instance.clearBackStack();
			MenuManager.Instance.ActivateMenu<SignUpMenu>(true);
		});
	}
	
	private void showOfflineAlert()
	{
		DialogManager.Instance.ShowAlert("Sorry!", "To enjoy the full ZalvaZo experience, please find an active Internet connection. Until then, your gameplay will be limited.");
	}
	
	/// <summary>
	/// Because the group starts at buttonRect's corner, the button fills it from (0,0). The shared
	/// subtitleRect has its parentRect set to this button on each call, so one rect positions the
	/// subtitle under whichever button is being drawn.
	/// </summary>
	private bool renderButton(ARRect buttonArea, string title, string subtitle, Texture2D texture, GUIStyle titleStyle, bool active)
	{
		bool pressed = false;
		Rect buttonRect = buttonArea.GetRectAR();
		GUI.BeginGroup(buttonRect);
		pressed = GUI.Button(new Rect(0, 0, buttonRect.width, buttonRect.height), title, titleStyle);
		
		subtitleRect.parentRect = buttonRect;
		GUI.Label(subtitleRect.GetRectAR(), subtitle, buttonSubtitleStyle);
		GUI.EndGroup();
		
		return pressed;
	}
	
	//end render button
	
	private bool RenderFakeButton(ARRect rect, string text, Texture2D texture, GUIStyle style){
		bool pressed = false;
		
		pressed = GUI.Button(rect.GetRectAR(),new GUIContent(text, texture),style);
		return pressed;
	}
	
	protected int calcScreenPosX (int offset, int width){
		// The item is centred, then moved by whole slots of width plus padding. With Screen.width
		// 1000, width 200 and padding 20, an offset of 0 gives 400 and an offset of 1 gives 500 -
		// 100 + 220 = 620.
		int midScreen = Screen.width / 2;
		return (int)(midScreen - width / 2) + (offset * (width + padding));
	}
	
	protected int calcScreenPosY (int offset){
		return offset + padding;
	}
	
	private int getCurrentValue(int accountId, string name) {
		int value = 0;
		Character subject = Character.Bundi;
		// If nothing is saved under name + accountId, the default is the first character's enum
		// name, which maps to 0.
		string setting = PlayerPrefs.GetString(name + accountId, Character.Bundi.ToString());
		
		try {
		// Enum.Parse is case-sensitive here. A string it can't parse is logged and leaves subject
		// at its default. A numeric string such as "7" parses even when it matches no named
		// member, so it falls through the switch and returns 0.
		subject = (Character)Enum.Parse(typeof(Character), setting);
		} catch(ArgumentException) {
		print (setting + " is not a member of the Body enumeration.");
		}
		
		// The mapping is fixed: Bundi 0, Deevah 1, Djane 2, Martia 3, Meana 4. For example, a
		// saved "Martia" returns 3, which OnEnable uses to choose that character's loading
		// texture.
		switch(subject) {
		case Character.Bundi:
			value = 0;
		break;
		case Character.Deevah:
			value = 1;
		break;
		case Character.Djane:
			value = 2;
		break;
		case Character.Martia:
			value = 3;
		break;
		case Character.Meana:
			value = 4;
		break;
		}
		
		return value;
	}
	/// <summary>
	/// Start sets this to true, and SendUpdateRequest returns right after clearing deleted items
	/// while it is still false.
	/// </summary>
	private bool getAppData = false;
	
		
	private void SendUpdateRequest(){
		MenuManager.Instance.profiles.currentProfile.RemoveItemsReadyForDeletion();
		if(!getAppData){
			return;	
		}
		
		AppDataRequest appdData = new AppDataRequest();
		// A logged-out request is sent as account 0 with DeviceID "0". Because this also writes
		// LoginAccountId, IsGuestProfile treats the profile as a guest afterwards.
		if(!MenuManager.Instance.LoginStatus){
			MenuManager.Instance.LoginAccountId = 0;
			appdData.DeviceID = "0";
		}
		
		appdData.OnRequestCompletion += AppDataSuccess;
		// Errors and failures are ignored, so only a successful response can raise the update
		// notice.
		appdData.OnRequestError += delegate(APIRequest obj) {
			return;
		};
		appdData.OnRequestFailed += delegate(APIRequest obj) {
			return;
		};
		
		ValtelorAPI.AppData(appdData);
	}
	
	private void AppDataSuccess(APIRequest request) {
		// The stopwatch is restarted later without Reset, so the second logged figure is the total
		// of both the JSON parse and the helper parse.
		Stopwatch sw = new Stopwatch();
		sw.Start();
		AppResponse response = request.GetResponse<AppResponse>();
		sw.Stop();
		UnityEngine.Debug.Log(string.Format("AppData json parse: {0}", sw.Elapsed.TotalSeconds));
		if(response != null && response.valid)
		{
			AppDataHelper helper = new AppDataHelper();
			helper.MarkPacksForDeletionEnabled = true;
			sw.Start();
			MissionResponse missionResponse = helper.ParseAppResponse(response);
			sw.Stop();
			UnityEngine.Debug.Log(string.Format("AppData parse: {0}", sw.Elapsed.TotalSeconds));
			// This only raises the ShowUpdate flag. The dialog itself is shown by Update on a
			// later frame, and only if UpdateShown is still false.
			if(missionResponse != null && CheckHighestVersion(missionResponse.highestAppVersion)){
				//Open Download Info screen
				ShowUpdateDialog();
			}
		}
	}
	
	private bool CheckHighestVersion(string version){
		string[] splitter = new string[]{"."};
		
		// Only the first two dot-separated parts of each string are compared, and both must parse
		// as integers or int.Parse throws. For example, "2.0" vs "1.9" gives true, "1.10" vs "1.9"
		// gives true because 10 > 9 as numbers, and "1.9.5" vs "1.9.0" gives false.
		string[] versionPieces = version.Split(splitter, StringSplitOptions.None);
		string[] buildPieces = MenuManager.Instance.AppSettings.BuildVersion.Split(splitter,StringSplitOptions.None);
		int versionMajor = int.Parse(versionPieces[0]);
		int versionMinor = int.Parse(versionPieces[1]);
		int buildMajor = int.Parse(buildPieces[0]);
		int buildMinor = int.Parse(buildPieces[1]);
		
		if(versionMajor > buildMajor){
			return true;
		}
			
		if(versionMajor == buildMajor && versionMinor > buildMinor){
			return true;
		}
		
		return false;
	}
	
	private void ShowUpdateDialog(){
		MenuManager.Instance["ShowUpdate"] = true;
	}
	
	//Addl's;
	private void Settings(){
		// Settings, Shop, About, Profile, Leaderboards and Missions share this gate. Offline shows
		// the connection alert, online but logged out offers login or sign-up, and only when both
		// checks pass is the target menu activated.
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu("AppSettingsMenu", true);
	}
	
	private void Shop(){
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu("ShopMenu", true);
	}
	
	private void About(){
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu("PCAboutMenu", true);
	}
	
	private void Profile(){
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu, true);
	}
	
	
	//Addl's;
	private void Leaderboards(){
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu("LeaderboardMenu", true);
	}
	//Addl's
	private void Missions(){
		if(!MenuManager.Instance.Online)
			showOfflineAlert();
		else if(!MenuManager.Instance.LoginStatus)
			showLogInOrCreatePrompt();
		else
			MenuManager.Instance.ActivateMenu(MenuManager.Instance.MissionMenu, true);
	}
	
	private void Intro()
	{
		PlayerPrefs.SetString("ReplayIntro", "true");
		Application.LoadLevel(MenuManager.Instance.AppSettings.StoryScene);
	}
	
	private bool IsGuestProfile()
	{
		
		// A profile counts as a guest when it is not logged in, when the account id is 0, or when
		// its summary title starts with an uppercase 'G'. An empty or null title skips the
		// character test, and OnGUI calls this several times each frame.
		string summaryTitle = MenuManager.Instance.profiles.currentProfile.profileInfo.summaryTitle;
		return !MenuManager.Instance.LoginStatus || MenuManager.Instance.LoginAccountId == 0 || (!string.IsNullOrEmpty(summaryTitle) && summaryTitle[0] == 'G');
	}
}
