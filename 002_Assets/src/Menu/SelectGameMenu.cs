/*
 * Draws the main menu with Unity's immediate-mode GUI. It has three large buttons, a row of icon
 * buttons that only a logged-in account sees, a ticket count and a version label. Awake disables
 * the component, and the menu system switches it on. OnEnable then caches styles from the shared
 * menu skin, which OnGUI needs before it draws. Most click handlers check connectivity first, then
 * login, and only then open another menu. Update watches the ShowUpdate and UpdateShown flags in
 * the menu manager's variable store and shows the update notice.
 */
using System;
using UnityEngine;

using Valtelor;

/// <summary>
/// Implements the startup-tutorial interface by exposing tutorialToShow and asking the dialog
/// manager to show it with no callback.
/// </summary>
public class SelectGameMenu : MonoBehaviour, IShowsTutorialAtStartup
{
    /// <summary>
    /// Tutorial key returned by TutorialToShow; set in the inspector and empty by default.
    /// </summary>
    public string tutorialToShow = string.Empty;

    /// <summary>
    /// Layout rectangles are turned into screen rects through GetRectAR on every GUI pass;
    /// windowRect sizes both the content window and the background window.
    /// </summary>
    public ARRect windowRect;
    public ARRect leftButton;
    public ARRect rightButton;
    public ARRect bannerRect;
    public Texture2D bannerTexture;
    /// <summary>
    /// DrawWindow makes multiButtonAreaRect the parent of buttonRect, then writes each of the three
    /// Vector2 positions into buttonRect.screenPosition before drawing a big button, so one rect is
    /// reused for all three.
    /// </summary>
    public ARRect multiButtonAreaRect;
    public ARRect buttonRect;
    public Vector2 leftButtonPos;
    public Vector2 middleButtonPos;
    public Vector2 rightButtonPos;

    public ARRect iconRect;
    public ARRect dividerRect;
    /// <summary>
    /// renderButton gives subtitleRect a new parentRect for each big button, so the subtitle is
    /// placed relative to whichever button is being drawn.
    /// </summary>
    public ARRect subtitleRect;

    public ARRect versionRect;

    /// <summary>
    /// TicketRect supplies only the width and height of the ticket icon; TicketAreaRect is the
    /// region the icon and count are laid out in.
    /// </summary>
    public ARRect SettingsRect;
    public ARRect LeadboardRect;
    public ARRect ShopRect;
    public ARRect ProfileRect;
    public ARRect MissionRect;
    public ARRect NotificationsRect;
    public ARRect AddRect;
    public ARRect TicketRect;
    public ARRect TicketCountRect;
    public ARRect TicketAreaRect;
    public ARRect NeedToLoginRect;

    public Texture2D SettingsImage;
    public Texture2D LeadboardImage;
    public Texture2D ShopImage;
    public Texture2D ProfileImage;
    public Texture2D MissionImage;
    public Texture2D NotificationsImage;
    public Texture2D AddImage;
    public Texture2D TicketImage;
    /// <summary>
    /// Drawn in NeedToLoginRect when the logged-in status or a nonzero account id is missing.
    /// </summary>
    public string NeedToLoginText = string.Empty;

    //button styles
    private GUIStyle buttonTitleStyle;
    /// <summary>
    /// All styles are filled in OnEnable, so they are unset until the component has been enabled
    /// once.
    /// </summary>
    private GUIStyle communityButtonTitleStyle;
    private GUIStyle signUpStyle;
    private GUIStyle signInStyle;
    private GUIStyle playButtonTitleStyle;
    private GUIStyle creatorButtonTitleStyle;
    private GUIStyle buttonSubtitleStyle;
    private GUIStyle imageStyle;
    private GUIStyle subtitleStyle;
    private GUIStyle menuActionButtonStyle;
    private GUIStyle windowStyle;
    private GUIStyle needToLoginStyle;

    /// <summary>
    /// Gap in pixels used by calcScreenPosX and calcScreenPosY.
    /// </summary>
    int padding = 20;

    public string TutorialToShow { get { return tutorialToShow; } }
    public void ShowTutorial()
    {
        DialogManager.Instance.ShowTutorial(TutorialToShow, null);
    }

    private void Awake()
    {
        // A disabled MonoBehaviour gets no Update or OnGUI calls, so nothing is drawn until the
        // menu system enables it.
        enabled = false;
    }

