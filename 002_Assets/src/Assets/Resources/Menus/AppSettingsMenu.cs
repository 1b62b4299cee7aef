/*
 * Draws the app settings screen with immediate-mode GUI and turns its controls into saved settings
 * and server calls. OnGUI opens a banner, a content container and a background window.
 * ContainerWindow writes the sound-effects volume back on every pass, watches the push toggle, and
 * starts logout or a tutorial reset from its buttons. A push toggle change first installs register
 * and unregister callbacks on EtceteraContainer, then asks it to register or unregister; the
 * callback sends the token request, whose handlers either save the setting or flip the toggle
 * back. A successful logout resets login state, picks a local profile and shows the game selection
 * menu.
 */
using LitJson;
using Valtelor;
using UnityEngine;

public class AppSettingsMenu : MonoBehaviour
{
    public Vector2 backButtonPosition;
    public ARRect windowRect;
    public ARRect bannerARRect;
    public ARRect containerARRect;
    public ARRect navButtonARRect;
    public ARRect textRect;
    public Vector2 enablePushTextPos;
    public Vector2 enableSFXTextPos;
    public Vector2 enableMusicTextPos;
    public ARRect toggleRect;
    public Vector2 enablePushPos;
    public Vector2 enableSFXPos;
    public Vector2 enableMusicPos;
    public ARRect sliderRect;
    public bool isTutorialButtonVisible;
    public ARRect tutorialButtonRect;
    public ARRect logoutButtonRect;
    public ARRect contactARRect;

    public float sFXValue = 0.5f;
    public string contactEmail = string.Empty;

    /// <summary>
    /// pushEnabled is the toggle's current value and pushComparison is the last value acted on.
    /// ContainerWindow starts a push change only when they differ, so each shown path that sets one
    /// outside the toggle also sets the other.
    /// </summary>
    private bool pushEnabled;
    private bool pushComparison;
    private bool pushResult;

    /// <summary>
    /// Holds the last parsed reply to a register or unregister request; both success handlers
    /// overwrite it and then read it.
    /// </summary>
    private RegisterApnsTokenResponse registerApnsTokenResponse;

    private GUIStyle titleStyle;
    private GUIStyle buttonStyle;
    private GUIStyle hsliderStyle;
    private GUIStyle contactStyle;

    public string contactTextStyle = "SecondaryTextSmall";

    /// <summary>
    /// Receives the text of a JSON parse exception from the push success handlers; Start gives the
    /// style black text.
    /// </summary>
    private GUIStyle DEBUG_A_PNS_STYLE = new GUIStyle();
    private string DEBUG_A_PNS;

    // Use this for initialization
    void Awake()
    {
        // Starts the menu disabled so its OnGUI draws nothing until something enables it.
        enabled = false;
    }

    void Start()
    {
        // Copies the saved volume into the slider value; ContainerWindow writes it back on every
        // GUI pass.
        sFXValue = MenuManager.Instance.AppSettings.VolumeSFX;

        DEBUG_A_PNS_STYLE.normal.textColor = Color.black;
    }

    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
        pushEnabled = MenuManager.Instance.AppSettings.EnablePushNotifications;
        // Setting the comparison value to the saved setting keeps the first GUI pass from treating
        // the loaded value as a user change and sending a request.
        pushComparison = pushEnabled;

        // Makes the container rect the parent of each content rect that ContainerWindow draws.
        textRect.parent = containerARRect;
        toggleRect.parent = containerARRect;

        sliderRect.parent = containerARRect;

        tutorialButtonRect.parent = containerARRect;
        logoutButtonRect.parent = containerARRect;
        contactARRect.parent = containerARRect;

