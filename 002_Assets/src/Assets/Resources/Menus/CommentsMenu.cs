/*
 * Shows the comments of the level being previewed as a scrolling list, with a message when there
 * are none. OnEnable copies the level's comments into a static list and sends a viewed analytic.
 * Start adds ShowResults to the viewer's list rendering, and OnGUI draws the container window
 * whose content is that viewer. Tapping an entry opens the commenter's profile when the viewer
 * reports it as selected, and the back button returns to the level preview menu.
 */
using System.Collections.Generic;
using Valtelor;
using UnityEngine;

public class CommentsMenu : MonoBehaviour
{
    public Vector2 backButtonPosition;
    public ARRect windowRect;
    public ARRect bannerARRect;
    public ARRect navButtonARRect;
    public ARRect containerARRect;
    private ARRect dummycontainerARRect;
    public ARRect scrollARRect;
    public ARRect scrollAreaARRect;
    public ARRect profileImageARRect;

    public ScrollViewer viewer;
    public GUIStyle levelTitleStyle;
    public GUIStyle levelSubtitleStyle;
    public GUIStyle levelButtonStyle;

    private GUIStyle scrollViewDividerStyle;

    public Texture2D playTexture;
    public Texture2D dividerTexture;
    public Texture2D levelSeparator;

    /// <summary>
    /// Static, so every instance shares this list; OnEnable clears and refills it on each enable.
    /// </summary>
    static List<Comment> searchResults = new List<Comment>();

    private Vector2 scrollPosition;

    public Comment[] results;

    public Texture2D defaultDisplayImage;

    public Texture2D thumbsUp;
    public Texture2D thumbsDown;

    // Use this for initialization
    void Awake()
    {
        // Starts disabled so nothing draws until the menu is activated.
        enabled = false;
    }

