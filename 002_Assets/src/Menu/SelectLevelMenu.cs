/*
 * Shows the active pack's levels as a grid under a banner with the pack title and a back button.
 * Unlocked levels appear as numbered buttons and locked ones as a lock image. Picking an unlocked
 * level stores the pack id, level id and level in the menu manager, disables this menu and opens
 * the level preview; picking a locked one does nothing.
 */
using UnityEngine;

using Valtelor;


public class SelectLevelMenu : MonoBehaviour
{

    public ARRect windowRect;
    public ARRect bannerARRect;
    public ARRect backButtonARRect;
    public ARRect containerARRect;
    public ARRect buttonsARRect;

    private Rect dummyContainer;
    private Rect dummy;

    public int buttonsPerRow;
    public Texture2D lockTexture;

    int selGridInt;

    DefaultGamePack currentPack;

    int levelsCompleted;
    GUIStyle containerWindowStyle;
    GUIStyle navButtonStyle;
    GUIStyle bannerWindowStyle;
    GUIStyle levelButtonStyle;

    private void Awake()
    {

        // Starts disabled; -1 means no grid cell is selected.
        enabled = false;

        selGridInt = -1;

    }

    void Start()
    {

        containerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("ContainerWindow");
        levelButtonStyle = MenuManager.Instance.menuSkin.FindStyle("LevelButton");
        navButtonStyle = MenuManager.Instance.menuSkin.FindStyle("NavButton");
        bannerWindowStyle = MenuManager.Instance.menuSkin.FindStyle("BannerWindow");

    }

    void OnEnable()
    {

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Levels_Viewed);

    }

    void Back()
    {

        if (enabled)
        {
            Debug.Log("Back from SelectLevelMenu.cs");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;
        // Window 1 is the banner and window 2 the level grid; window 1000 is the background, which
        // pushes itself behind them.
        GUI.depth = 0;

        GUI.Window(1, bannerARRect.GetRectAR(), BannerWindow, MenuManager.Instance.ActivePack.title, bannerWindowStyle);

        dummyContainer = containerARRect.GetRectAR();

        GUI.Window(2, dummyContainer, ContainerWindow, string.Empty, containerWindowStyle);

        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));

    }

    private void BackgroundWindow(int id)
    {
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        if (GUI.Button(backButtonARRect.GetRectAR(), "back", navButtonStyle))
        {
            // Leaves through the menu manager's back handling.
            MenuManager.Instance.onBack();
        }
    }

    void ContainerWindow(int id)
    {

        int levelCount = MenuManager.Instance.ActivePack.Levels.Count;
        DefaultGameLevel loopLevel;

        GUIContent[] content = new GUIContent[levelCount];

        for (int i = 0; i < levelCount; i++)
        {

            loopLevel = MenuManager.Instance.ActivePack.Levels[i];
            int number = i + 1;
            if (!loopLevel.Locked)
            {
                content[i] = new GUIContent(number.ToString());
            }
            else
            {
                content[i] = new GUIContent(lockTexture);
            }
        }

        // Rounds rows up, so 10 levels at 4 per row give 3 rows.
        int rowCount = Mathf.CeilToInt((float)levelCount / (float)buttonsPerRow);

        Rect selectionArea = buttonsARRect.GetRectAR();

        // buttonsARRect gives one cell's size, which is scaled up to the whole grid. A cell of
        // 50x40 with 4 per row and 3 rows gives 200x110 after the 10-pixel trim, and one row loses
        // another 5. The x is then moved left by half the width so it marks the grid's centre.
        selectionArea.width = selectionArea.width * buttonsPerRow;
        selectionArea.height = selectionArea.height * rowCount - 10;

        if (rowCount == 1)
            selectionArea.height -= 5;

        selectionArea.x = selectionArea.x - (selectionArea.width / 2);
        selectionArea.y = 20;

        selGridInt = GUI.SelectionGrid(selectionArea, selGridInt, content, buttonsPerRow, levelButtonStyle);

        // A locked choice leaves selGridInt set, so it is checked again on each pass until another
        // cell is picked.
        if (selGridInt >= 0)
        {

            loopLevel = MenuManager.Instance.ActivePack.Levels[selGridInt];
            if (!loopLevel.Locked)
            {
                // Resets the selection and disables this menu before saving the choice and
                // switching to the preview.
                selGridInt = -1;
                enabled = false;

                MenuManager.Instance.PackId = MenuManager.Instance.ActivePack.packId;
                MenuManager.Instance.LevelId = loopLevel.GameLevelId;
                MenuManager.Instance.levelToPreview = loopLevel;

                MenuManager.Instance.ActivateMenu("LevelPreviewMenu", true, null);
            }
        }
    }

}
