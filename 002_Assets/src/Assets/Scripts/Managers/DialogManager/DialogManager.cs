/*
 * Keeps one persistent dialog manager that finds every dialog renderer in the loaded scene and
 * drives how they are shown. Awake builds the runtime skin from the configuration skin, rescaling
 * fonts, then indexes the components on objects tagged "Dialog" by their class name. The index is
 * rebuilt after each scene load. Each frame, Update applies the freeze flag and recomputes whether
 * any dialog is active, and OnGUI draws every active renderer with the shared skin and raises the
 * one with the lowest depth to the front. The Show methods look a renderer up by type, set its
 * depth, text and callbacks, and activate it; a name missing from the index resolves to an inert
 * placeholder.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Valtelor;

public class DialogManager : MonoBehaviour
{
    /// <summary>
    /// dialogSkin is the runtime skin that InitStyles overwrites and that every dialog reads its
    /// styles from; dialogConfigSkin is only read, as the source of those styles.
    /// </summary>
    public GUISkin dialogSkin;
    public GUISkin dialogConfigSkin;

    /// <summary>
    /// Set by the first Awake to run; any later instance destroys itself, so Instance stays null
    /// until some manager has woken.
    /// </summary>
    private static DialogManager instance = null;

    /// <summary>
    /// Recomputed in every Update: true when at least one indexed renderer reports isActive, and
    /// false otherwise, including when the table is empty.
    /// </summary>
    public bool DialogActive
    {
        get;
        set;
    }
    public static DialogManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// Maps a renderer's class name without namespace, for example "AlertDialog", to the component
    /// instance; initDialogs replaces it wholesale, so entries from an unloaded scene are dropped.
    /// </summary>
    private Dictionary<String, IDialogRenderer> dialogTable;

    /// <summary>
    /// Read in every Update, which sets Time.timeScale to 0 while this is true and back to 1 while
    /// it is false, so a timeScale set elsewhere lasts at most until the next Update.
    /// </summary>
    public bool freezeGame = false;

    /// <summary>
    /// Table key used by both ShowWinnerDialog overloads, so the winner dialog is chosen by this
    /// string rather than by a type.
    /// </summary>
    public string WinnerDialog = "PCWinnerDialog";

    void Awake()
    {
        // A second manager, such as one placed in a newly loaded scene, destroys its whole
        // GameObject and returns before touching the skin or the table, so the first instance
        // stays in charge.
        if(instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        instance = this;

        // Styles are built before the dialogs are indexed, and the skin is rebuilt only here, not
        // on later scene loads.
        InitStyles();
        initDialogs();

        // Because this object survives loads, OnLevelWasLoaded has to re-index the renderers.
        DontDestroyOnLoad(this.gameObject);
    }
	// Use this for initialization
	void Start()
    {
	
	}

    /// <summary>
    /// Renderers belong to the scene, so after a load the old table would point at destroyed
    /// components; rebuilding picks up the tagged objects of the new scene.
    /// </summary>
    void OnLevelWasLoaded(int i)
    {
        initDialogs();
    }

    /// <summary>
    /// Appends a copy of one configuration style to dialogSkin.customStyles by rebuilding the
    /// array. If the style's font name has the name-and-size form, it then asks FontManager for a
    /// resolution-matched font and applies it to that style by name. Appending relies on InitStyles
    /// having emptied the array first.
    /// </summary>
    private void InitStyle(GUIStyle style)
    {
        var newStyle = new GUIStyle(style);
        var list = new List<GUIStyle>(dialogSkin.customStyles);
        list.Add(newStyle);
        dialogSkin.customStyles = list.ToArray();

        if (newStyle.font != null)
        {
            // get font name and size
            // fontname:size
            string[] result = newStyle.font.name.Split(new string[] { FontManager.m_Delimiter }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (result.Length == 2)
            {
                string fontname = result[0];
                int size = 26;
                int.TryParse(result[1], out size);
                // The font is applied through the skin by style name rather than on newStyle
                // directly, so it reaches the copy just added to customStyles.
                FontManager.Instance.SetSkinStyleFont(dialogSkin, newStyle.name, FontManager.Instance.GetFontByResolution(fontname, size));
            }
        }
    }

    /// <summary>
    /// Performs the same font rescaling as InitStyle but returns the copy instead of adding it to
    /// the skin, which suits the fixed built-in style slots.
    /// </summary>
    private GUIStyle CopyStyle(GUIStyle style)
    {
        var newStyle = new GUIStyle(style);
        if (newStyle.font != null)
        {
            // get font name and size
            // fontname:size
            string[] result = newStyle.font.name.Split(new string[] { FontManager.m_Delimiter }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (result.Length == 2)
            {
                string fontname = result[0];
                int size = 26;
                int.TryParse(result[1], out size);
                newStyle.font = FontManager.Instance.GetFontByResolution(fontname, size);
            }
        }
        return newStyle;
    }

    private void InitStandardStyles()
    {
        // Each built-in slot gets its own copy, so changes made to dialogSkin leave
        // dialogConfigSkin untouched.
        dialogSkin.box = CopyStyle(dialogConfigSkin.box);
        dialogSkin.button = CopyStyle(dialogConfigSkin.button);
        dialogSkin.toggle = CopyStyle(dialogConfigSkin.toggle);
        dialogSkin.label = CopyStyle(dialogConfigSkin.label);
        dialogSkin.textField = CopyStyle(dialogConfigSkin.textField);
        dialogSkin.textArea = CopyStyle(dialogConfigSkin.textArea);
    }

    private void InitStyles()
    {
        InitStandardStyles();

        // Cleared first so that InitStyle's appends give exactly one copy per configuration style,
        // in configuration order.
        dialogSkin.customStyles = new GUIStyle[0];
        foreach(GUIStyle style in dialogConfigSkin.customStyles)
        {
            InitStyle(style);
        }
    }

    /// <summary>
    /// Scans every active GameObject tagged "Dialog" and every MonoBehaviour on it. Each component
    /// that implements IDialogRenderer is stored under its class name, so a later component of the
    /// same class overwrites an earlier one.
    /// </summary>
    void initDialogs()
    {
        dialogTable = new Dictionary<String, IDialogRenderer>();
        List<GameObject> objects = new List<GameObject>(GameObject.FindGameObjectsWithTag("Dialog"));
        foreach(GameObject go in objects)
        {
            MonoBehaviour[] components = go.GetComponents<MonoBehaviour>();
            foreach(MonoBehaviour mb in components)
            {
                if (mb != null && mb is IDialogRenderer)
                {
                    IDialogRenderer r = mb as IDialogRenderer;
                    dialogTable[r.GetType().Name] = r;
                }
            }
        }
    }

    void Update()
    {
        if (freezeGame)
        {
            Time.timeScale = 0;
        }
        else
        {
            Time.timeScale = 1;
        }
        

        // Builds the table lazily if it does not exist yet; after Awake it is normally already
        // built.
        if (dialogTable == null)
        {
            initDialogs();
        }

        // Reset here and set again by any active renderer, so DialogActive reflects only the
        // current frame.
        DialogActive = false;
        foreach (IDialogRenderer activeDialog in dialogTable.Values)
        {
            if (activeDialog.isActive())
            {
                DialogActive = true;
            }
        }
    }


    /// <summary>
    /// Draws each active renderer in table order with dialogSkin and tracks the one with the
    /// smallest depth, since a lower GUI depth is drawn on top.
    /// </summary>
    void OnGUI()
    {
        if (dialogTable == null)
        {
            initDialogs();
        }

       IDialogRenderer windowOnTop = null;

        foreach (IDialogRenderer activeDialog in dialogTable.Values)
        {
            if (activeDialog.isActive())
            {
                GUI.skin = this.dialogSkin;
                GUI.skin.settings.cursorColor = Color.black;

                activeDialog.Draw();

                if (Event.current.type == EventType.Repaint)
                {
                    Event.current.Use();
                }

                // The smallest depth wins, and ties go to the later renderer because of <=. For
                // example, with an alert at -200 and a loading dialog at -100 both active, the
                // alert is brought to the front.
                if (windowOnTop == null)
                {
                    windowOnTop = activeDialog;
                }
                else if (activeDialog.getDepth() <= windowOnTop.getDepth())
                {
                    windowOnTop = activeDialog;
                }
            }
        }

        if (windowOnTop != null)
        {
            // BringWindowToFront takes the same ID that each renderer passes to GUI.Window, so
            // getDialogId must match that ID for this to take effect.
            GUI.BringWindowToFront(windowOnTop.getDialogId());
        }
    }

    /// <summary>
    /// The shorter overloads default the title to "alert!" and the callback to null, and all of
    /// them route to the four-argument form.
    /// </summary>
    public void ShowAlert(String title, String message)
    {
        ShowAlert(title, message, null);
    }

    public void ShowAlert(String message)
    {
        ShowAlert("alert!", message, null);
    }

    public void ShowAlert(String message, System.Action onConfirm)
    {
        ShowAlert("alert!", message, onConfirm);
    }

    /// <summary>
    /// Alerts use depth -200, the lowest used here, shared with the choice, confirm and multibutton
    /// dialogs. They therefore win the front-window choice over tutorials (-150), loading and timed
    /// dialogs (-100) and level loading (-10).
    /// </summary>
    public void ShowAlert(String title, String message, System.Action onConfirm)
    {
        AlertDialog dialog = GetDialog<AlertDialog>();
        dialog.setDepth(-200);
        dialog.setTitle(title);
        dialog.setMessage(message);

        if(onConfirm != null)
        {
            // The callback is added to the dialog's event rather than replacing it, so handlers
            // already subscribed stay subscribed.
            dialog.onConfirmPressed += onConfirm;
        }

        dialog.setActive(true);
    }

    public void ShowTutorial(String tutorialName, System.Action onConfirm)
    {
        // Looks the tutorial up by name through MenuManager; if the lookup yields null, the
        // four-argument form returns without calling either callback.
        ShowTutorial(MenuManager.Instance.tutorials.GetTutorial(tutorialName), onConfirm, null);
    }

    public void ShowTutorial(String tutorialName, System.Action onConfirm, System.Action onPreviouslyViewed)
    {
        ShowTutorial(MenuManager.Instance.tutorials.GetTutorial(tutorialName), onConfirm, onPreviouslyViewed);
    }

    public void ShowTutorial(Tutorial tutorial, System.Action onConfirm)
    {
        ShowTutorial(tutorial, onConfirm, null);
    }

    public void ShowTutorial(Tutorial tutorial, System.Action onConfirm, System.Action onPreviouslyViewed)
    {
        if (tutorial == null)
        {
            return;
        }

        // A tutorial that TutorialContainer reports as disabled is not shown; onPreviouslyViewed
        // runs instead, and onConfirm is never called.
        if (!TutorialContainer.IsTutorialEnabled(tutorial.tutorialId))
        {
            if (onPreviouslyViewed != null)
            {
                onPreviouslyViewed();
            }
            return;
        }

        TutorialDialog dialog = GetDialog<TutorialDialog>();
        dialog.setDepth(-150);
        dialog.tutorial = tutorial;

        if (onConfirm != null)
        {
            dialog.onConfirmPressed += onConfirm;
        }

        dialog.setActive(true);
    }

    /// <summary>
    /// Unlike ShowAlert, the button actions are added without a null check; adding a null delegate
    /// with += leaves the event unchanged, so null simply means no handler.
    /// </summary>
    public void ShowChoice(String title, String message, bool stackedButtons, bool displayCancelX, String leftButtonTitle, System.Action leftButtonAction, String rightButtonTitle, System.Action rightButtonAction)
    {
        ChoiceDialog dialog = GetDialog<ChoiceDialog>();
        dialog.setDepth(-200);
        dialog.setTitle(title);
        dialog.setMessage(message);
        dialog.setActive(true);
        dialog.setStackButtons(stackedButtons);
        dialog.setDisplayCancelX(displayCancelX);
        dialog.setButton1(leftButtonTitle);
        dialog.setButton2(rightButtonTitle);
        dialog.onLeftPressed += leftButtonAction;
        dialog.onRightPressed += rightButtonAction;
    }

    /// <summary>
    /// Converts the list and defers to the array overload, where names and actions go to the dialog
    /// as two separate arrays.
    /// </summary>
    public void ShowMultibuttonDialog(String title, bool displayCancelX, List<string> buttons, params System.Action[] actions)
    {
        ShowMultibuttonDialog(title, displayCancelX, buttons.ToArray(), actions);
    }

    public void ShowMultibuttonDialog(String title, bool displayCancelX, string[] buttons, params System.Action[] actions)
    {
        MultibuttonDialog dialog = GetDialog<MultibuttonDialog>();
        dialog.setDepth(-200);
        dialog.setTitle(title);
        dialog.setDisplayCancelX(displayCancelX);
        dialog.setButtonNames(buttons);
        dialog.setButtonActions(actions);

        dialog.setActive(true);
    }

    /// <summary>
    /// The response handler is added to the dialog's event with +=, so earlier subscribers remain
    /// attached.
    /// </summary>
    public void ShowConfirm(ConfirmDialog.ConfirmResponse response, String title, String message, bool stackedButtons, String button1, String button2)
    {
        ConfirmDialog dialog = GetDialog<ConfirmDialog>();
        dialog.setDepth(-200);
        dialog.setTitle(title);
        dialog.setMessage(message);
        dialog.setActive(true);
        dialog.setStackButtons(stackedButtons);
        dialog.setButton1(button1);
        dialog.setButton2(button2);
        dialog.onReponse += response;
    }

    /// <summary>
    /// The shorter overloads supply side-by-side "ok" and "cancel" buttons and, when no title is
    /// given, the title "confirm!".
    /// </summary>
    public void ShowConfirm(ConfirmDialog.ConfirmResponse response, String title, String message)
    {
        ShowConfirm(response, title, message, false, "ok", "cancel");
    }

    public void ShowConfirm(ConfirmDialog.ConfirmResponse response, String message)
    {
        ShowConfirm(response, "confirm!", message, false, "ok", "cancel");
    }

    /// <summary>
    /// Same setup as ShowConfirm, but on the HintConfirmDialog renderer, which also shows the
    /// player's ticket count.
    /// </summary>
    public void ShowHintConfirm(ConfirmDialog.ConfirmResponse response, String title, String message,
        bool stackedButtons, String button1, String button2)
    {
        HintConfirmDialog dialog = GetDialog<HintConfirmDialog>();
        dialog.setDepth(-200);
        dialog.setTitle(title);
        dialog.setMessage(message);
        dialog.setActive(true);
        dialog.setStackButtons(stackedButtons);
        dialog.setButton1(button1);
        dialog.setButton2(button2);
        dialog.onReponse += response;
    }


    public void ShowHintConfirm(ConfirmDialog.ConfirmResponse response, String title, String message)
    {
        ShowHintConfirm(response, title, message, false, "ok", "cancel");
    }

    public void ShowHintConfirm(ConfirmDialog.ConfirmResponse response, String message)
    {
        ShowHintConfirm(response, "confirm!", message, false, "ok", "cancel");
    }

    public void ShowLoadLevel(string levelname)
    {
        ShowLoadLevel(levelname, null, null);
    }

    public void ShowLoadLevel(string levelname, System.Action onBeginLoad)
    {
        ShowLoadLevel(levelname, null, onBeginLoad);
    }

    public void ShowLoadLevel(string levelname, string scene)
    {
        ShowLoadLevel(levelname, scene, null);
    }

    /// <summary>
    /// Uses depth -10, the highest set here, so any other active dialog wins the front-window
    /// choice over it. onBeginLoad is subscribed before BeginLoad, which invokes and then clears
    /// its subscribers, so the callback fires once for this load. The scene load starts before
    /// setActive(true) runs Init.
    /// </summary>
    public void ShowLoadLevel(string levelname, string scene, System.Action onBeginLoad)
    {
        LoadLevelDialog dialog = GetDialog<LoadLevelDialog>();

        dialog.setDepth(-10);
        dialog.setTitle("Loading");
        if (onBeginLoad != null)
        {
            dialog.onBeginLoad += onBeginLoad;
        }
        dialog.BeginLoad(levelname, scene);
        dialog.setActive(true);
    }

    public void ShowLoading(bool overlaid, bool showIndicator, bool tilebarEnabled, String message)
    {
        LoadingDialog dialog = GetDialog<LoadingDialog>();
        dialog.setDepth(-100);
        dialog.setActive(true);
        dialog.setMessage(message);
        dialog.setOverlaid(overlaid);
        dialog.setShowIndicator(showIndicator);
        dialog.setTitlebarEnabled(tilebarEnabled);
    }

    /// <summary>
    /// Uses the request's APILoadingData when it is attached; otherwise it shows an overlaid dialog
    /// with indicator and title bar and the message "finding levels . . .".
    /// </summary>
    public void ShowLoading(APIRequest request)
    {
        APILoadingData apiData = request.GetExternalData<APILoadingData>();
        bool overlaid = true;
        bool showIndicator = true;
        bool tilebarEnabled = true;
        string message = "finding levels . . .";
        if(apiData != null)
        {
            overlaid = apiData.ShowOverlay;
            showIndicator = apiData.ShowIndicator;
            tilebarEnabled = apiData.TitlebarEnabled;
            message = apiData.LoadingMessage;
        }

        ShowLoading(overlaid, showIndicator, tilebarEnabled, message);
    }

    /// <summary>
    /// The request is not consulted; the loading dialog is hidden by its class name.
    /// </summary>
    public void HideLoading(APIRequest request)
    {
        HideDialog("LoadingDialog");
    }

    /// <summary>
    /// Timed messages are overlaid with no indicator or title bar; the duration goes into
    /// displayTime, and onTimeExpire is added only when one is given.
    /// </summary>
    public void ShowTimedDialog(float duration, String message, System.Action onTimeExpire = null)
    {
        TimedDialog dialog = GetDialog<TimedDialog>();
        dialog.setDepth(-100);
        dialog.setMessage(message);
        dialog.setOverlaid(true);
        dialog.setShowIndicator(false);
        dialog.setTitlebarEnabled(false);
        dialog.displayTime = duration;
        if (onTimeExpire != null)
        {
            dialog.OnTimeExpire += onTimeExpire;
        }
        dialog.setActive(true);
    }

    /// <summary>
    /// The winner dialog is configured through a dictionary instead of setters; only the
    /// "showInstantReplay" key is set here, so the five callback keys are absent.
    /// </summary>
    public void ShowWinnerDialog(bool showInstantReplay)
    {
        var data = new Dictionary<string, object>();
        data.Add("showInstantReplay", showInstantReplay);

        var dialog = GetDialog(WinnerDialog);
        dialog.showDialog(data);
    }

    /// <summary>
    /// Every callback is stored under its own key even when null, so the receiving dialog finds all
    /// six keys present.
    /// </summary>
    public void ShowWinnerDialog(bool showInstantReplay,
        System.Action onMainMenu, 
        System.Action onPlayAgain,
        System.Action onNextLevel,
        System.Action onCommentRate,
        System.Action onInstantReplay)
    {
        var data = new Dictionary<string, object>();
        data.Add("showInstantReplay", showInstantReplay);
        data.Add("onMainMenu", onMainMenu);
        data.Add("onPlayAgain", onPlayAgain);
        data.Add("onNextLevel", onNextLevel);
        data.Add("onCommentRate", onCommentRate);
        data.Add("onInstantReplay", onInstantReplay);

        var dialog = GetDialog(WinnerDialog);
        dialog.showDialog(data);
    }

    /// <summary>
    /// onStop is added only when it is non-null; InstantReplayDialog invokes and then clears its
    /// OnStop subscribers when stop is pressed.
    /// </summary>
    public void ShowInstantReplay(System.Action onStop)
    {
        InstantReplayDialog dialog = GetDialog<InstantReplayDialog>();
        dialog.setDepth(-100);
        dialog.setActive(true);
        if(onStop != null)
        {
            dialog.OnStop += onStop;
        }
    }

    public void ShowTicketsDialog()
    {
        TicketsDialog dialog = GetDialog<TicketsDialog>();
        dialog.setDepth(-100);
        dialog.setActive(true);
    }

    /// <summary>
    /// objType and objId are assigned before activation, and FlagDialog's Init does not reset them,
    /// so these are the values the submit request uses.
    /// </summary>
    public void ShowFlagDialog(FlagObjectType objType, long objId)
    {
        FlagDialog dialog = GetDialog<FlagDialog>();
        dialog.objType = objType;
        dialog.objId = objId;
        dialog.setDepth(-100);
        dialog.setActive(true);
    }

    /// <summary>
    /// Activates the renderer before setting its depth; the renderer is found by the generic type's
    /// class name, so it must be indexed under exactly that name.
    /// </summary>
    public void ShowDialog<DialogType>(int depth) where DialogType : IDialogRenderer
    {
        IDialogRenderer renderer = GetDialog(typeof(DialogType).Name);
        renderer.setActive(true);
        renderer.setDepth(depth);
    }

    public void HideDialog<DialogType>() where DialogType : IDialogRenderer
    {
        IDialogRenderer dialog = GetDialog(typeof(DialogType).Name);
        dialog.setActive(false);
    }

    /// <summary>
    /// Hides by table key; an unknown key logs an error, and the call lands on an ErrorDialog.
    /// </summary>
    public void HideDialog(String activeDialog)
    {
        IDialogRenderer dialog = GetDialog(activeDialog);
        dialog.setActive(false);
    }

    /// <summary>
    /// The cast succeeds only when the indexed renderer really is a DialogType, so the ErrorDialog
    /// fallback only suits callers that work through IDialogRenderer.
    /// </summary>
    public DialogType GetDialog<DialogType>() where DialogType : IDialogRenderer
    {
        return (DialogType)GetDialog(typeof(DialogType).Name);
    }

    /// <summary>
    /// Never returns null for a missing name: it logs the name and returns a new ErrorDialog whose
    /// setters only log and which never reports itself as active.
    /// </summary>
    public IDialogRenderer GetDialog(string activeDialog)
    {
        if(!dialogTable.ContainsKey(activeDialog))
        {
            Debug.LogError(activeDialog + " does not exist in the dialog table!");
            return new ErrorDialog();
        }
        IDialogRenderer dialog = dialogTable[activeDialog];
        return dialog;
    }

    /// <summary>
    /// Placeholder renderer that is never active, so OnGUI never draws it. It has window ID -1 and
    /// depth int.MaxValue, so it would never be chosen as the front window, and showDialog does
    /// nothing.
    /// </summary>
    public class ErrorDialog : IDialogRenderer
    {
        public ErrorDialog()
        {
        }

        public int getDialogId()
        {
            return -1;
        }

        public bool isActive()
        {
            return false;
        }

        public void setActive(bool active)
        {
            Debug.Log("You are accessing a default dialog in response to an error!");
        }

        public int getDepth()
        {
            return int.MaxValue;
        }

        public void setDepth(int depth)
        {
            Debug.Log("You are accessing a default dialog in response to an error!");
        }

        public void Draw()
        {
            Debug.Log("You are accessing a default dialog in response to an error!");
        }

        public void showDialog(Dictionary<string, object> data)
        {
            //do nothing
        }
    }
}