        // FindStyle returns the skin's own GUIStyle object, so turning on clipping and word wrap
        // here changes that style everywhere the skin uses it, letting the long contact sentence
        // wrap inside contactARRect.
        contactStyle = MenuManager.Instance.menuSkin.FindStyle(contactTextStyle);
        contactStyle.clipping = TextClipping.Clip;
        contactStyle.wordWrap = true;
    }

    void OnDisable()
    {
    }

    void AlertClicked(string button)
    {
        // Any button text other than "Yes" turns push off. Setting pushComparison afterwards means
        // the new value does not start a register or unregister request.
        if (button.Equals("Yes"))
        {
            pushEnabled = true;
        }
        else
        {
            pushEnabled = false;
        }

        pushComparison = pushEnabled;
    }

    void OnGUI()
    {
        // Use the menu skin.
        GUI.skin = MenuManager.Instance.menuSkin;

        // Set some element's fixed height and width based on the height of our Slider.
        float height = Mathf.Max(sliderRect.GetRectAR().height, 10);
        // For a slider rect 8 high, height becomes 10, so the thumb is 10 high and 25 wide and its
        // overflow reaches 10 above and below. These edits change the menu skin itself, because
        // GUI.skin was just set to it.
        GUI.skin.horizontalScrollbarThumb.fixedHeight = height;
        GUI.skin.horizontalScrollbarThumb.fixedWidth = height * 2.5f;
        GUI.skin.horizontalScrollbarThumb.overflow.top = (int) height;
        GUI.skin.horizontalScrollbarThumb.overflow.bottom = (int) height;

        GUI.skin.horizontalScrollbar.fixedHeight = height;

        titleStyle = GUI.skin.FindStyle("Title");
        buttonStyle = GUI.skin.FindStyle("NavButton");

        // Window ids 0 and 1 hold the banner and the settings content; id 1000 is the full-screen
        // background, which BackgroundWindow sends behind the others.
        GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "Settings", GUI.skin.FindStyle("BannerWindow"));
        GUI.Window(1, containerARRect.GetRectAR(), ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    void ContainerWindow(int id)
    {
        // Sound  Effects
        GUI.Label(textRect.GetRectAR(enableSFXTextPos), "enable sound fx", titleStyle);

        // A scrollbar with thumb size 0 and range 0 to 1 acts as a plain slider. The value is
        // saved and applied through VolumeSettings on every call, not only when it changes.
        sFXValue = GUI.HorizontalScrollbar(sliderRect.GetRectAR(enableSFXPos), sFXValue, 0.0F, 0.0F, 1.0F);

        MenuManager.Instance.AppSettings.VolumeSFX = sFXValue;
        VolumeSettings.SetVolume();

        // Push Notifications
        GUI.Label(textRect.GetRectAR(enablePushTextPos), "enable push notifications", titleStyle);
        pushEnabled = GUI.Toggle(toggleRect.GetRectAR(enablePushPos), pushEnabled, new GUIContent(string.Empty), GUI.skin.toggle);
        // Reacts only when the toggle has moved since the last handled value. The callbacks are
        // installed before the register or unregister call so that EtceteraContainer can reach the
        // matching server request once it finishes.
        if (pushEnabled != pushComparison)
        {
            pushComparison = pushEnabled;
            performAskIfEnableApns();
            if (pushEnabled) enableApnsSelected(); else disableApnsSelected();
        }

        // If showing tutorial button
        if(isTutorialButtonVisible)
        {
            // Tutorials
            if (GUI.Button(tutorialButtonRect.GetRectAR(), "Re-enable Tutorials", buttonStyle))
            {
                // ShowConfirm passes the user's choice to the lambda; only true resets the
                // tutorials and shows a second alert.
                DialogManager.Instance.ShowConfirm(x =>
                {
                    if (x == true)
                    {
                        // ------------ ENABLING --------------
                        EnableAllTutorials();

                        // Show that something was enabled
                        DialogManager.Instance.ShowAlert("Tutorials Reset", "All of the tutorials have been reset for you!");
                    }
                }, "Reset Tutorials?", "Are you sure you would like all tutorials reset?");
            }
        }

        // Log out button
        if (GUI.Button(logoutButtonRect.GetRectAR(), "log out", buttonStyle))
        {
            performLogOut();
        }

        // Contact Email
        GUI.Label(
            contactARRect.GetRectAR(), 
            string.Format("For questions, comments, and feedback please contact us at {0}", contactEmail),
            contactStyle);
    }

    void BackgroundWindow(int id)
    {
        // Lowering the depth and sending this window to the back keeps the background behind the
        // banner and container, even though it is opened last in OnGUI.
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        GUIStyle buttonStyle = GUI.skin.FindStyle("NavButton");
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", buttonStyle))
        {

            // Closes the loading dialog before returning to the previous menu.
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
        }
    }

    private void SetTutorialsStatus(bool status)
    {
        // Walks every tutorial the menu manager lists and enables or disables each one by its id
        // through TutorialContainer.
        var tutorials = MenuManager.Instance.tutorials.tutorials;
        foreach (var tut in tutorials)
        {
            if (status)
            {
                TutorialContainer.EnableTutorial(tut.tutorialId);
            }
            else
            {
                TutorialContainer.DisableTutorial(tut.tutorialId);
            }
        }
    }

    private void EnableAllTutorials()
    {
        SetTutorialsStatus(true);
    }

    public void performLogOut()
    {
        // The loading dialog is tied to the request's begin and end events. An error reports
        // failure, while completion still goes through onLogOutSuccess, which checks the reply's
        // valid flag.
        LogoutRequest logoutRequest = new LogoutRequest();
        logoutRequest.ExternalData = new APILoadingData(true, true, false, "logging out");
        logoutRequest.OnRequestBegin += DialogManager.Instance.ShowLoading;
        logoutRequest.OnRequestEnd += DialogManager.Instance.HideLoading;
        logoutRequest.OnRequestError += OnLogoutFailed;
        logoutRequest.OnRequestCompletion += onLogOutSuccess;
        APIHandler.Instance.MakeAPIRequest(logoutRequest);
    }

    public void onLogOutSuccess(APIRequest obj)
    {
        // A null reply or a valid flag of false is handled the same way as a request error.
        DefaultGSONResponse gsonResponse = obj.GetResponse<DefaultGSONResponse>();

        if (gsonResponse != null && gsonResponse.valid == true)
        {
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Logged_Out);
            MenuManager.Instance.LoginStatus = false;
            // With the account id reset to 0, the lookup asks for the profile stored for account
            // 0. It falls back to the guest profile and finally to a new empty UserProfile.
            MenuManager.Instance.LoginAccountId = 0;
            UserProfile localProfile = null;
            if (!MenuManager.Instance.profiles.LoadProfileFromDisk(MenuManager.Instance.LoginAccountId, out localProfile))
            {
                if (!MenuManager.Instance.profiles.LoadGuestProfile(out localProfile))
                {
                    localProfile = new UserProfile();
                }
            }
            MenuManager.Instance.profiles.currentProfile = localProfile;

            // Clearing the back stack keeps the back button from returning into menus of the
            // logged-out session.
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectGameMenu, false, null);
        }
        else
        {
            ShowLogoutFailure();
        }
    }

    private void OnLogoutFailed(APIRequest obj)
    {
        ShowLogoutFailure();
    }

    private void ShowLogoutFailure()
    {
        DialogManager.Instance.ShowAlert("Not Logged Out",
            "We're sorry but we were unable to log you out. Please try again later.");
    }

    #region Push Notifications

    /// <summary>
    /// Installs callbacks only and asks nothing itself. EtceteraContainer calls
    /// performRegisterApnsToken after enabling succeeds, passing the string that is sent as the
    /// token, and calls performDisableApnsToken after disabling succeeds.
    /// </summary>
    public void performAskIfEnableApns()
    {
        // Set the callbacks that perform the client/server communication
        EtceteraContainer.Instance.EnablePushNotificationSuccess = performRegisterApnsToken;
        EtceteraContainer.Instance.DisablePushNotificationSuccess = performDisableApnsToken;
    }

    public void enableApnsSelected()
    {
        EtceteraContainer.Instance.RegisterForPushNotifications();
    }

    public void disableApnsSelected()
    {
        EtceteraContainer.Instance.UnregisterForPushNotifications();
    }

    private void performRegisterApnsToken(string deviceTokenForPush)
    {
        RegisterApnsTokenRequest registerReq = new RegisterApnsTokenRequest();
        registerReq.App = "Drop Something";
        registerReq.Token = deviceTokenForPush;
        registerReq.OnRequestBegin += DialogManager.Instance.ShowLoading;
        registerReq.OnRequestEnd += DialogManager.Instance.HideLoading;
        registerReq.OnRequestCompletion += registerApnsTokenSuccess;
        // Each failure handler calls togglePushEnabled to flip the switch back, because
        // EnablePushNotifications is written only in the success handler.
        registerReq.OnRequestError += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        };
        registerReq.OnRequestFailed += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowTimedDialog(2, "Not Connected To Internet.");
        };
        registerReq.OnRequestInvalid += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.");
        };
        registerReq.ExternalData = new APILoadingData(true, true, false, "Enabling Push Notifications . . .");
        ValtelorAPI.RegisterApnsToken(registerReq);
    }

    public void registerApnsTokenSuccess(APIRequest request)
    {
        // A parse exception is kept as text in DEBUG_A_PNS instead of being thrown on.
        try
        {
            registerApnsTokenResponse = JsonMapper.ToObject<RegisterApnsTokenResponse>(request.Response);
        }
        catch (System.Exception e)
        {
            DEBUG_A_PNS = e.ToString();
        }

        if (registerApnsTokenResponse != null)
        {
            if (registerApnsTokenResponse.valid == true)
            {
                if (registerApnsTokenResponse.message.Length > 0)
                {
                }
                // Only a valid reply saves the setting; an invalid one logs the server message and
                // flips the toggle back.
                MenuManager.Instance.AppSettings.EnablePushNotifications = true;

                // Success
                DialogManager.Instance.ShowTimedDialog(2, "Successfully enabled push notifications.");
            }
            else
            {
                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                // Failure
                togglePushEnabled();
                DialogManager.Instance.ShowTimedDialog(2, "We're sorry but there was an issue with your push notification registration.");
            }
        }
    }

    private void performDisableApnsToken(string error)
    {
        // Disabling reuses the registration request with an empty token and IsActive set to false;
        // the string passed in by EtceteraContainer is not sent.
        RegisterApnsTokenRequest registerReq = new RegisterApnsTokenRequest();
        registerReq.App = "Drop Something";
        registerReq.Token = string.Empty;
        registerReq.IsActive = false;
        registerReq.OnRequestBegin += DialogManager.Instance.ShowLoading;
        registerReq.OnRequestEnd += DialogManager.Instance.HideLoading;
        registerReq.OnRequestCompletion += disableApnsTokenSuccess;
        registerReq.OnRequestError += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        };
        registerReq.OnRequestFailed += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowTimedDialog(2, "Not Connected To Internet.");
        };
        registerReq.OnRequestInvalid += delegate(APIRequest obj)
        {
            togglePushEnabled();
            DialogManager.Instance.ShowTimedDialog(2, "Please provide a DeviceID and AccountID.");
        };
        registerReq.ExternalData = new APILoadingData(true, true, false, "Disabling Push Notifications . . .");
        ValtelorAPI.RegisterApnsToken(registerReq);
    }

    public void disableApnsTokenSuccess(APIRequest request)
    {
        try
        {
            registerApnsTokenResponse = JsonMapper.ToObject<RegisterApnsTokenResponse>(request.Response);
        }
        catch (System.Exception e)
        {
            DEBUG_A_PNS = e.ToString();
        }

        if (registerApnsTokenResponse != null)
        {
            if (registerApnsTokenResponse.valid == true)
            {
                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                //Saves the push token prefereance to the device -- to avoid duplicate requests
                MenuManager.Instance.AppSettings.EnablePushNotifications = false;

                if (PlayerPrefs.HasKey(EtceteraContainer.PUSH_TOKEN))
                {
                    PlayerPrefs.DeleteKey(EtceteraContainer.PUSH_TOKEN);
                }

                // Success
                DialogManager.Instance.ShowTimedDialog(2, "Successfully disabled push notifications.");
            }
            else
            {
                if (registerApnsTokenResponse.message.Length > 0)
                {
                    Debug.Log(registerApnsTokenResponse.message.ToString());
                }

                // Failure
                togglePushEnabled();
                DialogManager.Instance.ShowTimedDialog(2, "We're sorry but there was an issue with your push notification registration.");
            }
        }
    }

    private void togglePushEnabled()
    {
        // Flips both values together. With pushEnabled true, pushComparison becomes false and
        // pushEnabled becomes false, so the two stay equal and the next ContainerWindow pass sends
        // no request.
        pushComparison = !pushEnabled;
        pushEnabled = pushComparison;
    }

    #endregion
}