    private void Start()
    {
        // Runs once, on the first frame the component is active, and allows SendUpdateRequest to
        // proceed by setting getAppData.
        PlayerPrefs.SetString("IsValtelor", "false");
        getAppData = true;
    }

    private void OnEnable()
    {
        // Runs on every showing, not just the first: the mission default is restored and a
        // main-menu-viewed analytic event is sent each time.
        MenuManager.Instance.SetToDefaultMission();

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MainMenu_Viewed);

        communityButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("CommunityMenuButton");
        signInStyle = MenuManager.Instance.menuSkin.FindStyle("SignInMenuButton");
        signUpStyle = MenuManager.Instance.menuSkin.FindStyle("SignUpMenuButton");
        playButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("PlayMenuButton");
        creatorButtonTitleStyle = MenuManager.Instance.menuSkin.FindStyle("CreatorMenuButton");
        imageStyle = MenuManager.Instance.menuSkin.FindStyle("Image");
        subtitleStyle = MenuManager.Instance.menuSkin.FindStyle("Subtitle");
        buttonSubtitleStyle = MenuManager.Instance.menuSkin.FindStyle("MainMenuSubtitle");
        menuActionButtonStyle = MenuManager.Instance.menuSkin.FindStyle("MenuActionButton");
        windowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");

        // Copied with new GUIStyle so that changing the alignment affects only the ticket count
        // label, not the skin's shared style.
        buttonTitleStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextLarge"));
        buttonTitleStyle.alignment = TextAnchor.MiddleRight;

        // Also a copy, so the centred alignment stays local to the need-to-login label.
        needToLoginStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        needToLoginStyle.alignment = TextAnchor.MiddleCenter;

