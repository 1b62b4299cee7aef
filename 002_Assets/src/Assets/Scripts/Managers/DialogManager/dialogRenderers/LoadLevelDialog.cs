/*
 * Starts a scene load and shows a full-screen overlay with the level name and a spinning indicator
 * until it finishes. BeginLoad builds the label, fires and clears the onBeginLoad subscribers,
 * then loads the given scene or the app's game scene. The load is asynchronous when system memory
 * exceeds memoryThreshold and blocking otherwise. Update hides the dialog once an asynchronous
 * load reports done.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoadLevelDialog : MonoBehaviour, IDialogRenderer
{
    public Texture2D dividerTexture;
    public Texture2D indicatorTexture;

    public string levelToLoad;

    private AsyncOperation sync;
    /// <summary>
    /// Compared with SystemInfo.systemMemorySize, which Unity reports in megabytes.
    /// </summary>
    public int memoryThreshold = 768;

    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect levelRect;
    public ARRect indicatorRect;

    /// <summary>
    /// Degrees added per window callback, not scaled by time, so the spin rate follows how often
    /// OnGUI runs; setActive resets the angle to 0.
    /// </summary>
    public float rotationSpeed = 1.0f;
    private float currentRotation = 0f;

    private GUIStyle dialogStyle;
    private GUIStyle subtitleStyle;
    private GUIStyle overlayStyle;

    private bool dialogActive = false;
    private int depth;

    private string title;

    private string message;

    public string gamePlayScene = "";

    public event System.Action onBeginLoad;

    public LoadLevelDialog()
    {
    }


    #region IDialogRenderer implementation

    public int getDialogId()
    {
        return 205;
    }

    public bool isActive()
    {
        return this.dialogActive;
    }

    public void setActive(bool active)
    {
        this.dialogActive = active;
        if (active)
        {
            this.Init();
        }
        // Reset on both show and hide, so each load starts the spinner upright.
        this.currentRotation = 0.0f;
    }

    public int getDepth()
    {
        return this.depth;
    }

    public void setDepth(int depth)
    {
        this.depth = depth;
    }

    public string getTitle()
    {
        return this.title;
    }

    public void setTitle(string title)
    {
        this.title = title;
    }

    public string getMessage()
    {
        return this.message;
    }

    public void setMessage(string message)
    {
        this.message = message;
    }
    #endregion

    void OnEnable()
    {

    }

	// Use this for initialization
    private void Init()
    {
        // Overwritten from the app settings on every activation; BeginLoad reads the same setting
        // directly when no scene is given.
        gamePlayScene = MenuManager.Instance.AppSettings.GameScene;
        dialogRect.parent = overlayRect;
        levelRect.parent = dialogRect;
        indicatorRect.parent = dialogRect;

        dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
        subtitleStyle = DialogManager.Instance.dialogSkin.FindStyle("Subtitle");
        overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");

        GUIStyle indicatorStyle = DialogManager.Instance.dialogSkin.FindStyle("LoadingIndicator");
        // The skin's LoadingIndicator background, when present, replaces the indicatorTexture
        // assigned in the inspector.
        if (indicatorStyle != null && indicatorStyle.normal.background != null)
        {
            indicatorTexture = indicatorStyle.normal.background;
        }
    }
	
	// Update is called once per frame
	void Update () 
    {
        // sync is set only on the asynchronous path, so a blocking load never ends the dialog
        // through this check.
        if (sync != null && sync.isDone)
        {
            setActive(false);
        }
	}

    public void Draw()
    {
        GUI.depth = getDepth();
        // The window covers the whole screen rather than overlayRect, which serves only as
        // dialogRect's parent.
        Rect r = new Rect(0, 0, Screen.width, Screen.height);
        GUI.Window(getDialogId(), r, DrawWindow, string.Empty, this.overlayStyle);
    }

    private void DrawWindow(int id)
    {
        Rect dialogRect2 = dialogRect.GetRectAR();
        GUI.BeginGroup(dialogRect2, this.dialogStyle);

        Rect levelRect2 = levelRect.GetRectAR();
        GUI.Label(levelRect2, levelToLoad, this.subtitleStyle);

        Rect indicatorRect2 = indicatorRect.GetRectAR();

        // Rotates the GUI matrix about the centre of the indicator rect; for a 64×64 rect at
        // (10,10), the pivot is (42,42).
        GUIUtility.RotateAroundPivot(this.currentRotation, new Vector2(indicatorRect2.x + indicatorRect2.width / 2f, indicatorRect2.y + indicatorRect2.height / 2f));
        GUI.DrawTexture(indicatorRect2, this.indicatorTexture);
        this.currentRotation += this.rotationSpeed;
        // Resetting to identity keeps the rotation from carrying into later GUI drawing.
        GUI.matrix = Matrix4x4.identity;

        GUI.EndGroup();
    }

    public void BeginLoad(string level)
    {
        BeginLoad(level, null);
    }

    public void BeginLoad(string level, string scene)
    {
        // For "levels/Castle.xml", the label becomes "loading Castle . . ." because the directory
        // and extension are dropped.
        this.levelToLoad = "loading " + System.IO.Path.GetFileNameWithoutExtension(level) + " . . .";
        if (string.IsNullOrEmpty(this.levelToLoad))
        {
            this.levelToLoad = "playtest";
        }
        if (onBeginLoad != null)
        {
            onBeginLoad();
        }
        // Cleared after invoking, so each subscriber fires for one load only.
        this.onBeginLoad = null;
        if(scene == null)
        {
            scene = MenuManager.Instance.AppSettings.GameScene;
        }
        // With the default threshold of 768, a device reporting 1024 loads asynchronously, while
        // one reporting 512 blocks on Application.LoadLevel.
        if (SystemInfo.systemMemorySize > this.memoryThreshold)
        {
            sync = Application.LoadLevelAsync(scene);
            
        }
        else
        {
            Application.LoadLevel(scene);
        }
    }

    #region IDialogRenderer implementation

    public void showDialog(Dictionary<string, object> data)
    {
        //do nothing
    }

    #endregion
}
