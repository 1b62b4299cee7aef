/*
 * Drives the sign-up screen: it draws an email, name and password form with Unity's immediate-mode
 * GUI, then runs a chain of server requests in which each request's completion callback starts the
 * next. A valid sign-up triggers a login with the same email and password. A valid login sets the
 * account id on the MenuManager singleton and builds the current profile from the guest profile
 * plus the account's details. App data is then fetched, followed by the purchasable shop items,
 * and the flow ends on the game-select menu after a short timed dialog. The component disables
 * itself in Awake, so it draws nothing until enabled. Push-token registration is a separate path
 * that starts only once a callback is handed to the push container.
 */
using System;
using LitJson;
using Valtelor;
using UnityEngine;

/// <summary>
/// This class controls the flow and control of the SignUp menu. The SignUp menu
/// simply asks the user for a name, email address and password.
/// </summary>

/*									<<< ---	WARNING --->>>
 * The whole implementation has been changed to  ARRect. The coordinates of the ARRects
 * are calculated within the ARRect.
 * There is no need to calculate the aspect inside this class anymore, just use the 
 * methods from ARRect to get the rect to draw the GUI.
 */


public class SignUpMenu : MonoBehaviour
{
    /// <summary>
    /// Each button position is passed to navButtonARRect.GetRectAR, so the one ARRect sets all
    /// three buttons' size and each Vector2 places one of them.
    /// </summary>
    public Vector2 signInButtonPosition;
    public Vector2 signUpButtonPosition;
    public Vector2 backButtonPosition;
    public ARRect navButtonARRect;

    /// <summary>
    /// Bounds of the full-screen background window, drawn with id 1000 in OnGUI.
    /// </summary>
    public ARRect windowRect;
    public ARRect bannerARRect;

    /// <summary>
    /// Parent of the three text rects (assigned in OnEnable), so their sizes resolve inside this
    /// container; its width is also halved for the name and password columns.
    /// </summary>
    public ARRect containerARRect;
    public Vector2 emailLabelPosition;
    public Vector2 passwordLabelPosition;
    public Vector2 nameLabelPosition;
    public Vector2 emailPosition;
    public Vector2 passwordPosition;
    public Vector2 namePosition;
    /// <summary>
    /// The full rect sizes the email field across the container, the partial rect sizes the
    /// side-by-side name and password fields, and the label rect sizes every label.
    /// </summary>
    public ARRect textFullFieldRect;
    public ARRect textPartialFieldRect;
    public ARRect textLabelRect;

    /// <summary>
    /// Both styles are rebuilt on every OnGUI call from the current skin.
    /// </summary>
    GUIStyle bannerStyle;
    GUIStyle levelTitleStyle;
    /// <summary>
    /// Hold the last deserialized sign-up, login and push-registration responses, each overwritten
    /// when its callback runs.
    /// </summary>
    SignUpResponse response;
    LogInResponse logInResponse;
    RegisterApnsTokenResponse registerApnsTokenResponse;
    /// <summary>
    /// Receives exception text when the push-registration response fails to parse; drawn in black
    /// through the style below.
    /// </summary>
    private string DEBUG_A_PNS;
    private GUIStyle DEBUG_A_PNS_STYLE = new GUIStyle();

    // Menu that we should return back to
    public string onBackToMenu = "SelectGameMenu";

    /// <summary>
    /// These defaults appear as the initial field text, and Signup sends whatever the fields hold,
    /// defaults included if the user never edits them.
    /// </summary>
    public string email = "email";
    public string password = "password";
    public string _name = "name";

    // Called on startup
    void Awake()
    {
        // Keeps OnGUI from drawing at startup; the form appears only once the component is
        // enabled, at which point OnEnable runs.
        enabled = false;
    }

    void Start()
    {
        DEBUG_A_PNS_STYLE.normal.textColor = Color.black;
    }

    // Update is called once per frame
    void Update() { }

    // Called once when this object has been activated
    void OnEnable()
    {
        // Must run before OnGUI measures these rects, otherwise their sizes are not computed
        // relative to the container.
        textFullFieldRect.parent = containerARRect;
        textPartialFieldRect.parent = containerARRect;
        textLabelRect.parent = containerARRect;
    }

