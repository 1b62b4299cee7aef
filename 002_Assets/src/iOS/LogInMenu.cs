/*
 * Runs the login screen for email/password and Facebook sign-in, then chains the follow-up steps a
 * successful login needs. OnGUI draws the banner, form and background windows each GUI pass, and
 * the buttons or Enter key start a login request whose handlers all lead into LoginSuccess. A
 * valid login moves through a fixed chain of callbacks: FetchProfile, GetAppData,
 * FetchProfileSuccess, GetShopUpdate, ShopUpdateSuccess, GetActiveMission, ActiveMissionSuccess
 * and ResumeStartUp. That chain ends in push-token registration or a jump to the game-select menu.
 * The enterPressed flag is set when a request starts and cleared by failure handlers, so repeated
 * Enter presses don't send duplicate logins while one is in flight.
 */
using System.Collections.Generic;
using System;
using Valtelor;
using LitJson;
using UnityEngine;
using System.Linq;

public class LogInMenu : MonoBehaviour {
    /// <summary>
    /// PlayerPrefs key that OnEnable checks to tell whether this menu has ever been enabled on the
    /// device.
    /// </summary>
    public static string FIRST_RUN = "First_Run";
	public Vector2 backButtonPosition;
	public Vector2 signUpButtonPosition;
	public Vector2 signInButtonPosition;
	/// <summary>
	/// Shared size rect for the three banner buttons; each button passes its own position vector to
	/// GetRectAR.
	/// </summary>
	public ARRect navButtonARRect;

	public ARRect windowRect;
	public ARRect bannerARRect;
	public ARRect containerARRect;

	public Vector2 emailPosition;
	public Vector2 passwordPosition;
	public ARRect textFieldRect;

	public Vector2 emailLabelPosition;
	public Vector2 passwordLabelPosition;
	public ARRect textLabelRect;

	public ARRect facebookButtonRect;
	public ARRect orRect;
	public ARRect extraRect;

	/// <summary>
	/// Set to true when a login request starts and back to false by failure handlers; OnGUI won't
	/// start another login from Enter while it is true.
	/// </summary>
	private bool enterPressed = false;
	/// <summary>
	/// When true, the next OnGUI call shows the "return after logging in" dialog once and clears
	/// the flag.
	/// </summary>
	private bool onFacebookGUI = false;
	/// <summary>
	/// Marks a login that began from performGetFBToken; LoginSuccess then opens the browser sign-in
	/// page on an invalid result instead of showing an error.
	/// </summary>
	private bool standaloneFacebook = false;
    /// <summary>
    /// Marks a login that went through performLogInWFacebook; LoginSuccess then logs out of
    /// Facebook and logs in again on an invalid result.
    /// </summary>
    private bool mobileFacebook = false;
    /// <summary>
    /// True only the first time the menu is enabled on a device, judged by whether FIRST_RUN
    /// already existed; picks the push-registration wording.
    /// </summary>
    private bool firstRun = false;
	
	GUIStyle bannerStyle;
	GUIStyle navButtonStyle;
	
	GUIStyle levelTitleStyle;
	GUIStyle fbButtonStyle;
	GUIStyle extraTextStyle;
	
	public string email = "email";
	public string password = "password";
	
	/// <summary>
	/// Filled by afterGetFBToken with the token the server returns.
	/// </summary>
	private string MagicToken = string.Empty;

    /// <summary>
    /// Kept as a field, so if parsing in registerApnsTokenSuccess throws, the value from an earlier
    /// registration is left in place.
    /// </summary>
    private RegisterApnsTokenResponse registerApnsTokenResponse;

    /// <summary>
    /// Holds the raw response or exception text from the last failed Facebook login or push
    /// registration.
    /// </summary>
    private string DEBUG_A_PNS;
    private GUIStyle DEBUG_A_PNS_STYLE = new GUIStyle();

	void Awake(){ 
		// The menu starts disabled and only draws once something enables it, which also runs
		// OnEnable's reset.
		this.enabled = false;
	}
	
	void Start() {
		// Ties the form rects to the container rect before OnGUI first draws them.
		textFieldRect.parent = containerARRect;
		textLabelRect.parent = containerARRect;
		facebookButtonRect.parent = containerARRect;
		orRect.parent = containerARRect;
        DEBUG_A_PNS_STYLE.normal.textColor = Color.black;
	}