        // Prunes the current profile's items marked for deletion on each showing;
        // SendUpdateRequest does the same before requesting app data.
        MenuManager.Instance.profiles.currentProfile.RemoveItemsReadyForDeletion();

    }

    private void redirectToLogIn() {

        // The callback clears the menu back stack and then activates LogInMenu with false as its
        // first argument, whereas showLogInOrCreatePrompt passes true.
        DialogManager.Instance.ShowAlert("Please log in.", delegate {
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu<LogInMenu>(false, null);
        });
    }

    private void Back()
    {

        if(enabled)
        {
            Debug.Log("Back from SelectGameMenu.cs");
        }
    }

    private void Update()
    {
        // Runs every frame while enabled; clearing ShowUpdate and setting UpdateShown before
        // showing the 2-second dialog stops it being shown again on later frames.
        if (MenuManager.Instance.GetVariable<bool>("ShowUpdate") && !MenuManager.Instance.GetVariable<bool>("UpdateShown"))
        {
            MenuManager.Instance["ShowUpdate"] = false;
            MenuManager.Instance["UpdateShown"] = true;
            DialogManager.Instance.ShowTimedDialog(2.0f, "There is an update for this app. Get it to get new features and levels!", null);
        }

    }

    void OnGUI()
    {

        GUI.skin = MenuManager.Instance.menuSkin;
        // Window 0 holds the content; window 1000 uses the same rect with the Background style and
        // pushes itself behind on each pass.
        GUI.Window(0, windowRect.GetRectAR(), DrawWindow, string.Empty, windowStyle);
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));

    }

    private void BackgroundWindow(int id)
    {
        // Lowers GUI.depth and sends this window to the back so it sits behind window 0, which
        // shares its rectangle.
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    void DrawWindow(int id)
    {
        GUI.DrawTexture(bannerRect.GetRectAR(), bannerTexture);

        // The group makes the three big buttons' coordinates relative to multiButtonAreaRect; it
        // is closed again before the icon buttons are drawn.
        Rect containerArea = multiButtonAreaRect.GetRectAR();
        buttonRect.parent = multiButtonAreaRect;
        GUI.BeginGroup(containerArea);
        {
            buttonRect.screenPosition = leftButtonPos;
            // Left slot: logged-in users get the community button, everyone else a sign-up button.
            if (MenuManager.Instance.LoginStatus)
            {
                if (renderButton(buttonRect, string.Empty, "what's popular?", null, communityButtonTitleStyle, false))
                {
                    // Checks run in this order: offline alert first, then the log-in prompt, and
                    // only then navigation; the guarded buttons below repeat the same order.
                    if (!MenuManager.Instance.Online)
                    {
                        showOfflineAlert();
                    }
                    else if (!MenuManager.Instance.LoginStatus)
                    {
                        showLogInOrCreatePrompt();
                    }
                    else
                    {

                        // Stores Community as the pack and resets PackCount to 0 in PlayerPrefs,
                        // and sets DeleteSearchCache in the manager's variable store before the
                        // community menu opens.
                        PlayerPrefs.SetString("Pack", "Community");
                        PlayerPrefs.SetInt("PackCount", 0);
                        int packLevel = PlayerPrefs.GetInt("PackLevel", 0);

                        MenuManager.Instance["DeleteSearchCache"] = true;
                        MenuManager.Instance.ActivateMenu(MenuManager.Instance.CommunityMenu, true, null);
                    }
                }
            }
            else
            {
                if (renderButton(buttonRect, string.Empty, "create a profile!", null, signUpStyle, false))
                {
                    MenuManager.Instance.ActivateMenu("SignUpMenu", true, null);
                }
            }

            buttonRect.screenPosition = middleButtonPos;
            // The middle play button opens the pack selection menu without any login or
            // connectivity check.
            if (renderButton(buttonRect, string.Empty, "get started!", null, playButtonTitleStyle, true))
            {
                MenuManager.Instance.ActivateMenu(MenuManager.Instance.SelectPackMenu, true, null);
            }

            buttonRect.screenPosition = rightButtonPos;
            // Right slot: logged-in users open the user level menu; others get a log-in button
            // with the same subtitle but the sign-in style.
            if (MenuManager.Instance.LoginStatus)
            {
                if (renderButton(buttonRect, string.Empty, "it's all you", null, creatorButtonTitleStyle, false))
                {
                    if (!MenuManager.Instance.Online)
                    {
                        showOfflineAlert();
                    }
                    else if (!MenuManager.Instance.LoginStatus)
                    {
                        showLogInOrCreatePrompt();
                    }
                    else
                    {
                        MenuManager.Instance.ActivateMenu("SelectUserLevelMenu", true, null);
                    }
                }
            }
            else
            {
                if (renderButton(buttonRect, string.Empty, "it's all you", null, signInStyle, false))
                {
                    MenuManager.Instance.ActivateMenu("LogInMenu", true, null);
                }

            }
        }
        GUI.EndGroup();

        // Icon buttons need both a logged-in status and a nonzero account id; otherwise only the
        // need-to-login text is drawn here.
        if (MenuManager.Instance.LoginStatus && MenuManager.Instance.LoginAccountId != 0)
        {

            if (RenderFakeButton(SettingsRect, "settings", SettingsImage, menuActionButtonStyle))
            {
                if (!MenuManager.Instance.Online)
                {
                    showOfflineAlert();
                }
                else if (!MenuManager.Instance.LoginStatus)
                {
                    showLogInOrCreatePrompt();
                }
                else
                {
                    // Go to the settings menu
                    MenuManager.Instance.ActivateMenu("AppSettingsMenu", true, null);
                }
            }

            if (RenderFakeButton(LeadboardRect, "leaderboards", LeadboardImage, menuActionButtonStyle))
            {
                if (!MenuManager.Instance.Online)
                {
                    showOfflineAlert();
                }
                else if (!MenuManager.Instance.LoginStatus)
                {
                    showLogInOrCreatePrompt();
                }
                else
                {
                    // Go to the leaderboard menu
                    MenuManager.Instance.ActivateMenu("LeaderboardMenu", true, null);
                }
            }

            if (RenderFakeButton(ShopRect, "shop", ShopImage, menuActionButtonStyle))
            {
                if (!MenuManager.Instance.Online)
                {
                    showOfflineAlert();
                }
                else if (!MenuManager.Instance.LoginStatus)
                {
                    showLogInOrCreatePrompt();
                }
                else
                {
                    // Goto the shop menu
                    MenuManager.Instance.ActivateMenu("ShopMenu", true, null);
                }
            }

            if (RenderFakeButton(ProfileRect, "my profile", ProfileImage, menuActionButtonStyle))
            {
                if (!MenuManager.Instance.Online)
                {
                    showOfflineAlert();
                }
                else if (!MenuManager.Instance.LoginStatus)
                {
                    showLogInOrCreatePrompt();
                }
                else
                {
                    // Goto profile menu
                    MenuManager.Instance.ActivateMenu(MenuManager.Instance.ProfileMenu, true, null);
                }
            }

            // Missions with id 0 are skipped. mCount counts active, updated, accepted and pending
            // missions, and pCount counts only pending ones; other statuses add nothing. For
            // example, one ACTIVE, one PENDING and one with id 0 give mCount 2 and pCount 1.
            int mCount = 0;
            int pCount = 0;
            foreach (DefaultMission mission in MenuManager.Instance.profiles.currentProfile.missions)
            {
                if (mission.missionId == 0)
                    continue;

                switch (mission.InviteStatus)
                {
                    case MissionInviteStatus.ACTIVE:
                    case MissionInviteStatus.UPDATED:
                    case MissionInviteStatus.ACCEPTED:
                        mCount++;
                        break;
                    case MissionInviteStatus.PENDING:
                        mCount++;
                        pCount++;
                        break;
                }
            }

            if (MenuManager.Instance.LoginAccountId != 0)
            {
                if (RenderFakeButton(MissionRect, "missions", MissionImage, menuActionButtonStyle))
                {

                    if (!MenuManager.Instance.Online)
                    {
                        showOfflineAlert();
                    }
                    else if (!MenuManager.Instance.LoginStatus)
                    {
                        showLogInOrCreatePrompt();
                    }
                    else
                    {

                        // Goto the missions menu
                        MenuManager.Instance.ActivateMenu("MissionMenu", true, null);

                    }
                }
            }
        }
        else
        {

            GUI.Label(NeedToLoginRect.GetRectAR(), NeedToLoginText, needToLoginStyle);

        }

        // "N0" adds group separators and drops decimals, so 12345 becomes "12,345" in an en-US
        // culture.
        string ticketsString = MenuManager.Instance.profiles.currentProfile.appInfo.ticketsAvailable.ToString("N0");
        GUILayout.BeginArea(TicketAreaRect.GetRectAR());
        {
            GUILayout.BeginHorizontal();
            // FlexibleSpace before the icon and count pushes both to the right edge of the ticket
            // area.
            GUILayout.FlexibleSpace();

            // Only the size of TicketRect is used; the horizontal layout decides where the icon
            // goes.
            GUILayout.Label(TicketImage, imageStyle, GUILayout.Width(TicketRect.GetRectAR().width), GUILayout.Height(TicketRect.GetRectAR().height));
            GUILayout.Label(ticketsString, buttonTitleStyle);

            GUILayout.EndHorizontal();
        }
        GUILayout.EndArea();

        // Shows the version as AppVersion-revision taken from the app settings.
        GUI.Label(versionRect.GetRectAR(), string.Format("version: {0}-{1}", MenuManager.Instance.AppSettings.AppVersion, MenuManager.Instance.AppSettings.revision), subtitleStyle);
    }


    /// <summary>
    /// Two-choice dialog; both callbacks clear the back stack before activating either the log-in
    /// or the sign-up menu.
    /// </summary>
    private void showLogInOrCreatePrompt()
    {
        DialogManager.Instance.ShowChoice("Not Logged In",
                    "Please log in or create an account in order to access the rest of the app!" ,false, true,
                    "log in", delegate
        {
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu<LogInMenu>(true, null);
        },
                    "create", delegate
        {
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance.ActivateMenu<SignUpMenu>(true, null);
        });
    }

    private void showOfflineAlert()
    {

        DialogManager.Instance.ShowAlert("Sorry!",
                                         "To enjoy the full Doodle experience, please find an active Internet connection. Until then, your gameplay will be limited.");

    }

    /// <summary>
    /// Draws one large button inside its own group. The button fills the whole group, and the
    /// subtitle label is placed over it through the re-parented subtitleRect. Returns true only on
    /// the GUI pass in which the button is clicked.
    /// </summary>
    private bool renderButton(ARRect buttonArea, string title, string subtitle, Texture2D texture, GUIStyle titleStyle, bool active)
    {

        bool clicked = false;

        Rect containerArea = buttonArea.GetRectAR();

        GUI.BeginGroup(containerArea);

        clicked = GUI.Button(new Rect(0, 0, containerArea.width, containerArea.height), title, titleStyle);

        subtitleRect.parentRect = containerArea;
        GUI.Label(subtitleRect.GetRectAR(), subtitle, buttonSubtitleStyle);

        GUI.EndGroup();

        return clicked;
    }

    /// <summary>
    /// Combines the text and image in one GUIContent; the return value is the click for this GUI
    /// pass.
    /// </summary>
    private bool RenderFakeButton(ARRect rect, string text, Texture2D texture, GUIStyle style)
    {
        bool clicked = false;

        clicked = GUI.Button(rect.GetRectAR(), new GUIContent(text, texture), style);

        return clicked;
    }




    /// <summary>
    /// Centres an item of the given width on screen, then shifts it by offset slots of width plus
    /// padding. With an 800-pixel screen, width 100 and offset 1: 400 - 50 + 1 * 120 = 470.
    /// </summary>
    protected int calcScreenPosX(int offset, int width)
    {
        int center = Screen.width / 2;
        return center - (width / 2) + (offset * (width + padding));
    }

    protected int calcScreenPosY(int offset)
    {
        // Adds padding to the offset, so offset 10 gives 30.
        return (offset + padding);
    }

    /// <summary>
    /// Set to true in Start; SendUpdateRequest returns early while it is false.
    /// </summary>
    private bool getAppData;

    [System.Obsolete]
    private void SendUpdateRequest()
    {

        MenuManager.Instance.profiles.currentProfile.RemoveItemsReadyForDeletion();

        if (!getAppData)
            return;

        // Without login, the account id is reset to 0 and the device id is sent as "0".
        AppDataRequest Request = new AppDataRequest();

        if (!MenuManager.Instance.LoginStatus)
        {
            MenuManager.Instance.LoginAccountId = 0;
            Request.DeviceID = "0";
        }

        // Only completion is handled; the error and failure handlers do nothing.
        Request.OnRequestCompletion += AppDataSuccess;
        Request.OnRequestError += delegate(APIRequest obj)
        {
        };
        Request.OnRequestFailed += delegate(APIRequest obj)
        {
        };

        ValtelorAPI.AppData(Request);

    }

    private void AppDataSuccess(APIRequest request)
    {
        // The stopwatch times the JSON parse. Calling Start again later resumes without a reset,
        // so the second log shows the JSON and helper parse times added together.
        System.Diagnostics.Stopwatch watch = new System.Diagnostics.Stopwatch();
        watch.Start();
        AppResponse result = request.GetResponse<AppResponse>();
        watch.Stop();

        Debug.Log(string.Format("AppData json parse: {0}",watch.Elapsed.TotalSeconds));

        if (result != null && result.valid)
        {
            AppDataHelper helper = new AppDataHelper();
            helper.MarkPacksForDeletionEnabled = true;

            watch.Start();
            MissionResponse response = helper.ParseAppResponse(result);
            watch.Stop();

            Debug.Log(string.Format("AppData parse: {0}", watch.Elapsed.TotalSeconds));

            if (response != null)
            {
                // When the server reports a newer version, this raises ShowUpdate, and Update
                // shows the dialog on a later frame.
                if (CheckHighestVersion(response.highestAppVersion))
                {
                    ShowUpdateDialog();
                }
            }
        }
    }

    /// <summary>
    /// Compares only the first two dot-separated numbers, major first and then minor. "2.1" against
    /// build "1.9" returns true because 2 &gt; 1, while "1.9" against "1.9.3" returns false. A
    /// non-numeric part makes int.Parse throw, and fewer than two parts throws
    /// IndexOutOfRangeException.
    /// </summary>
    private bool CheckHighestVersion(string version)
    {

        string[] splitter = new string[] { "." };
        string[] highVersions = version.Split(splitter, StringSplitOptions.None);
        string[] buildVersions = MenuManager.Instance.AppSettings.BuildVersion.Split(splitter, StringSplitOptions.None);

        int high_x = int.Parse(highVersions[0]);
        int high_y = int.Parse(highVersions[1]);
        int bk_x = int.Parse(buildVersions[0]);
        int bk_y = int.Parse(buildVersions[1]);

        if (high_x > bk_x)
            return true;

        if (high_x == bk_x && high_y > bk_y)
            return true;

        return false;

    }

    private void ShowUpdateDialog()
    {

        // Only raises the flag; the dialog itself comes from Update.
        MenuManager.Instance["ShowUpdate"] = true;
    }
}