    void OnGUI()
    {
        // GUI.skin is global GUI state, so it is set on every pass before any style lookup.
        GUI.skin = MenuManager.Instance.menuSkin;
        bannerStyle = GUI.skin.FindStyle("BannerWindow");
        // A copy is made so that changing the alignment to MiddleLeft does not alter the shared
        // "Title" style in the skin.
        levelTitleStyle = new GUIStyle(GUI.skin.FindStyle("Title"));
        levelTitleStyle.alignment = TextAnchor.MiddleLeft;

        GUI.depth = 0;

        // Window ids must be unique within one OnGUI pass: 1 is the banner, 2 the form and 1000
        // the background.
        GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, "sign up", bannerStyle);
        GUI.Window(2, containerARRect.GetRectAR(), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));

        // Drawn last, yet BackgroundWindow sends it behind windows 1 and 2 on each pass.
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }


    void BackgroundWindow(int id)
    {
        // Lowers the depth and pushes this window to the back so the banner and form stay
        // clickable above it.
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }


    // This window draws the back, sign up and sign in buttons
    void BannerWindow(int id)
    {
        // One style lookup serves all three navigation buttons.
        GUIStyle navSyle = GUI.skin.FindStyle("NavButton");
                     
        // Clearing the back stack first means returning to onBackToMenu leaves no history pointing
        // back at this menu.
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", navSyle))
        {
            Debug.Log("Clicked Back Button");
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu(onBackToMenu, false, null);
        }

        // Sends the current field values straight away; checking for empty fields is left to the
        // request's invalid callback.
        if (GUI.Button(navButtonARRect.GetRectAR(signUpButtonPosition), "sign up", navSyle))
        {
            Signup();
        }

        if (GUI.Button(navButtonARRect.GetRectAR(signInButtonPosition), "sign in", navSyle))
        {
            // The login menu is activated with true as the second argument, whereas the back
            // button passes false.
            MenuManager.Instance.ActivateMenu("LogInMenu", true, null);
        }
    }

    void ContainerWindow(int id)
    {
        GUILayout.BeginVertical();
        // GetRectAR is called separately for width and height on every layout pass, so the sizes
        // follow the current rect values.
        GUILayout.Label("email", levelTitleStyle, GUILayout.Width(textLabelRect.GetRectAR().width), GUILayout.Height(textLabelRect.GetRectAR().height));                       
        // TextField returns the edited string; it must be assigned back to the field or the
        // keystrokes are lost on the next frame.
        email = GUILayout.TextField(email, GUILayout.Width(textFullFieldRect.GetRectAR().width), GUILayout.Height(textFullFieldRect.GetRectAR().height));

        GUILayout.BeginHorizontal();
        // Two vertical columns, each half the container width, put name and password side by side
        // under the email field.
        GUILayout.BeginVertical(GUILayout.Width(containerARRect.GetRectAR().width / 2f));
        GUILayout.Label("name", levelTitleStyle, GUILayout.Width(textLabelRect.GetRectAR().width), GUILayout.Height(textLabelRect.GetRectAR().height));

        _name = GUILayout.TextField(_name, GUILayout.Width(textPartialFieldRect.GetRectAR().width), GUILayout.Height(textPartialFieldRect.GetRectAR().height));
        GUILayout.EndVertical();

        GUILayout.BeginVertical(GUILayout.Width(containerARRect.GetRectAR().width / 2f));
        GUILayout.Label("password", levelTitleStyle, GUILayout.Width(textLabelRect.GetRectAR().width), GUILayout.Height(textLabelRect.GetRectAR().height));
        // PasswordField shows each character as '*' while the password field keeps the real text.
        password = GUILayout.PasswordField(password, '*', GUILayout.Width(textPartialFieldRect.GetRectAR().width), GUILayout.Height(textPartialFieldRect.GetRectAR().height));
        GUILayout.EndVertical();

        GUILayout.EndHorizontal();

        // The flexible space takes up the leftover height, keeping the fields pinned to the top of
        // the container.
        GUILayout.FlexibleSpace();

        GUILayout.EndVertical();
    }

    // Register new account with given name, email and password
    private void Signup()
    {
        LocationInfo loc;
        // The coordinates come from a freshly constructed LocationInfo, unlike performLogIn, which
        // reads LocationContainer.
        loc = new LocationInfo();

        SignupFullNameRequestEncoded req = new SignupFullNameRequestEncoded();
        req.Name = _name;
        req.Email = email;
        req.Password = password;
        req.Latitude = loc.latitude;
        req.Longitude = loc.longitude;
        req.AppVersion = MenuManager.Instance.AppSettings.BuildVersion;
        // Begin and end handlers tie the loading indicator to the request's lifetime.
        req.OnRequestBegin += DialogManager.Instance.ShowLoading;
        req.OnRequestEnd += DialogManager.Instance.HideLoading;
        // Invalid and error outcomes show different alerts; only completion continues the sign-up
        // flow.
        req.OnRequestInvalid += (obj) =>
        {
            DialogManager.Instance.ShowAlert("Invalid Signup!",
                "Please provide an email, password and name.");
        };
        req.OnRequestError += (obj) =>
        {
            DialogManager.Instance.ShowAlert("Sorry!", "We were not able to create your profile. " +
                "Please try again later");
        };

        req.OnRequestCompletion += SignupSuccess;
        // The loading text "Creating account..." is carried with the request as external data.
        req.ExternalData = new APILoadingData(true, true, false, "Creating account...");
        // The request is sent asynchronously; the analytic call that follows runs at once,
        // whatever the sign-up outcome.
        ValtelorAPI.Signup(req);

        //##########ANALYTICS##########//
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.SignUp_Valtelor);
    }


    private void SignupSuccess(APIRequest request)
    {

        // The raw response text is deserialized with LitJson; a null result falls through to the
        // generic failure alert.
        response = JsonMapper.ToObject<SignUpResponse>(request.Response);
        if (response != null)
        {
            if (response.valid)
            {
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.SignUp_Success);
                // A valid sign-up logs in with the same email and password still held in the
                // fields.
                performLogIn();
            }
            else if (!response.valid)
            {
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.SignUp_Failed);
                // The server message is shown above the retry line; with an empty message the
                // alert reads only "\nPlease Try Again.".
                DialogManager.Instance.ShowAlert("Unsuccessful!", response.message + "\nPlease Try Again.");
                if (response.message.Length > 0)
                {
                    Debug.LogWarning(response.message);
                }
            }
        }
        else
        {
            //##########ANALYTICS##########//
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.SignUp_Failed);
            DialogManager.Instance.ShowAlert("Unsuccessful!", "Please Try Again.");
        }
    }

    private void performLogIn()
    {
        // The email is sent as the username, and that value is what LoginSuccess later saves as
        // lastEmail.
        LoginRequestEncoded request = new LoginRequestEncoded();
        request.Username = this.email;
        request.Password = this.password;
        request.AppName = MenuManager.Instance.AppSettings.AppName;
        request.Latitude = LocationContainer.Instance.LastLatitude;
        request.Longitude = LocationContainer.Instance.LastLongitude;
        // No end handler is attached, so LoginSuccess hides the loading indicator itself.
        request.OnRequestBegin += (obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        };
        request.OnRequestCompletion += LoginSuccess;
        request.OnRequestError += (obj) =>
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please" +
                " try again later");
        };
        // Failed, error and invalid outcomes each get their own message; only completion continues
        // the chain.
        request.OnRequestFailed += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.", null);
        };
        request.OnRequestInvalid += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Please provide an email and password", null);
        };
        request.ExternalData = new APILoadingData(true, true, false, "Signing in...");
        ValtelorAPI.Login(request);

        //##########ANALYTICS##########//
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Valtelor);
    }

    // User account was successfully created and logged in, fetch the profile
    private void LoginSuccess(APIRequest request)
    {
        logInResponse = JsonMapper.ToObject<LogInResponse>(request.Response);
        // Hides the loading shown by the begin handler, because this request has no end handler to
        // do it.
        DialogManager.Instance.HideLoading(request);
        if (logInResponse != null)
        {
            if (logInResponse.valid)
            {
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Success);

                // Store username if login was successfull
                LoginRequest lr = request as LoginRequest;
                // The username is saved only if the completed request can be cast to LoginRequest;
                // otherwise lastEmail is left unchanged.
                if (lr != null)
                {
                    PlayerPrefs.SetString("lastEmail", lr.Username);
                }

                // Must be set before FetchProfile, which reads LoginAccountId back from
                // MenuManager, and before GetShopUpdate uses it as the account id.
                MenuManager.Instance.LoginAccountId = logInResponse.account.accountId;
                MenuManager.Instance.LoginStatus = true;
                FetchProfile(logInResponse.account);
            }
            else if (!logInResponse.valid)
            {
                DialogManager.Instance.HideLoading(request);
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Login_Failed);

                // A non-empty server message is shown as is; an empty one gets the generic text.
                if (logInResponse.message.Length > 0)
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

    void FetchProfile(Account account)
    {
        Debug.LogWarning("Using profile from disk loading...");

        int loginAccountId = MenuManager.Instance.LoginAccountId;

        UserProfile profile = null;
        Debug.LogWarning("Profile couldn't be found. Copying guest and changing profile info");
        // The guest profile is loaded through the out parameter, then its identity fields are
        // replaced with the logged-in account's values below.
        LoginGuestAccount(out profile);

        // The account id is written both to the profile and to its profileInfo so the two stay
        // consistent.
        profile.accountId = loginAccountId;
        profile.profileInfo.accountId = loginAccountId;

        profile.username = account.getUsername();
        profile.profileInfo.username = account.getUsername();
        profile.profileInfo.display = account.getDisplay();
        profile.profileInfo.locationDisplay = account.getLocationDisplay();
        profile.profileInfo.profileImage = account.getProfileImage();

        // The profile is stored with the profile collection and made current; ShopUpdateSuccess
        // later fills this same current profile's purchase items.
        MenuManager.Instance.profiles.UpdateProfile(profile, true);
        MenuManager.Instance.profiles.currentProfile = profile;

        // Closes any loading dialog still open before the app-data request shows its own.
        DialogManager.Instance.HideDialog<LoadingDialog>();

        Debug.Log("Marking user as logged in...");
        MenuManager.Instance.LoginStatus = true;

        // The next step in the chain; the menu changes only after app data and shop items are
        // handled.
        GetAppData();
    }

    void LoginGuestAccount(out UserProfile profile)
    {
        //try loading guest profile
        if (!MenuManager.Instance.profiles.LoadGuestProfile(out profile))
        {
        }
    }

    private void GetAppData()
    {
        AppDataRequest request = new AppDataRequest();
        request.OnRequestBegin += (obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        };
        // A second begin handler runs after the first; the timestamp saved here is moved to
        // PlayerPrefs only in FetchProfileSuccess.
        request.OnRequestBegin += (obj) =>
        {
            //we store becuase by the time this completes we would have stored a new timestamp
            MenuManager.Instance.StoreMissionUpdateTimestamp();
        };
        request.OnRequestEnd += (obj) =>
        {
            DialogManager.Instance.HideLoading(obj);
        };
        request.OnRequestCompletion += FetchProfileSuccess;
        // On error, a two-second dialog is shown and its callback then moves to the game-select
        // menu, skipping the shop update.
        request.OnRequestError += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Couldn't update from your " +
                "online profile at this time.", delegate
                {
                    Debug.LogWarning("Going to Main menu..");
                    MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
                });
        };
        request.ExternalData = new APILoadingData(true, true, false, "Getting updates...");
        ValtelorAPI.AppData(request);

        //##########ANALYTICS##########//
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get);
    }

    //here most of our data is already checked/ make sure we have at least something to display in our store. but we have not done so for id's and images
    private void FetchProfileSuccess(APIRequest request)
    {
        // Unlike the other callbacks, this one reads the response through the request's generic
        // GetResponse rather than JsonMapper.
        AppResponse response = request.GetResponse<AppResponse>();
        if (response != null && response.valid)
        {
            //##########ANALYTICS##########//
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Success);

            //fetched latest update examine it
            AppDataHelper helper = new AppDataHelper();
            helper.MarkPacksForDeletionEnabled = true; //this will promptly delete packs that are expired
            helper.ParseAppResponse(response);

            // Runs only after a valid response has been parsed, so the timestamp stored at request
            // start reaches PlayerPrefs only on success.
            MenuManager.Instance.MoveStoredMissionUpdateTimestampToPlayerPrefs();

            //lastly the shop is a different beast altogether update it
            GetShopUpdate();
        }
        else
        {
            //##########ANALYTICS##########//
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Profile_Get_Failed);
            DialogManager.Instance.ShowTimedDialog(2f, "We're sorry but there was an issue with your profile.", null);
        }
    }

    private void GetShopUpdate()
    {
        // Uses the account id that LoginSuccess stored on MenuManager.
        GetPurchaseItemsRequest request = new GetPurchaseItemsRequest();
        request.AccountID = MenuManager.Instance.LoginAccountId;
        request.OnRequestCompletion += ShopUpdateSuccess;
        request.OnRequestBegin += (obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        };
        request.OnRequestEnd += (obj) =>
        {
            DialogManager.Instance.HideLoading(obj);
        };
        request.OnRequestError += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Couldn't update from your " +
                "online profile at this time.",
                delegate
                {
                    Debug.LogWarning("Going to Main menu..");
                    MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
                }
                );
        };
        request.ExternalData = new APILoadingData(true, true, false, "updating store...");
        // Sent through APIHandler directly, and unlike the other requests it sends no analytic.
        APIHandler.Instance.MakeAPIRequest(request);
    }

    private void ShopUpdateSuccess(APIRequest request)
    {
        // Every branch below ends in the same success message, so a missing or invalid shop
        // response never stops the user reaching the main menu.
        PurchaseItemListResponse response = request.GetResponse<PurchaseItemListResponse>();
        if (response != null)
        {
            if (response.valid)
            {
                if (response.items != null)
                {
                    // The list is cleared before refilling, so items from the copied guest profile
                    // do not remain alongside the server's items.
                    MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Clear();

                    for (int i = 0; i < response.items.Length; i++)
                    {
                        // Each server item is cast to PurchaseItemData before it is added; for
                        // example, 3 returned items leave exactly 3 in the list.
                        MenuManager.Instance.profiles.currentProfile.appInfo.purchaseItems.Add((PurchaseItemData)response.items[i]);
                    }

                    // The profile is saved to disk under the current account id only when the
                    // server returned an item list.
                    MenuManager.Instance.profiles.SaveProfileToDisk(MenuManager.Instance.profiles.currentProfile.accountId);

                    GotoMainMenu("Log In Successful.");
                }
                else
                {
                    GotoMainMenu("Log In Successful.");
                }
            }
            else
            {
                GotoMainMenu("Log In Successful.");
            }
        }
        else
        {
            GotoMainMenu("Log In Successful.");
        }
    }

    // Enable Push Notifications
    public void performAskIfEnableApns()
    {
        // Only stores the callback; registration starts when the push container calls it with a
        // device token.
        EtceteraContainer.Instance.EnablePushNotificationSuccess = performRegisterApnsToken;
    }

    public void enableApnsSelected()
    {
    }

    private void performRegisterApnsToken(string deviceTokenForPush)
    {
        RegisterApnsTokenRequest request = new RegisterApnsTokenRequest();
        request.App = "Drop Something";
        // The token passed in by the push container is sent unchanged.
        request.Token = deviceTokenForPush;
        request.OnRequestBegin += (obj) =>
        {
            DialogManager.Instance.ShowLoading(obj);
        };
        request.OnRequestEnd += (obj) =>
        {
            DialogManager.Instance.HideLoading(obj);
        };
        request.OnRequestCompletion += registerApnsTokenSuccess;
        request.OnRequestError += (obj) =>
        {
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later.");
        };
        request.OnRequestFailed += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Not Connected To Internet.", null);
        };
        request.OnRequestInvalid += (obj) =>
        {
            DialogManager.Instance.ShowTimedDialog(2f, "Please provide a DeviceID and AccountID.", null);
        };
        // Like the other requests, the loading text travels as external data and is shown between
        // begin and end.
        request.ExternalData = new APILoadingData(true, true, false, "Registering for Push . . .");
        ValtelorAPI.RegisterApnsToken(request);


        //##########ANALYTICS##########//
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.APNS_iOS_Request);
    }

    public void registerApnsTokenSuccess(APIRequest request)
    {
        // If parsing throws, the exception text is kept in DEBUG_A_PNS and the method goes on with
        // whatever the response field already holds.
        try
        {
            registerApnsTokenResponse = JsonMapper.ToObject<RegisterApnsTokenResponse>(request.Response);
        }
        catch (Exception e)
        {
            DEBUG_A_PNS = e.ToString();
        }

        // With no parsed response, nothing is shown and the menu does not change.
        if (registerApnsTokenResponse != null)
        {
            if (registerApnsTokenResponse.valid)
            {
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.APNS_iOS_Request_Success);

                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                // Valid and invalid registrations both end on the main menu, differing only in the
                // message shown.
                GotoMainMenu("Successfully Enabled Push Notifications.");
            }
            else
            {
                //##########ANALYTICS##########//
                ValtelorAPI.SendAnalytic(AnalyticDefinedTags.APNS_iOS_Request_Failed);

                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                GotoMainMenu("We're sorry but there was an issue with your push notification registration.");
            }
        }
    }

    public void disableApnsSelected()
    {
    }

    public void GotoMainMenu(string message)
    {
        // The menu changes in the dialog's callback after two seconds; clearing the back stack
        // means back navigation does not return to this menu.
        DialogManager.Instance.ShowTimedDialog(2f, message, () =>
        {
            MenuManager.Instance.LoginStatus = true;
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
        });
    }
}