    void Update() {
    }
	
	void OnEnable() {
        // Key present means the menu has been enabled before. Key absent: the key is created with
        // 1, so every later enable, including a later one in the same session, reports firstRun
        // false.
        if (PlayerPrefs.HasKey(FIRST_RUN))
        {
            PlayerPrefs.SetInt(FIRST_RUN, 0);
            firstRun = false;
        }
        else 
        {
            PlayerPrefs.SetInt(FIRST_RUN, 1);
            firstRun = true;
        }

		// Clears all login state on each enable so flags left by an earlier attempt can't affect
		// the new one. The email field is filled from the last successful email login.
		enterPressed = false;
		onFacebookGUI = false;
		standaloneFacebook = false;
        mobileFacebook = false;
		MagicToken = string.Empty;
		email = PlayerPrefs.GetString("lastEmail", string.Empty);;
		password = string.Empty;
	}
	
	void OnDisable() {
		// Ends the WebFBTokenCoroutine polling loop if the menu is hidden while it is waiting.
		this.StopAllCoroutines();
	}
	
	void OnGUI(){
		// Styles are looked up again on every GUI pass, so the menu follows the current menuSkin.
		// extraTextStyle is copied from Title before it is changed, so Title itself stays the
		// same.
		GUI.skin = MenuManager.Instance.menuSkin;
		bannerStyle = GUI.skin.FindStyle("BannerWindow");
		navButtonStyle = GUI.skin.FindStyle("NavButton");
		levelTitleStyle = GUI.skin.FindStyle("Title");
		fbButtonStyle = GUI.skin.FindStyle("FBLoginButton");
		extraTextStyle = new GUIStyle(GUI.skin.FindStyle("Title"));
		extraTextStyle.alignment = TextAnchor.MiddleCenter;

		//subtract depth so everything else shows above
		GUI.depth = 0;
		// Each window has its own fixed id so IMGUI can track it from one pass to the next.
		GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, "login", bannerStyle);
		GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
       
		if (onFacebookGUI) {
			FacebookGUI();
		}

		// Input.GetKey stays true on every frame the key is held. onLogInClicked sets enterPressed
		// at once, so a held key starts only one login until a failure handler clears the flag.
		if ((Input.GetKey(KeyCode.KeypadEnter) || Input.GetKey(KeyCode.Return))) {
			if (!enterPressed){
				Debug.Log ("Pressed Enter");
				onLogInClicked();
			}
		}
        else if (!enterPressed)
        {
            // Also checks the IMGUI event's key code, so Return can start the login from the event
            // stream as well as from the Input polling above.
            Event e = Event.current;
            if (e.keyCode == KeyCode.Return)
            {
                Debug.Log("Pressed Enter");
                onLogInClicked();
            }
        }

