/*
 * Pause dialog drawn with Unity's immediate-mode GUI; while active it freezes game time. Its four
 * buttons close it, leave to a menu chosen from the active pack, restart play through InitToolbar,
 * or go to the game-selection menu. A dialog manager is expected to call setActive, setDepth and
 * Draw. setActive(true) runs Init, which parents the rects, looks up the skin styles and finds the
 * InitToolbar, so Draw relies on that having run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameMenuDialog : MonoBehaviour, IDialogRenderer
{
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect titleRect;
    public ARRect containerRect;
    public ARRect buttonARRect;

    /// <summary>
    /// Offsets passed to buttonARRect.GetRectAR, so all four buttons are placed from one shared
    /// button rect.
    /// </summary>
    public Vector2 cancel;
    public Vector2 menu;
    public Vector2 restart;
    public Vector2 mainMenu;

    public Texture2D cancelTexture;
    public Texture2D menuTexture;
    public Texture2D restartTexture;
    public Texture2D mainMenuTexture;

    public string cancelText = string.Empty;
    public string menuText = string.Empty;
    public string restartText = string.Empty;
    public string mainMenuText = string.Empty;

    private InitToolbar initToolbar;

    private GUIStyle dialogStyle;
    private GUIStyle titleStyle;
    private GUIStyle overlayStyle;
    private GUIStyle buttonStyle;

    private bool dialogActive;
    private int depth;

    /// <summary>
    /// Runs every frame, so timeScale is forced to 0 while the dialog shows and back to 1
    /// otherwise, even if another script changed it in between.
    /// </summary>
    private void Update()
    {
        if (dialogActive)
        {
            Time.timeScale = 0F;
            return;
        }

        Time.timeScale = 1F;
    }

    /// <summary>
    /// Static, so it is shared by every instance; Init sets it back to "pause" on each activation.
    /// </summary>
    public static string title = "pause";

    private void Init()
    {
        // The child rects are parented so that GetRectAR lays them out relative to the overlay and
        // the dialog.
        dialogRect.parent = overlayRect;
        titleRect.parent = dialogRect;
        containerRect.parent = dialogRect;

        dialogStyle = DialogManager.Instance.dialogSkin.FindStyle("Dialog");
        titleStyle = DialogManager.Instance.dialogSkin.FindStyle("Title");
        overlayStyle = DialogManager.Instance.dialogSkin.FindStyle("Overlay");
        buttonStyle = DialogManager.Instance.dialogSkin.FindStyle("DialogMenuButton");
        initToolbar = FindObjectOfType(typeof(InitToolbar)) as InitToolbar;
        title = "pause";
    }

    public int getDialogId()
    {
        return 203;
    }

    public bool isActive()
    {
        return dialogActive;
    }

    public void setActive(bool active)
    {
        dialogActive = active;

        if (active)
        {
            this.Init();
        }
    }

    public int getDepth()
    {
        return depth;
    }

    public void setDepth(int depth)
    {
        this.depth = depth;
    }

    /// <summary>
    /// GUI.depth orders this window against other dialogs; the overlay rect gives the window area
    /// and ConfirmWindow fills it.
    /// </summary>
    public void Draw()
    {
        GUI.depth = this.getDepth();
        GUI.Window(getDialogId(),
            overlayRect.GetRectAR(),
            new GUI.WindowFunction(ConfirmWindow),
            string.Empty, overlayStyle);
    }

    private void ConfirmWindow(int id)
    {
        Rect dialogRect = this.dialogRect.GetRectAR();
        GUI.BeginGroup(dialogRect);
        {
            Rect content = titleRect.GetRectAR();
            GUI.Label(content, title, titleStyle);

            content = containerRect.GetRectAR();
            GUI.Box(content, string.Empty, dialogStyle);
        }
        GUI.EndGroup();

        // Cancel only deactivates the dialog; Update then restores timeScale to 1 on its next
        // frame.
        if (GUI.Button(buttonARRect.GetRectAR(cancel), new GUIContent(cancelText, cancelTexture), buttonStyle))
        {
            setActive(false);
        }

        // An analytic is sent only for non-editable levels; time is unpaused here directly before
        // the main menu scene is reloaded with a queued menu.
        if (GUI.Button(buttonARRect.GetRectAR(menu), new GUIContent(menuText, menuTexture), buttonStyle))
        {
            if (!MenuManager.Instance.GetVariable<bool>("Editable"))
            {
                Valtelor.ValtelorAPI.SendAnalytic(Valtelor.AnalyticDefinedTags.Level_Quit, MenuManager.Instance.GetVariable<int>("LevelID"));
            }
            Time.timeScale = 1.0F;
            MenuManager.Instance.onBack();
            string levelScene = MenuManager.Instance.AppSettings.MainMenuScene;

            // With no active pack, the back stack is cleared and the game-selection menu is
            // queued. A packId of -2 queues CommunityMenu, -1 queues "SelectUserLevelMenu", and
            // any other pack queues "SelectLevelMenu" unless the active level is the pack's last.
            if (MenuManager.Instance.ActivePack != null)
            {
                if (MenuManager.Instance.ActivePack.packId == -2)
                {
                    MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.CommunityMenu;
                }
                else if (MenuManager.Instance.ActivePack.packId == -1)
                {
                    MenuManager.Instance["MenuToActivate"] = "SelectUserLevelMenu";
                }
                else
                {
                    // IndexOf gives -1 for a level not in the pack, which makes this 0. In a
                    // 5-level pack the level at index 4 gives 5, which is at least 5, so a second
                    // onBack runs and the pack-selection menu is queued.
                    int nextLevel = MenuManager.Instance.ActivePack.Levels.IndexOf(MenuManager.Instance.ActiveLevel) + 1;
                    if (nextLevel >= MenuManager.Instance.ActivePack.Levels.Count)
                    {
                        MenuManager.Instance.onBack();
                        MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectPackMenu;
                    }
                    else
                    {
                        MenuManager.Instance["MenuToActivate"] = "SelectLevelMenu";
                    }
                }
            }
            else
            {
                MenuManager.Instance.clearBackStack();
                MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectGameMenu;
            }

            Application.LoadLevel(levelScene);
            setActive(false);
        }

        if (GUI.Button(buttonARRect.GetRectAR(restart), new GUIContent(restartText, restartTexture), buttonStyle))
        {
            // Play is stopped only outside editor mode; the dialog closes either way.
            if (!initToolbar.isEditorMode())
            {
                initToolbar.StopPlay(true);
            }

            setActive(false);
        }

        // Unlike the menu button, this sends no analytic and calls no onBack, and it always queues
        // the game-selection menu.
        if (GUI.Button(buttonARRect.GetRectAR(mainMenu), new GUIContent(mainMenuText, mainMenuTexture), buttonStyle))
        {
            Time.timeScale = 1.0F;
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectGameMenu;
            Application.LoadLevel(MenuManager.Instance.AppSettings.MainMenuScene);
            setActive(false);
        }
    }

    public void showDialog(Dictionary<string, object> data)
    {
    }
}
