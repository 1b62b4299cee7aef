/*
 * Runs a level scene's toolbar and the switch between editing and playing. OnGUI draws the menu,
 * trash, character or stop, and edit or view buttons, plus one button per toolbar slot. Update
 * turns a press on a slot into a new tool instance, hands it to OnClickScript and lowers that
 * slot's count. Start reads the mode and Editable flags from MenuManager, sends LoadLevel, and the
 * first Update snapshots every tool, obstacle and pen with SaveState so later Edit and Stop
 * presses can restore them through ResumeState and Resurrect. InitBackground sizes this object to
 * the level zone, and getEditableZone and getCameraZone derive their rectangles from it; stopGame
 * is the shared reset path behind mode changes and hints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitToolbar : MonoBehaviour
{
    /// <summary>
    /// Set in Start to the main camera's AudioSource. PlaySound swaps its clip, so music plays
    /// through the same source whose volume comes from the SFX setting.
    /// </summary>
    private AudioSource source;
    /// <summary>
    /// Gates the banner download in Start and the banner drawing and 15-second rotation in OnGUI.
    /// </summary>
    private bool showAdvertisements;
    /// <summary>
    /// Resources paths given to PlaySound. InitBackground picks the lair path only when the
    /// background name is exactly "lair".
    /// </summary>
    private string musicStandard = "Music/Game";
    private string musicLair = "Music/Lair";

    //name of the background
    public string backgroundName = "outdoor";
    //size: small=2, medium=4, large=6
    public string backgroundSize = "medium";
    /// <summary>
    /// Number of stacked background strips. InitBackground uses it as 64 world units of zone height
    /// per layer and as how many entries of backgrounds to show, up to 3.
    /// </summary>
    public int backgroundLayers = 2;

    private GUIStyle toolButtonStyle;
    private GUIStyle countOverlayStyle;
    private GUIStyle gameButtonStyle;

    /// <summary>
    /// Anchors for the game buttons drawn in OnGUI: 0 menu, 1 trash, 2 character or stop, 3 view or
    /// edit.
    /// </summary>
    public Vector2[] actionButtonPos = new Vector2[6];
    /// <summary>
    /// Its length sets how many toolbar slots Start allocates in toolRects, activeToolPrefabs and
    /// activeToolCounts.
    /// </summary>
    public Vector2[] toolButtonPos = new Vector2[3];
    public ARRect gameButtonRect;
    public ARRect toolButtonRect;
    public ARRect countOverlayRect;
    public ARRect advertARRect;
    public string[] advertUrls;
    /// <summary>
    /// Next entry of advertUrls to download. LoadBannerFromURL advances it and wraps it to 0.
    /// </summary>
    private int currentAdvertIndex;
    private Texture2D currentAdvertTexture;
    /// <summary>
    /// Set in Awake and reset by restartLevel and by each banner rotation. Only the banner timer in
    /// OnGUI reads it.
    /// </summary>
    private float startTime;
    private float guiTime;
    private string url;

    public List<Quaternion> angles = new List<Quaternion>();
    public List<Vector3> pathingvectors = new List<Vector3>();

    public GameObject[] backgrounds;
    public Texture2D playTexture;
    public Texture2D stopTexture;
    public Texture2D resetTexture;
    public Texture2D trashTexture;
    public Texture2D viewTexture;
    public Texture2D editTexture;
    public Texture2D menuTexture;
    public Texture2D characterTexture;
    public Texture2D pauseTexture;
    /// <summary>
    /// True only after StartPlay; stopGame and StopPlay clear it.
    /// </summary>
    public bool playMode = false;
    /// <summary>
    /// Static, so every instance and every caller of isEditorMode share one mode. Update, OnGUI and
    /// setGoalPoint branch on it.
    /// </summary>
    public static bool editorMode;
    public static bool saveMode = false;
    /// <summary>
    /// Subtracted from the zone edges in getEditableZone.
    /// </summary>
    public RectOffset editZoneMargins = new RectOffset();

    /// <summary>
    /// Screen rectangles of the toolbar slots, computed once in Start. Update hit-tests presses
    /// against them, so they do not follow a later change of screen size.
    /// </summary>
    private Rect[] toolRects;
    /// <summary>
    /// Parallel to activeToolCounts: slot i holds a prefab and how many more can be taken. A count
    /// drops when a tool is dragged out or a hint is placed. It rises when a tool is trashed in
    /// play mode or returned by stopGame.
    /// </summary>
    private GameObject[] activeToolPrefabs;
    private int[] activeToolCounts;
    /// <summary>
    /// Every tool prefab from LoadGame. setCharacterTool takes the character tool from fixed
    /// entries 2 to 6.
    /// </summary>
    private GameObject[] allTools;
    private Rect actionRect;
    private OnClickScript onClickScript;
    private LoadGame loadGame;
    private GameObject startPoint;
    private GameObject endPoint;
    private GameObject player;
    /// <summary>
    /// Instance created by the current press. While it is non-null no new pick starts; it is
    /// cleared on mouse release.
    /// </summary>
    private GameObject pickedTool;
    // obstacle tools
    private GameObject[] obstaclePrefabs;

    public PenTool penTool;
    //whether switching to edit mode is allowed
    public bool editable;
    public GUISkin gameSkin;
    public GUISkin gameConfigSkin;
    private int accountId;

    private AssemblyCSharpfirstpass.SolutionEntity[] hintTools;
    private int hintsRemaining;
    /// <summary>
    /// World z given to each new tool instance. Nothing here assigns it, so it keeps its default of
    /// 0.
    /// </summary>
    private int initialZ;
    /// <summary>
    /// Toolbar slot for the character's ability tool. Nothing here assigns it, so it is slot 0.
    /// </summary>
    private int characterToolIndex;

    private float objectStartTime;
    /// <summary>
    /// Set at the end of Start so that the first Update snapshots object states after LoadLevel has
    /// placed them.
    /// </summary>
    private bool resetStateValue;
    /// <summary>
    /// One entry per solution. restartLevel fills it, GetLevelScore and GetLevelTickets sum it, and
    /// UpdatePoints and UpdateTickets index into it.
    /// </summary>
    private List<GameObjectScore> scores = new List<GameObjectScore>();
    private List<GameObject> tools;
    string selectedPack = null;
    string selectedLevel = null;

    /// <summary>
    /// Editor button bar passed to setEditorToolsPrefabs. Update shows it only in editor mode and
    /// asks it which prefab lies under the cursor.
    /// </summary>
    GameObject EditorButtons;

    void Awake()
    {
        // Start of the first banner period.
        startTime = Time.time;
    }

    //populate the Toolbar when the game starts
    void Start()
    {
        source = Camera.main.audio;
        source.volume = MenuManager.Instance.AppSettings.VolumeSFX;
        InitStyles();
        onClickScript = (OnClickScript)FindObjectOfType(typeof(OnClickScript));
        loadGame = (LoadGame)FindObjectOfType(typeof(LoadGame));
        accountId = MenuManager.Instance.profiles.currentProfile.accountId;

        // toolButtonRect turns each anchor into a screen Rect through GetRectAR.
        int toolCount = toolButtonPos.Length;
        toolRects = new Rect[toolCount];
        for (int i = 0; i < toolCount; i++)
        {
            toolRects[i] = toolButtonRect.GetRectAR(toolButtonPos[i]);
        }
        activeToolPrefabs = new GameObject[toolCount];
        activeToolCounts = new int[toolCount];
        allTools = loadGame.getAllToolPrefabs();
        // The character slot starts empty. setCharacterTool fills it when the view button is
        // pressed in the editor, or through setActiveToolsPrefabs.
        activeToolPrefabs[characterToolIndex] = null;
        activeToolCounts[characterToolIndex] = 0;

        // setEditor picks the starting mode. Editable decides whether play mode offers the edit
        // button.
        bool setEditor = MenuManager.Instance.GetVariable<bool>("editorMode");
        editable = MenuManager.Instance.GetVariable<bool>("Editable");
        if (setEditor)
        {
            setEditorMode();
            DialogManager.Instance.ShowTutorial("Creating your level", null);
        }
        else
        {
            setPlayMode();
        }

        // Handled by a LoadLevel method on a component of this GameObject. SendMessage without
        // options logs an error if no component has one.
        SendMessage("LoadLevel");
        resetStateValue = true;
        if (showAdvertisements)
        {
            currentAdvertIndex = 0;
            // A fixed 305x64 texture that LoadImageIntoTexture later replaces with the downloaded
            // image.
            currentAdvertTexture = new Texture2D(305, 64, TextureFormat.ARGB32, false);
            StartCoroutine(LoadBannerFromURL());
        }
        // Clears scores, rebuilds the score entry for the active level and zeroes the score keys
        // in PlayerPrefs.
        restartLevel();
    }

    /// <summary>
    /// Copies style and appends the copy to gameSkin.customStyles by rebuilding the array. If the
    /// font name holds a name and a size joined by FontManager.m_Delimiter, the copy gets
    /// FontManager's font for the current resolution. For example, a name of Title, the delimiter
    /// and 32 splits into "Title" and 32. A name without the delimiter gives one part and keeps the
    /// font.
    /// </summary>
    private void InitStyle(GUIStyle style)
    {
        GUIStyle bottomDialog = new GUIStyle(style);

        List<GUIStyle> styles = new List<GUIStyle>(gameSkin.customStyles);
        styles.Add(bottomDialog);

        gameSkin.customStyles = styles.ToArray();

        if (bottomDialog.font != null)
        {
            string[] names = bottomDialog.font.name.Split(new string[] { FontManager.m_Delimiter }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (names.Length == 2)
            {
                string fontName = names[0];
                int fontSize = 26;
                int.TryParse(names[1], out fontSize);
                FontManager.Instance.SetSkinStyleFont(gameSkin, bottomDialog.name, FontManager.Instance.GetFontByResolution(fontName, fontSize));
            }
        }
    }

    private void InitStyles()
    {
        InitStyle(gameConfigSkin.box);
        InitStyle(gameConfigSkin.button);
        InitStyle(gameConfigSkin.toggle);
        InitStyle(gameConfigSkin.label);
        InitStyle(gameConfigSkin.textField);
        InitStyle(gameConfigSkin.textArea);

        // The custom style list is rebuilt from gameConfigSkin's custom styles, appended one by
        // one.
        gameSkin.customStyles = new GUIStyle[0];
        foreach (GUIStyle style in gameConfigSkin.customStyles)
        {
            InitStyle(style);
        }

        // FindStyle looks the copies up by name, so gameConfigSkin.customStyles must contain
        // styles with these names.
        toolButtonStyle = gameSkin.FindStyle("ToolButton");
        countOverlayStyle = gameSkin.FindStyle("CountOverlay");
        gameButtonStyle = gameSkin.FindStyle("GameButton");
    }


    void Update()
    {
        if (resetStateValue)
        {
            resetStateValue = false;
            SaveState();
        }

        // Written every frame before the dialog check, so the stored score and tickets stay
        // current even while input is blocked.
        PlayerPrefs.SetInt("CurrentScore", GetLevelScore());
        PlayerPrefs.SetInt("TicketsEarned", GetLevelTickets());

        bool dialogActive = DialogManager.Instance.DialogActive;

        // While a dialog is open or the game is running, no tool can be picked or placed and the
        // editor bar keeps its state.
        if (dialogActive || onClickScript.getGameState())
        {
            return;
        }

        EditorButtons.active = editorMode;

        //grub the tool prefabs from toolbar,return corresponding prefab
        if (Input.GetMouseButtonDown(0) && pickedTool == null)
        {
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 0;
            // Drop position in the world for the new tool.
            Vector3 wp = Camera.main.ScreenToWorldPoint(mousePos);
            wp.z = initialZ;
            // GUI Rects measure y from the top, but Input.mousePosition measures it from the
            // bottom. For example, on a 720-pixel screen a press at y=700 becomes 20.
            mousePos.y = Screen.height - mousePos.y;
            int index = 0;
            // Stays 0 in editor mode so that the slot loop below gives nothing. In play mode it
            // covers every slot.
            int zoneLimit = 0;
            GameObject toolPrefab = null;

            if (editorMode)
            {
                toolPrefab = EditorButtons.GetComponent<EditorButtonsScript>().GetPrefab(mousePos);
                if (penTool != null && toolPrefab != null)
                {

                    // The pen is not spawned. The pen tool is switched on and reset, and
                    // toolPrefab is cleared so that no instance is created.
                    if (toolPrefab.name.Equals(penTool.prefab.name))
                    {
                        toolPrefab = null;
                        EditorButtons.SendMessage("SelectionMade", SendMessageOptions.DontRequireReceiver);
                        penTool.Active = true;
                        penTool.ResetState();
                    }
                    else if (toolPrefab.name.Equals("SelectLevelScene"))
                    {
                        SelectLevelScene scene = toolPrefab.GetComponent<SelectLevelScene>();
                        string background = "outdoor";
                        string size = "medium";
                        int layers = 1;
                        if (scene != null)
                        {
                            background = scene.levelName;
                            size = scene.size;
                            layers = scene.layers;
                        }
                        InitBackground(background, size, layers);
                        toolPrefab = null;
                        EditorButtons.SendMessage("SelectionMade", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else
            {
                zoneLimit = activeToolPrefabs.Length;
            }
            // main tools
            foreach (Rect rect in toolRects)
            {
                if (index < zoneLimit)
                {
                    // A slot gives a tool only if it was hit and its count is above zero. The
                    // count is taken at press time, before the tool is dropped.
                    if (rect.Contains(mousePos) && !editorMode && activeToolCounts[index] > 0)
                    {
                        toolPrefab = activeToolPrefabs[index];
                        activeToolCounts[index]--;
                    }
                }
                index++;
            }

            if (toolPrefab != null)
            {
                //make tool prefab seem like a fresh copy from the toolbar
                wp.z = initialZ;
                // Instantiate appends "(Clone)" to the name, so the next line restores the prefab
                // name. updateToolCount, findToolByName and ShowTutorialByPrefab match tools by
                // this name.
                pickedTool = (GameObject)Instantiate(toolPrefab, wp, toolPrefab.transform.rotation);
                ((GameObject)pickedTool).name = toolPrefab.name;
                EditorButtons.SendMessage("SelectionMade", SendMessageOptions.DontRequireReceiver);
                if (editorMode)
                {
                    // OnClickScript must implement ActivateToolEdit or ActivateToolView;
                    // RequireReceiver logs an error otherwise.
                    onClickScript.SendMessage("ActivateToolEdit", pickedTool, SendMessageOptions.RequireReceiver);
                }
                else
                {
                    onClickScript.SendMessage("ActivateToolView", pickedTool, SendMessageOptions.RequireReceiver);
                }
            }
        }

        // place the tool
        if (pickedTool != null && Input.GetMouseButtonUp(0))
        {
            if (pickedTool != null)
            {
                ShowTutorialByPrefab(pickedTool);

            }
            pickedTool = null;
        }
    }

    /// <summary>
    /// Maps an instance name to a tutorial title. Moving and stationary variants share a title, and
    /// names with no case give an empty title, so nothing is shown.
    /// </summary>
    public void ShowTutorialByPrefab(GameObject obj)
    {
        string tutorialName = string.Empty;

        switch (obj.name)
        {
            case "CrushAlly":
                tutorialName = "Cute Crush";
                break;
            case "NurseAlly":

                tutorialName = "School Nurse";
                break;

            case "PowerfulPrincipal":

                tutorialName = "Powerful Principal";
                break;

            case "EvilScienceTeacher":

                tutorialName = "Evil Science Teacher";
                break;

            case "StationaryLunchLadyTool":

                tutorialName = "Wicked Lunch Lady";
                break;

            case "MovingJanitorTool":
            case "StationaryJanitorTool":

                tutorialName = "Foul Janitor";
                break;

            case "StationaryHallMonitor":
            case "StationaryHallMonitorGirl":

                tutorialName = "Malicious Little Hall Monitors";
                break;


            case "StationaryCoachTool":
            case "MovingCoachTool":

                tutorialName = "Criminal Coach";
                break;

            default:
                break;
        }

        if (!string.IsNullOrEmpty(tutorialName))
        {
            DialogManager.Instance.ShowTutorial(tutorialName, null);
        }
    }


    /// <summary>
    /// Sizes this object to the level zone and rebuilds the backgrounds. For example, "medium" with
    /// 2 layers gives width 4, a scale of 256 x 128 and a position of (0, 32, 10), since 128/2 - 32
    /// = 32. An unknown size keeps width 1, which is 64 units.
    /// </summary>
    public void InitBackground(string name, string size, int layers)
    {
        backgroundName = name;
        backgroundSize = size;
        backgroundLayers = layers;
        int width = 1;
        if (size.Equals("small"))
        {
            width = 2;
        }
        else if (size.Equals("medium"))
        {
            width = 4;
        }
        else if (size.Equals("large"))
        {
            width = 6;
        }
        int px = 64 * width;
        int py = 64 * layers;
        Vector3 scale = new Vector3(px, py, 1);
        gameObject.transform.localScale = scale;

        // The bottom edge lands at y = -32 for any layer count: the centre py/2 - 32 minus the
        // half height py/2.
        Vector3 zone = new Vector3(0, py / 2 - 32, 10);
        gameObject.transform.position = zone;
        Camera.main.SendMessage("ResetZoom");

        // Must run before the layer loop, which reads TextureManager.Instance.backgrounds.
        TextureManager.Instance.LoadBackgrounds(name);

        startPoint = GameObject.FindGameObjectWithTag("Respawn");

        // A start point outside the new zone, for example after shrinking from large to small, is
        // moved to (-20, 10, 0). The goal gets the same treatment below.
        if (!getEditableZone().Contains(startPoint.transform.position))
        {
            startPoint.transform.position = new Vector3(-20, 10, 0);
        }

        endPoint = GameObject.FindGameObjectWithTag("Finish");
        endPoint.SendMessage("SetRescueCharacter", name, SendMessageOptions.RequireReceiver);

        if (!getEditableZone().Contains(endPoint.transform.position))
        {
            endPoint.transform.position = new Vector3(-20, 10, 0);
        }

        // Expects three background objects. Each is hidden first, and only the first layers of
        // them are shown, each 64 units tall and tiled width times so that it spans the zone.
        for (int i = 0; i < 3; i++)
        {
            backgrounds[i].active = false;
            if (i < layers)
            {
                backgrounds[i].active = true;
                backgrounds[i].transform.localScale = new Vector3(px, 64, 1);
                backgrounds[i].renderer.material.mainTextureScale = new Vector2(width, 1);
                backgrounds[i].renderer.material.mainTexture = TextureManager.Instance.backgrounds[i];
            }
        }

        // move floor collider
        GameObject floorObject = base.gameObject.transform.FindChild("Zone Floor").gameObject;
        Vector3 posVector = floorObject.transform.localPosition;
        // Only layer counts 1 to 3 move the floor; any other count leaves its local position as it
        // was.
        if (layers == 1)
        {
            posVector.y = 0.94f;
        }
        else if (layers == 2)
        {
            posVector.y = 0.97f;
        }
        else if (layers == 3)
        {
            posVector.y = 0.98f;
        }
        floorObject.transform.localPosition = posVector;

        // Stops the game, returns placed tools to the toolbar, kills obstacles and the player, and
        // then snaps the camera to the start.
        stopGame(true, true, true);
        Camera.main.SendMessage("SnapToStart");

        if (backgroundName.Equals("lair"))
        {
            PlaySound(musicLair);
        }
        else
        {
            PlaySound(musicStandard);
        }
    }

    /// <summary>
    /// Advances the rotation before downloading. For example, with three URLs, index 2 loads the
    /// third and wraps to 0. On an error the texture keeps the previous banner.
    /// </summary>
    IEnumerator LoadBannerFromURL()
    {
        url = advertUrls[currentAdvertIndex];
        currentAdvertIndex++;
        if (currentAdvertIndex >= advertUrls.Length)
        {
            currentAdvertIndex = 0;
        }

        WWW www = new WWW(url);
        yield return www;
        if (www.error == null)
        {
            Debug.Log("Loaded file from disk successfully");
        }
        else
        {
            Debug.Log("Open file error: " + www.error);
            yield break;
        }
        www.LoadImageIntoTexture(currentAdvertTexture);
    }

    // create the gui components and onClick event ,either PlayMode or EditorMode
    void OnGUI()
    {
        // check for advertisements

        if (showAdvertisements)
        {
            // Compares whole seconds rounded up. For example, a start of 3.2 gives 4 and a time of
            // 18.1 gives 19; the difference of 15 loads the next banner and restarts the timer.
            int startTimeRounded = Mathf.CeilToInt(startTime);
            int currentTimeRounded = Mathf.CeilToInt(Time.time);
            int roundedDiff = currentTimeRounded - startTimeRounded;

            if (roundedDiff >= 15)
            {
                startTime = Time.time;
                StartCoroutine(LoadBannerFromURL());
            }

            GUI.DrawTexture(advertARRect.GetRectAR(), currentAdvertTexture, ScaleMode.ScaleToFit, false);
        }

        ///////// GUI /////////
        bool dialogActive = DialogManager.Instance.DialogActive;

        //we are in editor mode
        if (editorMode)
        {
            // GUI.Button is evaluated before the dialog check, so the button is still drawn while
            // a dialog blocks its action. The view press fills the character slot, then enters
            // play mode.
            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[3]), viewTexture, gameButtonStyle) && !dialogActive)
            {
                //enter play Mode
                setCharacterTool();
                // Set before setPlayMode, which reads Editable back, so play mode shows the edit
                // button for returning.
                MenuManager.Instance["Editable"] = true;
                onClickScript.ReleaseActiveTool();
                // Snapshots the edited layout so that the edit button can restore it after a test
                // run.
                SaveState();
                setPlayMode();
            }

            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[2]), characterTexture, gameButtonStyle) && !dialogActive)
            {

                DialogManager.Instance.ShowDialog<SelectOptionsDialog>(-10);
            }

            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[1]), trashTexture, gameButtonStyle) && !dialogActive)
            {
                //delete current Tool
                SendMessage("DeleteActiveTool");
            }

            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[0]), pauseTexture, gameButtonStyle) && !dialogActive)
            {
                DialogManager.Instance.ShowDialog<GameMenuDialog>(-10);
            }
        }
        else //not in editor mode
        {
            // While the game runs, edit and trash do nothing and slot 2 becomes the stop button.
            bool running = onClickScript.getGameState();
            if (editable)
            {// there is an editor mode allowed

                // Requested on every OnGUI pass while an editable level is in play mode.
                DialogManager.Instance.ShowTutorial("Test your level", null);
                if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[3]), editTexture, gameButtonStyle) && !running && !dialogActive)
                {
                    // Order matters: placed tools are returned and killed, the editor is entered,
                    // ResumeState puts saved objects back and Resurrect undoes damage from play.
                    stopGame(true, false);
                    setEditorMode();
                    ResumeState();
                    Resurrect();
                }
            }

            if (running)
            {
                if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[2]), stopTexture, gameButtonStyle) && !dialogActive)
                {
                    StopPlay(true);
                }
            }
            else
            {
                //bring up character choice menu
                if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[2]), characterTexture, gameButtonStyle) && !dialogActive)
                {
                    DialogManager.Instance.ShowDialog<SelectOptionsDialog>(-10);
                }
            }
            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[1]), trashTexture, gameButtonStyle) && !running && !dialogActive)
            {
                GameObject activeTool = onClickScript.ActiveTool;
                // Only toolbar tools are refunded. Objects without a ToolComponent are deleted
                // without any count change.
                if (activeTool != null && activeTool.GetComponent<ToolComponent>() != null)
                {
                    updateToolCount(activeTool.name, 1);
                }
                //delete current Tool
                SendMessage("DeleteActiveTool");
            }
            if (GUI.Button(gameButtonRect.GetRectAR(actionButtonPos[0]), pauseTexture, gameButtonStyle) && !dialogActive)
            {
                DialogManager.Instance.ShowDialog<GameMenuDialog>(-10);
            }

            // main tools
            int index = 0;
            // Buttons are numbered over non-null entries only, and that number picks both the
            // anchor and the count shown.
            if (activeToolPrefabs != null)
            {
                foreach (GameObject instance in activeToolPrefabs)
                {
                    if (instance != null)
                    {
                        renderToolButton(instance, index);
                        index++;
                    }
                }
            }
        }
    }


    private void setCharacterTool()
    {
        // Active ability tools are killed first, before the character slot is replaced.
        GameObject[] tools = GameObject.FindGameObjectsWithTag("Tool");
        for (int i = 0; i < tools.Length; i++)
        {
            AbilityTool tool = tools[i].GetComponent<AbilityTool>(); //check for active abilities
            if (tool != null)
            {
                tools[i].SendMessage("OnDeath", SendMessageOptions.RequireReceiver);
            }
        }

        //get character type defaulting to Martia
        ZalvaZo.Character charType = ZalvaZo.Character.Martia;
        // The key is per account. A missing key gives Martia, and a stored name that is not in the
        // enum is logged and also leaves Martia.
        string currentBody = PlayerPrefs.GetString("CurrentBody" + accountId, ZalvaZo.Character.Martia.ToString());
        try
        {
            charType = (ZalvaZo.Character)Enum.Parse(typeof(ZalvaZo.Character), currentBody);
        }
        catch (ArgumentException)
        {
            Debug.Log(currentBody + " is not a member of the Body enumeration.");
        }

        // Each character maps to a fixed entry of allTools and a starting count. Bundi gets 3 uses
        // and the others 1, and an unlisted value leaves the slot unchanged.
        switch (charType)
        {
            case ZalvaZo.Character.Bundi:
                activeToolPrefabs[characterToolIndex] = allTools[2];
                activeToolCounts[characterToolIndex] = 3;
                break;
            case ZalvaZo.Character.Deevah:
                activeToolPrefabs[characterToolIndex] = allTools[3];
                activeToolCounts[characterToolIndex] = 1;
                break;
            case ZalvaZo.Character.Djane:
                activeToolPrefabs[characterToolIndex] = allTools[4];
                activeToolCounts[characterToolIndex] = 1;
                break;
            case ZalvaZo.Character.Martia:
                activeToolPrefabs[characterToolIndex] = allTools[5];
                activeToolCounts[characterToolIndex] = 1;
                break;
            case ZalvaZo.Character.Meana:
                activeToolPrefabs[characterToolIndex] = allTools[6];
                activeToolCounts[characterToolIndex] = 1;
                break;
            default:
                break;
        }
    }

    //reset positions of all tools and stop tool behavior and enter PlayMode
    private void onViewResetResponse(bool ok)
    {
        // Confirmation callback: yes refills the hints, returns the tools and enters play mode; no
        // changes nothing.
        if (ok)
        {
            ResetHints();
            stopGame(true, false);
            setPlayMode();
        }
    }

    //reset positions of all tools and enter EditorMode
    private void onEditResetResponse(bool ok)
    {
        // Yes returns the tools, kills the obstacles and the player, and enters editor mode.
        if (ok)
        {
            stopGame(true, true);
            setEditorMode();
        }
    }

    /// <summary>
    /// Draws one slot inside a GUI group, so the tool image's rect starts at 0,0 of the slot. The
    /// count overlay uses countOverlayRect with this slot as its parent.
    /// </summary>
    private void renderToolButton(GameObject prefab, int index)
    {
        Rect toolRect = toolButtonRect.GetRectAR(toolButtonPos[index]);

        // Begin Group
        GUI.BeginGroup(toolRect);
        float width = toolRect.width;
        float height = toolRect.height;

        //render tool picture
        Rect r = new Rect(0, 0, width, height);
        // The return value is ignored. Picking happens in Update by hit-testing toolRects, so this
        // button only draws.
        GUI.Button(r, prefab.GetComponent<ToolComponent>().toolbarTexture, toolButtonStyle);

        //render count overlay
        countOverlayRect.parentRect = toolRect;
        r = countOverlayRect.GetRectAR();
        GUI.Label(r, activeToolCounts[index].ToString(), countOverlayStyle);

        // End Group
        GUI.EndGroup();
    }

    /// <summary>
    /// Stops a run without returning tools (resetView false), so placed tools stay where they are.
    /// The start point receives StopGame, then saved states are restored and broken objects
    /// revived; killPlayer decides whether the player receives OnDeath.
    /// </summary>
    public void StopPlay(bool killPlayer)
    {
        stopGame(false, false, killPlayer);
        setPlayMode();

        if (startPoint == null)
        {
            startPoint = GameObject.FindGameObjectWithTag("Respawn");
        }
        playMode = false;
        startPoint.SendMessage("StopGame", SendMessageOptions.RequireReceiver);
        ResumeState();
        Resurrect();
    }

    /// <summary>
    /// Clears any previous run without touching tools or obstacles, sends OnDeath to an existing
    /// player, and then tells the start point to InitGame.
    /// </summary>
    public void StartPlay()
    {
        stopGame(false, false, true);
        setPlayMode();

        if (startPoint == null)
        {
            startPoint = GameObject.FindGameObjectWithTag("Respawn");
        }
        playMode = true;
        startPoint.SendMessage("InitGame", SendMessageOptions.RequireReceiver);
    }

    /// <summary>
    /// The full zone centred on this object. For example, position (0, 32) and scale (256, 128)
    /// give x -128, y -32 and a size of 256 x 128.
    /// </summary>
    public Rect getCameraZone()
    {
        Vector3 pos = gameObject.transform.position;
        Vector3 zoneDimen = gameObject.transform.localScale;
        Rect zone = new Rect(pos.x - zoneDimen.x / 2, pos.y - zoneDimen.y / 2, zoneDimen.x, zoneDimen.y);
        return zone;
    }

    //editable zone is where you can edit/view global tools 
    public Rect getEditableZone()
    {
        Vector3 pos = gameObject.transform.position;
        Vector3 zoneDimen = gameObject.transform.localScale;
        Rect zone = new Rect(pos.x - zoneDimen.x / 2 + editZoneMargins.left, pos.y - zoneDimen.y / 2 + editZoneMargins.top,
            zoneDimen.x - (editZoneMargins.left + editZoneMargins.right), zoneDimen.y - (editZoneMargins.top + editZoneMargins.bottom));
        return zone;
    }

    void OnDrawGizmos()
    {
        Rect zone = getEditableZone();
        //bottom 
        Gizmos.DrawLine(new Vector3(zone.xMin, zone.yMin), new Vector3(zone.xMax, zone.yMin));
        //right
        Gizmos.DrawLine(new Vector3(zone.xMax, zone.yMin), new Vector3(zone.xMax, zone.yMax));
        //top
        Gizmos.DrawLine(new Vector3(zone.xMax, zone.yMax), new Vector3(zone.xMin, zone.yMax));
        //left
        Gizmos.DrawLine(new Vector3(zone.xMin, zone.yMax), new Vector3(zone.xMin, zone.yMin));
    }

    //return tool index or -1 otherwise.
    private int findToolIndexByName(string name)
    {
        // idx counts null slots too, so the result indexes activeToolCounts and toolRects
        // directly.
        int idx = 0;
        foreach (GameObject instance in activeToolPrefabs)
        {
            if (instance != null && instance.name.Equals(name))
            {
                return idx;
            }
            idx++;
        }
        return -1;
    }

    /// <summary>
    /// Returns the toolbar prefab itself, or null when no slot holds that name.
    /// </summary>
    private GameObject findToolByName(string name)
    {
        foreach (GameObject instance in activeToolPrefabs)
        {
            if (instance != null && instance.name.Equals(name))
            {
                return instance;
            }
        }
        return null;
    }

    //get screen x position
    private int calcScreenPosX(int offset)
    {
        // For example, a width of 1280 and an offset of 2 give 1100.
        int width = Screen.width;
        return width - 90 * offset;
    }

    //get screen y position
    private int calcScreenPosY(int height)
    {
        // For example, a screen height of 720 and a height of 64 give 651.
        int y = Screen.height;
        return y - height - 5;
    }

    //update count of tool on toolbar
    private void updateToolCount(string name, int change)
    {
        // Names that are not on the toolbar, such as obstacles, are ignored. For example, a
        // trashed tool adds 1 to its slot.
        int toolIndex = findToolIndexByName(name);
        if (toolIndex >= 0)
        {
            activeToolCounts[toolIndex] += change;
        }
    }

    public void stopGame(bool resetView, bool resetEditor)
    {
        // Defaults to killing the player.
        stopGame(resetView, resetEditor, true);
    }

    /// <summary>
    /// Shared reset. It clears the running state, and resetView returns each Tool-tagged object to
    /// its slot and kills it. resetEditor also kills Obstacle-tagged objects. AbilityTool scripts
    /// are disabled on each call.
    /// </summary>
    public void stopGame(bool resetView, bool resetEditor, bool killPlayer)
    {
        playMode = false;

        onClickScript.setGameState(false);

        player = GameObject.FindGameObjectWithTag("Player");
        if (killPlayer && player != null)
        {
            player.SendMessage("OnDeath", SendMessageOptions.RequireReceiver);
        }

        GameObject[] tools = GameObject.FindGameObjectsWithTag("Tool");

        //recreate fulcrum tools
        for (var i = 0; i < tools.Length; i++)
        {

            // Fulcrum tools are replaced by a fresh copy of the toolbar's FulcrumTool prefab at
            // the same place. Destroy only takes effect at the end of the frame, and the array
            // entry now points at the copy, so the steps below act on the copy.
            if (tools[i].name.StartsWith("FulcrumTool"))
            {
                Vector3 pos = tools[i].transform.position;
                Quaternion rot = new Quaternion(0, 0, 0, 0);
                Destroy(tools[i]);
                GameObject instance = findToolByName("FulcrumTool");
                tools[i] = (GameObject)Instantiate(instance, pos, rot);
                ((GameObject)tools[i]).name = instance.name;
            }

            if (resetView)
            {
                updateToolCount(((GameObject)tools[i]).name, 1);
                tools[i].SendMessage("OnDeath", SendMessageOptions.RequireReceiver);
            }

            AbilityTool tool = tools[i].GetComponent<AbilityTool>(); //check for active abilities
            if (tool != null)
            {
                tool.enabled = false;
            }
        }

        //delete all projectiles
        GameObject[] projectiles = GameObject.FindGameObjectsWithTag("Projectile");
        for (var i = 0; i < projectiles.Length; i++)
        {
            // Only projectiles on layer 15 are removed.
            if (projectiles[i].layer == 15)
            {
                Destroy(projectiles[i]);
            }
        }

        if (resetEditor)
        {
            tools = GameObject.FindGameObjectsWithTag("Obstacle");//for case the tool has been moved
            for (var i = 0; i < tools.Length; i++)
            {
                tools[i].SendMessage("OnDeath", SendMessageOptions.RequireReceiver);
            }
        }
    }

    //====================================================================================
    //utility methods for PenTool/AbilityTool
    //====================================================================================
    public bool isEditorMode()
    {
        return editorMode;
    }

    public void setPlayMode()
    {
        // The active tool is released before the mode changes, and Editable is read again so that
        // the edit button follows the latest menu setting.
        onClickScript.ReleaseActiveTool();
        editorMode = false;
        editable = MenuManager.Instance.GetVariable<bool>("Editable");
    }

    public void setEditorMode()
    {
        onClickScript.ReleaseActiveTool();
        editorMode = true;
    }

    public GameObject[] getActiveToolsPrefabs()
    {
        // Stores an empty array when none exists yet, so callers can always iterate over the
        // result. Start later replaces it.
        if (activeToolPrefabs == null)
        {
            activeToolPrefabs = new GameObject[0];
        }
        return activeToolPrefabs;
    }

    public int[] getActiveToolCounts()
    {
        if (activeToolCounts == null)
        {
            activeToolCounts = new int[0];
        }
        return activeToolCounts;
    }

    /// <summary>
    /// Public way to fill the character slot from the current profile.
    /// </summary>
    public void setActiveToolsPrefabs()
    {
        setCharacterTool();
    }

    /// <summary>
    /// Must run before the first unblocked Update, which uses EditorButtons without a null check.
    /// </summary>
    public void setEditorToolsPrefabs(GameObject[] obstaclePrefabs, GameObject editorButtons, PenTool penTool)
    {
        this.obstaclePrefabs = obstaclePrefabs;
        this.EditorButtons = editorButtons;
        this.penTool = penTool;
    }

    public void setStartPoint(GameObject startPoint)
    {
        this.startPoint = startPoint;
    }

    public void setGoalPoint(GameObject endPoint, string locationName)
    {
        this.endPoint = endPoint;
        // The goal receives the location name. In play mode the camera then pans from the goal to
        // the start.
        endPoint.SendMessage("SetRescueCharacter", locationName, SendMessageOptions.RequireReceiver);
        if (!editorMode)
        {
            ScrollingBoundsFollow scrollingBounds = Camera.main.GetComponent<ScrollingBoundsFollow>();
            scrollingBounds.panCameraEndToStart(endPoint.transform.position);
        }
    }

    public AssemblyCSharpfirstpass.SolutionEntity[] getHintTools()
    {
        if (hintTools == null)
        {
            hintTools = new AssemblyCSharpfirstpass.SolutionEntity[0];
        }
        return hintTools;
    }

    // returns how many hints were used
    public int getHintUsedCount()
    {
        // For example, 5 hint tools with 3 remaining give 2. A negative difference is clamped to
        // 0.
        int count = getHintTools().Length - hintsRemaining;
        if (count < 0)
        {
            count = 0;
        }

        return count;
    }

    public void setHintTools(AssemblyCSharpfirstpass.SolutionEntity[] hintTools)
    {
        // Copies element by element, so later changes to the caller's array do not affect the
        // hints. The remaining count is then reset to the full length.
        this.hintTools = new AssemblyCSharpfirstpass.SolutionEntity[hintTools.Length];
        for (int i = 0; i < hintTools.Length; i++)
        {
            this.hintTools[i] = hintTools[i];
        }
        ResetHints();
    }

    public void ResetHints()
    {
        // hintTools must be non-null, so setHintTools or getHintTools has to run first.
        hintsRemaining = hintTools.Length;
    }

    private void ShowTutorial()
    {
        // Shows the active level's tutorial only when a profile and a level exist and the tutorial
        // has a name. RepanGoalToStart is passed as its callback.
        if (MenuManager.Instance.profiles.currentProfile != null &&
            MenuManager.Instance.ActiveLevel != null)
        {
            Tutorial tutorial = MenuManager.Instance.ActiveLevel.tutorial;

            if (tutorial != null && !string.IsNullOrEmpty(tutorial.name))
            {
                DialogManager.Instance.ShowTutorial(tutorial, RepanGoalToStart);
            }
        }
    }

    private void RepanGoalToStart()
    {
        Camera.main.SendMessage("panCameraEndToStart", endPoint.transform.position);
    }

    //called from GUI
    private void HintButtonPressed()
    {
        // With hints left, the level and the name of ShowHints are passed on to the hint
        // component. Otherwise a short timed notice is shown.
        if (hintsRemaining > 0)
        {
            SendMessage ("SetLevel", MenuManager.Instance.ActiveLevel);
            SendMessage( "UseHint", "ShowHints");
        }
        else
        {
			DialogManager.Instance.ShowTimedDialog (1f,  "no more hints available",null);
        }
    }

    private void ShowHints()
    {
        // Each call shows one more hint than the last. For example, with 5 hints and 5 remaining,
        // the count drops to 4 and only index 4 is placed; the next call places 4 and 3. stopGame
        // first returns every placed tool, so earlier hints are rebuilt, not doubled.
        stopGame(true, false);
        setPlayMode();
        hintsRemaining--;
        // draw the hint solutions from the end working backwards, since they get filled up from the start of the array.
        for (int i = hintTools.Length - 1; i >= hintsRemaining; i--)
        {
            AssemblyCSharpfirstpass.SolutionEntity tool = hintTools[i];
            GameObject toolPrefab = findToolByName(tool.name);
            GameObject instance = (GameObject)Instantiate(toolPrefab, tool.pos, Quaternion.identity);
            instance.transform.Rotate(Vector3.forward, tool.angle);
            instance.name = tool.name;
            // Each placed hint uses up one toolbar count, the same as a tool taken by hand.
            updateToolCount(instance.name, -1);
        }
    }

    #region Solutions
    public void restartLevel()
    {
        startTime = Time.time;
        scores.Clear();

        DefaultGameLevel gameLevel = MenuManager.Instance.ActiveLevel;

        if (gameLevel != null)
        {
            ScoreData max = null; 

            if (gameLevel != null && gameLevel.scores.Count > 0)
            {
                ScoreData result = null;

                foreach (ScoreData score in gameLevel.scores)
                {
                    // Using >= lets a later entry with equal points replace an earlier one. max
                    // ends as the highest entry, or null when the level has no scores.
                    if(result == null || score.points >= result.points)
                    {
                        result = score;
                        max = score;
                    }
                }
            }

            // A single entry at index 0, matching GetCurrentSolutionIndex. Without an active level
            // the list stays empty.
            scores.Add(new GameObjectScore(max, gameLevel.allocateTickets));
        }

        PlayerPrefs.SetInt("CurrentScore", 0);
        PlayerPrefs.SetInt("TicketsEarned", 0);
        PlayerPrefs.SetInt("CurrentStars", 0);

        loadNextSolution();
    }

    private void loadNextSolution()
    {
    }

    private int GetLevelScore()
    {
        int levelScore = 0;
        foreach (GameObjectScore score in scores)
        {
            levelScore += score.CurrentScore;
        }
        return levelScore;
    }

    public int GetLevelTickets()
    {
        int tickets = 0;
        foreach (GameObjectScore score in scores)
        {
            tickets += score.TicketsEarned;
        }
        return tickets;
    }

    public int GetCurrentSolutionIndex()
    {
        return 0;
    }

    public void UpdatePoints(int solutionIndex, int points)
    {
        // solutionIndex must be a valid index into scores, which restartLevel fills with a single
        // entry.
        scores[solutionIndex].CurrentScore = points;
    }

    public void UpdateTickets(int solutionIndex, int tickets)
    {
        scores[solutionIndex].CurrentTickets = tickets; 
    }
    #endregion

    #region Statesaving
    public void SaveState()
    {
        // Asks every ToolComponent, ObstacleComponent and PenComponent object to store its state.
        // DontRequireReceiver lets objects without SaveObjectState pass silently.
        UnityEngine.Object[] tools = GameObject.FindObjectsOfType(typeof(ToolComponent));
        foreach (UnityEngine.Object tool in tools)
        {
            if (tool != null)
            {
                (tool as ToolComponent).gameObject.SendMessage("SaveObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }

        UnityEngine.Object[] obstacles = GameObject.FindObjectsOfType(typeof(ObstacleComponent));
        foreach (UnityEngine.Object obstacle in obstacles)
        {
            if (obstacle != null)
            {
                (obstacle as ObstacleComponent).gameObject.SendMessage("SaveObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }

        UnityEngine.Object[] pens = GameObject.FindObjectsOfType(typeof(PenComponent));
        foreach (UnityEngine.Object pen in pens)
        {
            if (pen != null)
            {
                (pen as PenComponent).gameObject.SendMessage("SaveObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public void ResumeState()
    {
        // Restores what the last SaveState stored, when returning from play to the editor or
        // stopping play.
        UnityEngine.Object[] tools = GameObject.FindObjectsOfType(typeof(ToolComponent));
        foreach (UnityEngine.Object tool in tools)
        {
            if (tool != null)
            {
                (tool as ToolComponent).gameObject.SendMessage("ResumeObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }

        UnityEngine.Object[] obstacles = GameObject.FindObjectsOfType(typeof(ObstacleComponent));
        foreach (UnityEngine.Object obstacle in obstacles)
        {
            if (obstacle != null)
            {
                (obstacle as ObstacleComponent).gameObject.SendMessage("ResumeObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }

        UnityEngine.Object[] pens = GameObject.FindObjectsOfType(typeof(PenComponent));
        foreach (UnityEngine.Object pen in pens)
        {
            if (pen != null)
            {
                (pen as PenComponent).gameObject.SendMessage("ResumeObjectState", SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public static void Resurrect()
    {
        // Undoes damage from play: break blocks become visible and solid again, destructables are
        // restored and principal stuns end.
        UnityEngine.Object[] breakBlocks = GameObject.FindObjectsOfType(typeof(BreakBlockScript));
        foreach (UnityEngine.Object block in breakBlocks)
        {
            (block as BreakBlockScript).renderer.enabled = true;
            (block as BreakBlockScript).collider.enabled = true;
        }

        UnityEngine.Object[] destructs = GameObject.FindObjectsOfType(typeof(Destructable));
        foreach (UnityEngine.Object ds in destructs)
        {
            Destructable destruct = ds as Destructable;
            destruct.UnDestruct();
        }

        UnityEngine.Object[] stuns = GameObject.FindObjectsOfType(typeof(PrincipalStunEffect));
        foreach (UnityEngine.Object st in stuns)
        {
            PrincipalStunEffect stun = st as PrincipalStunEffect;
            stun.EndStun();
        }
    }
    #endregion

    private void PlaySound(string clipPath)
    {
        // Does nothing without a source or with an empty path. The clip playing now is stopped
        // before the new one is loaded.
        if (source != null && !string.IsNullOrEmpty(clipPath))
        {
            source.Stop();
            source.clip = Resources.Load(clipPath) as AudioClip;
            source.Play();
        }
    }
}