        // Drawn last with its own id; BackgroundWindow pushes it behind the banner and container
        // windows.
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
	}

	void FacebookGUI()
	{
        // Asks the user to come back after the browser login that openFacebookLogInWeb opened. The
        // flag is cleared so the dialog is shown once rather than on every GUI pass.
        DialogManager.Instance.ShowTimedDialog(5f, "Return here after logging into Facebook on the opened URL", null);
		onFacebookGUI = false;
	}
	
	void BackgroundWindow(int id){
		// Lowers the depth and sends this window behind the others, so it acts as a backdrop even
		// though OnGUI draws it last.
		GUI.depth--;
		GUI.BringWindowToBack(id);
	}

	void BannerWindow(int id){
		if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navButtonStyle)) {
				// Back clears the menu back stack before going to the game-select menu. Sign up
				// opens SignUpMenu with a different second argument.
				MenuManager.Instance.clearBackStack();
                MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
		}
		if (GUI.Button(navButtonARRect.GetRectAR(signUpButtonPosition), "sign up", navButtonStyle)){
			MenuManager.Instance.ActivateMenu("SignUpMenu", true, null);
		}
		if (GUI.Button(navButtonARRect.GetRectAR(signInButtonPosition), "sign in", navButtonStyle)){
			onLogInClicked();
		}
	}

	void ContainerWindow(int id){ 
		if (GUI.Button(facebookButtonRect.GetRectAR(), string.Empty, fbButtonStyle)) {
            onLogInWFacebookClicked();
		}

		GUI.Label (orRect.GetRectAR(), "- or -", extraTextStyle);
		GUI.Label (textLabelRect.GetRectAR(emailLabelPosition), "email", levelTitleStyle);
		// IMGUI returns the edited text, so the field must be written back on every pass or typing
		// is lost.
		email = GUI.TextField (textFieldRect.GetRectAR(emailPosition), email);
		
		GUI.Label (textLabelRect.GetRectAR(passwordLabelPosition), "password", levelTitleStyle);
		password = GUI.PasswordField (textFieldRect.GetRectAR(passwordPosition), password, '*');
	}

	public void onLogInWFacebookClicked(){
        // With a valid Facebook session the server login starts at once. Otherwise the Facebook
        // login runs first and the callback starts the server login.
        if (FacebookContainer.Instance.IsSessionValid)
        {
            performLogInWFacebook();
        }
        else
        {
            FacebookContainer.Instance.performFacebookLogIn(() =>
            {
                performLogInWFacebook();
            }
            , null);
        }
	}


	private void getWebFBToken()
	{
		DialogManager.Instance.ShowLoading(true, true, false, "Contacting Facebook...");
		// Asks the hosting web page's JavaScript for a Facebook token, then polls until
		// FacebookContainer reports that the token arrived.
		Application.ExternalCall ("getFacebookToken", new object[]{});

		StartCoroutine("WebFBTokenCoroutine");
	}

	System.Collections.IEnumerator WebFBTokenCoroutine()
	{
		// Waits one frame per loop with no timeout. The loop ends when webTokenSet becomes true or
		// when OnDisable stops all coroutines.
		while (FacebookContainer.Instance.webTokenSet == false)
			yield return null;

		performLogInWFacebook();
	}

	private void performGetFBToken(){
		// standaloneFacebook makes an invalid login open the browser sign-in page in LoginSuccess.
		enterPressed = true;
		standaloneFacebook = true;

		GetFBTokenRequest fbTokenRequest = new GetFBTokenRequest();
		fbTokenRequest.OnRequestBegin    			+= delegate(APIRequest obj){ DialogManager.Instance.ShowLoading(obj); };
		fbTokenRequest.OnRequestCompletion 			+= afterGetFBToken;
		// Error and failure handlers hide loading and clear enterPressed so the user can try
		// again.
		fbTokenRequest.OnRequestError     			+= delegate(APIRequest obj){DialogManager.Instance.HideLoading(fbTokenRequest); DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");enterPressed = false;};
		fbTokenRequest.OnRequestFailed          	+= delegate(APIRequest obj){DialogManager.Instance.HideLoading(fbTokenRequest); DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.",null);enterPressed = false;};
		fbTokenRequest.ExternalData						 = new APILoadingData(true, true, false, "Signing in . . .");
		ValtelorAPI.GetFBToken(fbTokenRequest);
	}

	private void afterGetFBToken(APIRequest request){
		GetFBTokenResponse response = JsonMapper.ToObject<GetFBTokenResponse>(request.Response);
		
		// A non-empty token goes straight to the Facebook login. An empty one means there is no
		// token yet, so the browser sign-in page is opened and onFacebookGUI shows the return
		// prompt.
		if (response.getToken() != string.Empty) {
			MagicToken = response.getToken();
			performLogInWFacebook();
		} else {
			DialogManager.Instance.HideLoading(request);
			enterPressed = false;
			openFacebookLogInWeb();
		}
	}
	
	/// <summary>
	/// Callback in (error, result) form. A non-null error is logged and unlocks input; otherwise
	/// the result is logged and the Facebook login starts.
	/// </summary>
	private void completionHandler(string error, object result) {
		if (error != null) {
			Debug.LogError(error);
			enterPressed = false;
			return;
		}
		
		ResultLogger.logObject(result);
		
		performLogInWFacebook();
	}

	public void performLogInWFacebook() {
		// mobileFacebook picks the logout-and-retry path in LoginSuccess if the server rejects the
		// token. The account is identified by the Facebook access token plus the last known
		// location.
		mobileFacebook = true;
		onFacebookGUI = false;
        enterPressed = true;

        LoginWFacebookRequest request = new LoginWFacebookRequest();
        request.AppName = MenuManager.Instance.AppSettings.AppName;
        request.Token = FacebookContainer.Instance.AccessToken;
        request.Latitude = LocationContainer.Instance.LastLatitude;
        request.Longitude = LocationContainer.Instance.LastLongitude;
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_FB_Android);
		// There is no OnRequestEnd handler here, so each failure handler hides loading itself. On
		// success the loading dialog stays up until FetchProfile hides it.
		request.OnRequestBegin    				+= delegate(APIRequest obj){ DialogManager.Instance.ShowLoading(obj); };
		request.OnRequestCompletion 			+= LoginSuccess;
        // These handlers call ToString on obj.Response, so they depend on the response being
        // non-null.
        request.OnRequestError                  += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); DEBUG_A_PNS = obj.Response.ToString(); DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later"); enterPressed = false; };
        request.OnRequestFailed          		+= delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); DEBUG_A_PNS = obj.Response.ToString(); DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.", null); enterPressed = false; };
        request.OnRequestInvalid         		+= delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); DEBUG_A_PNS = obj.Response.ToString(); DialogManager.Instance.ShowTimedDialog(2f, "Facebook login failed.", null); enterPressed = false; };
        request.ExternalData					 = new APILoadingData(true, true, false, "Signing in . . .");
        ValtelorAPI.LoginWFacebook(request);
	}

	public void onLogInClicked(){
		// Locks further Enter presses until a failure handler or the login chain clears the flag.
		enterPressed = true;
		LoginRequestEncoded loginRequest = new LoginRequestEncoded();
		loginRequest.Username = email;
        loginRequest.Password = password;
        loginRequest.AppName = MenuManager.Instance.AppSettings.AppName;
        loginRequest.Latitude = LocationContainer.Instance.LastLatitude;
        loginRequest.Longitude = LocationContainer.Instance.LastLongitude;
		loginRequest.OnRequestBegin    				+= delegate(APIRequest obj){ DialogManager.Instance.ShowLoading(obj); };
		// OnRequestEnd hides loading as well, and the failure handlers hide it again with the same
		// request.
		loginRequest.OnRequestEnd    				+= delegate(APIRequest obj){ DialogManager.Instance.HideLoading(obj); };
		// Shares LoginSuccess with the Facebook path, so both login types lead into the same
		// profile and app-data chain.
		loginRequest.OnRequestCompletion 			+= LoginSuccess;
		loginRequest.OnRequestError     			+= delegate(APIRequest obj){ DialogManager.Instance.HideLoading(obj); DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");enterPressed = false;};
		loginRequest.OnRequestFailed          	    += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.",null);enterPressed = false; };
		loginRequest.OnRequestInvalid         	    += delegate(APIRequest obj){ DialogManager.Instance.HideLoading(obj); DialogManager.Instance.ShowTimedDialog(2f, "Please provide an email and password",null);enterPressed = false; };
		loginRequest.ExternalData						 = new APILoadingData(true, true, false, "Signing in...");
		ValtelorAPI.Login(loginRequest);
        // Sent after the request is handed off, so the analytic is recorded whatever the outcome.
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Valtelor);
	}
	
	private void openFacebookLogInWeb() {
		
		// Builds the sign-in page address from the configured host and the device id, so the
		// server can link the browser login to this device.
		Application.OpenURL(MenuManager.Instance.AppSettings.HostMachine + "/assets/1-0-0/ctx/FacebookSignin.html?deviceId=" + MenuManager.Instance.UniqueDeviceID);
		
		onFacebookGUI = true;
	}
	
	private void LoginSuccess(APIRequest request){
		
		// Handles the result of both the email login and the Facebook login. A null response does
		// nothing: loading, enterPressed and navigation are left as they are.
		LogInResponse logInResponse = JsonMapper.ToObject<LogInResponse>(request.Response);

        if (logInResponse != null)
        {
            if (logInResponse.valid)
            {
                // The account id must be stored before FetchProfile, which reads it back from
                // MenuManager to find the profile on disk.
                MenuManager.Instance.LoginAccountId = logInResponse.account.accountId;
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Success);
                // The as cast yields null for other request types, so lastEmail is saved only when
                // the request is a LoginRequest.
                LoginRequest loginRequest = request as LoginRequest;
                if (loginRequest != null)
                {
                    PlayerPrefs.SetString("lastEmail", loginRequest.Username);
                }

                FetchProfile(logInResponse.account);
            }
            else if (!logInResponse.valid)
            {
                DialogManager.Instance.HideLoading(request);
                enterPressed = false;
                // Rejected logins unlock input first, then pick a follow-up by how the login
                // started: browser sign-in, Facebook logout and relogin, or a message.
                if (standaloneFacebook)
                {
                    openFacebookLogInWeb();

                }
                else
                {
                    ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Failed);
                    //if a facebook login failed, it might be because the current session is invalid. try another logout/in
                    if (mobileFacebook)
                    {
                        // Logs out, logs in again, then retries the server login. mobileFacebook
                        // is cleared here, but performLogInWFacebook sets it again when the retry
                        // runs.
                        FacebookContainer.Instance.performFacebookLogout(() =>
                        {
                            FacebookContainer.Instance.performFacebookLogIn(() =>
                            {
                                performLogInWFacebook();
                            }
                            , null);
                        }
                        );
                        mobileFacebook = false;
                    }
                    else if (logInResponse.message.Length > 0)
                    {
                        DialogManager.Instance.ShowTimedDialog(2f, logInResponse.message.ToString(), null);
                    }
                    else
                    {
                        DialogManager.Instance.ShowTimedDialog(2f, "Log In Unsuccessful. Please Try Again", null);
                    }

                    if (logInResponse.message.Length > 0)
                    {
                        Debug.Log(logInResponse.message.ToString());
                    }
                }

            }
        }
	}

    /// <summary>
    /// Uses the profile saved on disk for this account when there is one. Otherwise it copies the
    /// guest profile, or an empty new one, and fills in identity and display fields from the server
    /// account, so account is only read on that path.
    /// </summary>
    private void FetchProfile(Account account)
    {
        Debug.LogWarning("Using profile from disk loading...");
        int profileId = MenuManager.Instance.LoginAccountId;
        Valtelor.UserProfile profile = null;
        if (!MenuManager.Instance.profiles.LoadProfileFromDisk(profileId, out profile))
        {
            Debug.LogWarning("Profile couldn't be found. Copying guest and changing profile info");
            LoginGuestAccount(out profile);

            profile.accountId = profileId;
            profile.profileInfo.accountId = profileId;
            profile.username = account.getUsername();
            profile.profileInfo.username = account.getUsername();
            profile.profileInfo.display = account.getDisplay();
            profile.profileInfo.locationDisplay = account.getLocationDisplay();
            profile.profileInfo.profileImage = account.getProfileImage();
            // The extra true argument is passed only for a freshly built profile; a profile found
            // on disk is updated with the one-argument call.
            MenuManager.Instance.profiles.UpdateProfile(profile, true);
            MenuManager.Instance.profiles.currentProfile = profile;

            DialogManager.Instance.HideDialog<LoadingDialog>(); // this will close all the loading windows just in case?
        }
        else
        {
            Debug.LogWarning("Profile was found. Updating profile container..");
            MenuManager.Instance.profiles.UpdateProfile(profile);
            MenuManager.Instance.profiles.currentProfile = profile;

            DialogManager.Instance.HideDialog<LoadingDialog>(); // this will close all the loading windows just in case?
        }

        Debug.LogWarning("Marking user as logged in...");
        // The user counts as logged in from here, before the app data, shop and mission requests
        // finish.
        MenuManager.Instance.LoginStatus = true;

        //now update profile with info from server
        GetAppData();
    }

    /// <summary>
    /// Falls back to an empty UserProfile when no guest profile loads, so profile is never null
    /// when this returns.
    /// </summary>
    private void LoginGuestAccount(out UserProfile profile)
    {
        if (!MenuManager.Instance.profiles.LoadGuestProfile(out profile))
        {
            profile = new UserProfile();
        }
    }

    private void GetAppData()
    {
        AppDataRequest appRequest = new AppDataRequest();
        appRequest.OnRequestBegin += delegate(APIRequest obj) { DialogManager.Instance.ShowLoading(obj); };
        // Stores a mission-update timestamp as the request starts. FetchProfileSuccess moves it
        // into PlayerPrefs only on a valid response, so a failed fetch doesn't move the saved
        // timestamp forward.
        appRequest.OnRequestBegin += delegate(APIRequest obj) { MenuManager.Instance.StoreMissionUpdateTimestamp(); };
        appRequest.OnRequestEnd += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); };
        appRequest.OnRequestCompletion += FetchProfileSuccess;
        // On error the user is sent to the game-select menu after the dialog, and the rest of the
        // chain is skipped.
        appRequest.OnRequestError += delegate(APIRequest obj) 
		{ 
			DialogManager.Instance.ShowTimedDialog(2f, "Couldn't update from your online profile at this time.", delegate(){
				Debug.LogWarning("Going to Main menu..");
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
			});
			enterPressed = false; 
		};
        appRequest.ExternalData = new APILoadingData(true, true, false, "Getting updates...");
        ValtelorAPI.AppData(appRequest);

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get);
    }

    private void FetchProfileSuccess(APIRequest request)
    {
        AppResponse appResponse = request.GetResponse<AppResponse>();

        // A valid response is parsed with pack deletion turned on, then the chain goes on to the
        // shop update. An invalid one shows a dialog and the chain stops there with no navigation.
        if (appResponse != null && appResponse.valid)
        {
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Success);

            var helper = new AppDataHelper();
            helper.MarkPacksForDeletionEnabled = true;
            helper.ParseAppResponse(appResponse);

            MenuManager.Instance.MoveStoredMissionUpdateTimestampToPlayerPrefs();
            GetShopUpdate();
        }
        else
        {
            enterPressed = false;
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Failed);
            DialogManager.Instance.ShowTimedDialog(2f, "We're sorry but there was an issue with your profile.", null); 
        }
    }

    /// <summary>
    /// Fetches the account's purchasable items; any completed response goes on to GetActiveMission.
    /// </summary>
    void GetShopUpdate()
    {
        GetPurchaseItemsRequest request = new GetPurchaseItemsRequest();
        request.AccountID = MenuManager.Instance.LoginAccountId;
        request.OnRequestCompletion += ShopUpdateSuccess;
        request.OnRequestBegin += delegate(APIRequest obj) { DialogManager.Instance.ShowLoading(obj); };
        request.OnRequestEnd += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); };
        request.OnRequestError += delegate(APIRequest obj) 
		{
			DialogManager.Instance.ShowTimedDialog(2f, "Couldn't update from your online profile at this time.", delegate(){
				Debug.LogWarning("Going to Main menu..");
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
			});
		};
        request.ExternalData = new APILoadingData(true, true, false, "updating store...");
        APIHandler.Instance.MakeAPIRequest(request);
    }

    void ShopUpdateSuccess(APIRequest request)
    {
        PurchaseItemListResponse purchaseResponse = request.GetResponse<PurchaseItemListResponse>();

        if (purchaseResponse != null)
        {
            if (purchaseResponse.valid)
            {
                // The stored list is replaced, not merged, and only when the server sends a list.
                // A null items list leaves the cached items as they were.
                if (purchaseResponse.items != null)
                {
                    MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Clear();
                    foreach (PurchaseItemResponse item in purchaseResponse.items)
                    {
                        MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Add((PurchaseItemData)item);
                    }
                    // Saved under the current profile's account id, the same profile the list was
                    // just written into.
                    MenuManager.Instance.profiles.SaveProfileToDisk(MenuManager.Instance.profiles.currentProfile.accountId);
                }
                GetActiveMission();
            }
            else
            {
                GetActiveMission();
            }
        }
        else
        {
            GetActiveMission();
        }
    }

    /// <summary>
    /// Asks only for the active-mission response group with caching turned off, so the mission
    /// check uses fresh server data.
    /// </summary>
    void GetActiveMission()
    {
        AppDataRequest appRequest = new AppDataRequest();
        appRequest.AccountID = MenuManager.Instance.LoginAccountId;
        appRequest.AddResponseGroups(ResponseGroup.MISSION_ACTIVE);
        appRequest.UseCachedData = false;
        appRequest.OnRequestCompletion += ActiveMissionSuccess;
        appRequest.OnRequestBegin += delegate(APIRequest obj) { DialogManager.Instance.ShowLoading(obj); };
        appRequest.OnRequestEnd += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); };
        appRequest.OnRequestError += delegate(APIRequest obj) 
		{ 
			DialogManager.Instance.ShowTimedDialog(2f, "Couldn't update from your online profile at this time.", delegate(){
				Debug.LogWarning("Going to Main menu..");
				MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
			});
		};
        // A failure only marks the data fetch as failed. No dialog or navigation is attached, so
        // the chain stops there.
        appRequest.OnRequestFailed += delegate(APIRequest obj) { MenuManager.Instance.DataFetchStatus = AssetStatus.FAILED; };
        appRequest.ExternalData = new APILoadingData(true, true, false, "checking for active missions...");
        ValtelorAPI.AppData(appRequest);
    }

    void ActiveMissionSuccess(APIRequest request)
    {
        // The stopwatch is never reset, so the second logged time adds the parse time to the
        // earlier JSON time.
        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();

        stopwatch.Start();
        AppResponse appResponse = request.GetResponse<AppResponse>();
        stopwatch.Stop();
        Debug.Log(string.Format("AppData json parse: {0}", stopwatch.Elapsed.TotalSeconds));

        // Every branch ends in ResumeStartUp, either at once or through a dialog callback. A newer
        // server app version comes first and skips the resume question.
        if (appResponse != null && appResponse.valid)
        {
            AppDataHelper helper = new AppDataHelper();
            stopwatch.Start();
            MissionResponse missionResponse = helper.ParseAppResponse(request.AccountID.ToString(), appResponse);
            stopwatch.Stop();
            Debug.Log(string.Format("AppData parse: {0}", stopwatch.Elapsed.TotalSeconds));

            // Filled by HasActiveMission's out parameter and used by both answers of the confirm
            // dialog.
            int missionID = 0;

            if (missionResponse == null)
            {
                ResumeStartUp();
            }
            else if (CheckHighestVersion(missionResponse.highestAppVersion))
            {
                //don't ask if they want to resume

                DialogManager.Instance.ShowTimedDialog(2f, "There is an update for this app. Get it to get new features and levels!", ResumeStartUp);
            }
			else if (MenuManager.Instance.profiles.currentProfile.HasActiveMission(out missionID))
            {
                DialogManager.Instance.ShowConfirm(res =>
                    {
                        if (res)
                        {
                            DialogManager.Instance.HideLoading(request);
                            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Resumed, missionID);
                            // Resuming hands ResumeStartUp to the mission so startup goes on after
                            // the mission loads.
                            MenuManager.Instance.profiles.currentProfile.ResumeMission(missionID, ResumeStartUp);
                        }
                        else
                        {
                            // Declining sends a status request for the mission with no handlers
                            // attached, then continues startup without waiting for it.
                            MissionStatusRequest request2 = new MissionStatusRequest();
                            request2.MissionId = missionID;
                            request2.Status = MissionInviteStatus.ACCEPTED;
                            APIHandler.Instance.MakeAPIRequest(request2);

                            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Deactivated, missionID);
                            ResumeStartUp();
                        }
                    }, "Active Mission", "You have an active mission.\nWould you like to continue it?");
            }
            else
            {
                ResumeStartUp();
            }
        }
        else
        {
            ResumeStartUp();
        }
    }

    /// <summary>
    /// Sets the success callback before registration is asked for, so the device token reaches
    /// performRegisterApnsToken. ResumeStartUp calls this before enableApnsSelected.
    /// </summary>
    public void performAskIfEnableApns()
    {
        EtceteraContainer.Instance.EnablePushNotificationSuccess = performRegisterApnsToken;
    }

    public void enableApnsSelected()
    {
        EtceteraContainer.Instance.RegisterForPushNotifications();
    }

    void performRegisterApnsToken(string deviceTokenForPush)
    {
        RegisterApnsTokenRequest request = new RegisterApnsTokenRequest();
        // Sends a fixed app name rather than the AppSettings name that the login requests use.
        request.App = "Drop Something";
        request.Token = deviceTokenForPush;
        request.OnRequestBegin += delegate(APIRequest obj) { DialogManager.Instance.ShowLoading(obj); };
        request.OnRequestEnd += delegate(APIRequest obj) { DialogManager.Instance.HideLoading(obj); };
        request.OnRequestCompletion += registerApnsTokenSuccess;
        request.OnRequestError += delegate(APIRequest obj) { DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later.");enterPressed = false; };
        request.OnRequestFailed += delegate(APIRequest obj) { DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.", null);enterPressed = false; };
        request.OnRequestInvalid += delegate(APIRequest obj) { DialogManager.Instance.ShowTimedDialog(2f, "Please provide a DeviceID and AccountID.", null);enterPressed = false; };

        // firstRun only changes the loading text, telling a first registration apart from a token
        // refresh.
        if (firstRun)
        {
            request.ExternalData = new APILoadingData(true, true, false, "Registering for Push . . .");
        }
        else
        {
            request.ExternalData = new APILoadingData(true, true, false, "Refreshing Push Token . . .");
        }
        ValtelorAPI.RegisterApnsToken(request);
    }

    public void registerApnsTokenSuccess(APIRequest request)
    {
        try
        {
            // A parse exception is caught and its text kept in DEBUG_A_PNS. With no earlier
            // response, the field stays null and nothing more happens.
            registerApnsTokenResponse = JsonMapper.ToObject<RegisterApnsTokenResponse>(request.Response);
        }
        catch (Exception e)
        {
            DEBUG_A_PNS = e.ToString();
        }

        if (registerApnsTokenResponse != null)
        {
            if (registerApnsTokenResponse.valid)
            {
                // Reads message.Length, so this path expects a non-null message.
                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                string dialogMessage = string.Empty;

                if(firstRun){
                	dialogMessage = "Successfully Enabled Push Notifications.";
                }else{
					dialogMessage = "Successfully Refreshed Push Token.";	
                }				
				
				// Input is unlocked, login status set and the game-select menu opened only after
				// the dialog closes.
				DialogManager.Instance.ShowTimedDialog(2f, dialogMessage, ()=>{
					enterPressed = false;
                	MenuManager.Instance.LoginStatus = true;
                	MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
				});
            }
            else
            {
                enterPressed = false;
                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }
                // Even a rejected registration still marks the user logged in and opens the
                // game-select menu, so a push problem doesn't block entry.
                DialogManager.Instance.ShowTimedDialog(2f, "We're sorry but there was an issue with your push notification registration.", () =>
                {
                    MenuManager.Instance.LoginStatus = true;
                    MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
                });
            }
        }
    }

    public void disableApnsSelected()
    {
    }

    /// <summary>
    /// Shows the message, then marks login done, clears the back stack so Back can't return to this
    /// screen, and opens the game-select menu.
    /// </summary>
    public void GotoMainMenu(string message)
    {
        DialogManager.Instance.ShowTimedDialog(2f, message, () =>
        {
            MenuManager.Instance.LoginStatus = true;
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
        });
    }

    public void ResumeStartUp()
    {
        // With push enabled the flow ends in the push-registration callbacks, which do the
        // navigation; otherwise it goes straight to the main menu.
        if (MenuManager.Instance.AppSettings.EnablePushNotifications)
        {
            performAskIfEnableApns();
            enableApnsSelected();
            return;
        }
        GotoMainMenu("Log in Successful.");
    }

    /// <summary>
    /// Returns true only when the server's major.minor is above the local build's. Example: server
    /// "2.3" against local "2.1" has equal majors and 3 &gt; 1, so it returns true; "1.9" against
    /// "2.0" returns false. Parts after the minor are ignored, so "2.1.5" against "2.1.0" returns
    /// false.
    /// </summary>
    bool CheckHighestVersion(string version)
    {
        char[] delimitChars = { '.' };
        string[] versionParts = version.Split(delimitChars);
        string[] localVersionParts = MenuManager.Instance.AppSettings.BuildVersion.Split(delimitChars);

        // Both strings need at least two dot-separated numeric parts; otherwise indexing or
        // int.Parse throws.
        int major = int.Parse(versionParts[0]);
        int minor = int.Parse(versionParts[1]);
        int localMajor = int.Parse(localVersionParts[0]);
        int localMinor = int.Parse(localVersionParts[1]);

        if (major > localMajor)
        {
            return true;
        }
        else if (major == localMajor && minor > localMinor)
        {
            return true;
        }

        return false;
    }
}