    void Start()
    {
        // Chains the rects so the viewer's scroll rect sits under the container and the item rect
        // sits under the scroll rect. ShowResults is added to the viewer's onRenderList.
        viewer.scrollARRect.parent = containerARRect;
        scrollARRect.parent = viewer.scrollARRect;
        viewer.onRenderList += ShowResults;

        // A copy of the skin's ScrollViewItem style, used for the empty button laid over each
        // comment.
        scrollViewDividerStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));
    }

    void OnEnable()
    {
        searchResults.Clear();

        // Comments
        if (MenuManager.Instance.levelToPreview != null)
        {
            if (MenuManager.Instance.levelToPreview.comments != null)
            {
                results = MenuManager.Instance.levelToPreview.comments;
            }
            else
            {
                results = new Comment[0];
            }
        }
        else
        {
            results = new Comment[0];
        }

        searchResults.AddRange(results);
        // The viewed analytic is sent only when a level is set, and it carries that level's id.
        if (MenuManager.Instance.levelToPreview != null)
        {
            ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Comments_Viewed, MenuManager.Instance.levelToPreview.gameLevelId);
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Passes the per-frame update on to the scroll viewer.
        viewer.Update();
    }

    void OnGUI()
    {
        GUI.skin = MenuManager.Instance.menuSkin;

        GUI.depth = 0;
        GUI.Window(0, bannerARRect.GetRectAR(), BannerWindow, "Comments", GUI.skin.FindStyle("BannerWindow"));

        // The container window takes its rect from a new duplicate of containerARRect, made on
        // each GUI pass.
        dummycontainerARRect = containerARRect.Duplicate();
        Rect buff = dummycontainerARRect.GetRectAR();
        
        GUI.Window(1, buff, ContainerWindow, string.Empty, GUI.skin.FindStyle("ContainerWindow"));
        GUI.Window(1000, windowRect.GetRectAR(), BackgroundWindow, string.Empty, MenuManager.Instance.menuSkin.FindStyle("Background"));
    }

    void BackgroundWindow(int id)
    {
        GUI.depth--;
        GUI.BringWindowToBack(id);
    }

    void BannerWindow(int id)
    {
        GUI.depth--;       
        GUIStyle buttonStyle = GUI.skin.FindStyle("NavButton");
        if (GUI.Button(navButtonARRect.GetRectAR(backButtonPosition), "back", buttonStyle))
        {
            DialogManager.Instance.HideDialog("LoadingDialog");
            MenuManager.Instance.onBack();
            // After onBack, the preview menu is also activated by name.
            MenuManager.Instance.ActivateMenu("LevelPreviewMenu");
        }
    }

    void ContainerWindow(int id)
    {
        GUI.depth--;
        viewer.Render();
    }

    private void ShowZeroState()
    {
        var zeroStateText = "There are no comments.\nBe the first to give a piece of your mind!";
        var zeroStyle = MenuManager.Instance.menuSkin.FindStyle("MiddleCenterText");

        // Flexible space on both sides of both groups centres the message in the scroll area.
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(zeroStateText, zeroStyle);
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }

    private void ShowResults()
    {
        var titleStyle = GUI.skin.FindStyle("Subtitle");
        var profCellStyle = GUI.skin.FindStyle("Image");
        var rightStyle = GUI.skin.FindStyle("RightAlignedText");

        if (searchResults.Count == 0)
        {
            ShowZeroState();
            return;
        }

        var profileImageSize = profileImageARRect.GetRectAR();

        // For a profile image 100 wide, the outer gaps and edge gaps are 10 and the gaps around
        // the text are about 16.7.
        foreach (var l in searchResults)
        {
            // Comment text is URL-unescaped before it is shown.
            var commentText = WWW.UnEscapeURL(l.comment);

            // Padding
            GUILayout.Space(profileImageSize.width / 10);

            GUILayout.BeginVertical();

            // Profile Image
            GUILayout.BeginHorizontal(GUILayout.MaxWidth(scrollARRect.GetRectAR().width));

            // Looks up the commenter's image in the ProfileImages cache by the owner's
            // profileImage value.
            Valtelor.ImageAsset profileImage = MenuManager.Instance.caches.GetAsset("ProfileImages", l.owner.profileImage);

            //padding before
            GUILayout.Space(profileImageSize.width / 10);

            GUILayout.Label(profileImage.GetImage(), profCellStyle, GUILayout.Width(profileImageSize.width),
                GUILayout.Height(profileImageSize.height));

            GUILayout.Space(profileImageSize.width / 6);

            // Label equal to its name and comment
            GUILayout.Label(string.Format("{0}: {1}", l.owner.display, commentText), titleStyle);

            GUILayout.Space(profileImageSize.width / 6);

            // date created
            GUILayout.Label(l.createdDate.ToString(), rightStyle);

            // padding after
            GUILayout.Space(profileImageSize.width / 10);
            
            GUILayout.EndHorizontal();

            // padding before divider
            GUILayout.Space(profileImageSize.width / 10);
            GUILayout.Label(levelSeparator, GUIStyle.none, GUILayout.MaxWidth(scrollARRect.GetRectAR().width));

            GUILayout.EndVertical();

            // GetLastRect after EndVertical gives the rectangle of the whole entry, so the empty
            // button below covers the image, text, date and divider.
            var last = GUILayoutUtility.GetLastRect();

            // scroll wrapper
            if (GUI.Button(last, string.Empty, scrollViewDividerStyle))
            {
                //If the scroll viewer's not scrolling...
                if (viewer.selected)
                {
                    GoToUserProfile(l);
                }
            }
        }
    }

    void GoToUserProfile(Comment comment)
    {
        // Sets the DeleteSearchCache flag and stores the commenter's account id as a string before
        // opening the user profile menu.
        MenuManager.Instance["DeleteSearchCache"] = true;
        MenuManager.Instance.userProfileId = comment.owner.accountId.ToString();
        MenuManager.Instance.ActivateMenu(MenuManager.Instance.UserProfileMenu, true);
    }
}
