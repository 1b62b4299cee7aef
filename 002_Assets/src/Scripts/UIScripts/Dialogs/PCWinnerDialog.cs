/*
 * Shows the level-won dialog with Unity's immediate-mode GUI and handles its buttons. showDialog
 * attaches the callbacks found in its data dictionary to the button events, sets the depth and
 * calls setActive(true). That runs Init, which marks the level (and sometimes the pack) complete,
 * unlocks the next level, picks the title and taunt text, computes maxTickets and loads the winner
 * textures. Each Draw re-reads score and tickets, then opens a GUI.Window whose DrawWindow lays
 * out the panel and buttons. Button handlers fire and clear their event, often load a scene, and
 * call setActive(false), which resets text, flags and events and unloads the textures.
 */
#region

using System;
using System.Collections.Generic;
using Valtelor;
using UnityEngine;

#endregion

public class PCWinnerDialog : MonoBehaviour, IDialogRenderer
{
    /// <summary>
    /// overlayRect is the root of the layout. InitRects parents dialogRect, buttonRect and
    /// buttonLabelRect to it and every panel rect to dialogRect, so panel rects are placed inside
    /// the group that DrawWindow opens.
    /// </summary>
    public ARRect overlayRect;
    public ARRect dialogRect;
    public ARRect containerRect;
    public ARRect titleRect;
    public ARRect subtitleRect;
    public ARRect heroRect;
    public ARRect enemyRect;
    public ARRect scoreLabelRect;
    public ARRect scoreValueRect;
    public ARRect ticketLabelRect;
    public ARRect ticketValueRect;
    public ARRect buttonRect;
    public ARRect buttonLabelRect;

    /// <summary>
    /// Each position is passed to buttonRect.GetRectAR, so all buttons share buttonRect's size and
    /// parent and differ only in placement.
    /// </summary>
    public Vector2 nextButtonPos;
    public Vector2 playAgainButtonPos;
    public Vector2 mainMenuButtonPos;
    public Vector2 commentRateButtonPos;
    public Vector2 fB_ButtonPos;
    public Vector2 favoriteButtonPos;
    public Vector2 rewardsButtonPos;
    public Vector2 instantReplayButtonPos;

    /// <summary>
    /// When true, each button that is drawn also gets a text label at its matching label position
    /// through buttonLabelRect.
    /// </summary>
    public bool showButtonLabels;
    public Vector2 nextButtonLabelPos;
    public Vector2 playAgainButtonLabelPos;
    public Vector2 mainMenuButtonLabelPos;
    public Vector2 commentRateButtonLabelPos;
    public Vector2 fB_ButtonLabelPos;
    public Vector2 instantReplayButtonLabelPos;
    public Vector2 favoriteButtonLabelPos;
    public Vector2 rewardsButtonLabelPos;

    public Texture2D nextButtonTexture;
    public Texture2D playAgainButtonTexture;
    public Texture2D mainMenuButtonTexture;
    public Texture2D commentRateButtonTexture;
    public Texture2D fBButtonTexture;
    public Texture2D instantReplayButtonTexture;
    public Texture2D favoriteButtonTexture;
    /// <summary>
    /// Drawn on the favorite button while Favorited is false; favoriteButtonTexture takes its place
    /// once Favorited is set.
    /// </summary>
    public Texture2D notfavoriteButtonTexture;
    public Texture2D rewardsButtonTexture;

    /// <summary>
    /// Each event is filled from the showDialog data and set to null right after its button invokes
    /// it. setActive(false) clears all five.
    /// </summary>
    public event Action onNextLevelPressed;
    public event Action onPlayAgainPressed;
    public event Action onMainMenuPressed;
    public event Action onCommentRatePressed;
    public event Action onInstantReplayPressed;

    public bool ShowInstantReplay { get; set; }
    /// <summary>
    /// Static, so the value is shared by every instance. It makes DisplayNextLevel draw the
    /// next-level button even on the pack's last level, and closing the dialog resets it to false.
    /// </summary>
    public static bool ForceShowNextLevel { get; set; }

    private int packId;
    private int levelId;

    private GUIStyle imageStyle;
    private GUIStyle overlayStyle;
    private GUIStyle dialogStyle;
    private GUIStyle dialogTitleStyle;
    private GUIStyle winnerMessageStyle;
    private GUIStyle buttonStyle;
    private GUIStyle buttonRedStyle;
    private GUIStyle textLargeStyle;
    private GUIStyle textMediumStyle;
    private GUIStyle buttonRoundStyle;
    private GUIStyle textButtonLabelStyle;

    /// <summary>
    /// Init replaces this only when there is an active level; setActive(false) restores this
    /// default.
    /// </summary>
    private string titleDisplay = "Good job! ";

    private string additionalDisplay = string.Empty;

    public string OverallScore { get; set; }
    public long TicketsEarned { get; set; }
    public long PointsEarned { get; set; }
    /// <summary>
    /// Recomputed on every activation by Init, from the scoring type and the tickets flags on the
    /// level and its objects.
    /// </summary>
    public long maxTickets = 0;
    public string CurrentRank { get; set; }
    private ScoringType scoringType;
    private bool dialogActive;
    /// <summary>
    /// Copied into GUI.depth on each Draw; showDialog sets it to -5.
    /// </summary>
    private int depth;
    /// <summary>
    /// Assigned at the end of setActive and set true when the favorite button is clicked; it only
    /// picks which texture the favorite button shows.
    /// </summary>
    private bool Favorited { get; set; }

    /// <summary>
    /// Used as the window id for GUI.Window. Unity tells windows apart by id, so it must not clash
    /// with another window drawn at the same time.
    /// </summary>
    public int getDialogId()
    {
        return 212;
    }

    public bool isActive()
    {
        return dialogActive;
    }

    /// <summary>
    /// On open, Init runs first, then Favorited is taken from the level. On close, all per-showing
    /// state is reset so the next showDialog starts clean.
    /// </summary>
    public void setActive(bool active)
    {
        dialogActive = active;

        if (active)
        {
            // Init replaces this from the current profile straight away.
            CurrentRank = "unknown";
            Init();
        }
        else
        {
            ShowInstantReplay = false;
            this.titleDisplay = "Good job! ";
            this.additionalDisplay = string.Empty;
            ForceShowNextLevel = false;
            onPlayAgainPressed = null;
            onNextLevelPressed = null;
            onMainMenuPressed = null;
            onInstantReplayPressed = null;
            onCommentRatePressed = null;
            // Releases what Init's LoadLevelWinner call loaded for the level.
            TextureManager.Instance.UnloadLevelWinner();
        }
        // Both branches reach this line, so closing always leaves Favorited false, and opening
        // without an active level does too.
        Favorited = active && MenuManager.Instance.ActiveLevel != null && MenuManager.Instance.ActiveLevel.hasLiked;
    }

    public int getDepth()
    {
        return depth;
    }

    public void setDepth(int depth)
    {
        this.depth = depth;
    }

    private void OnEnable()
    {
    }

    private void Init()
    {
        InitRects();
        InitStyles();

        // PlayerPrefs.GetInt returns 0 when a key is missing, so a missing score or ticket count
        // shows as 0.
        PointsEarned = PlayerPrefs.GetInt("CurrentScore");
        TicketsEarned = PlayerPrefs.GetInt("TicketsEarned", 0);

        OverallScore = MenuManager.Instance.profiles.currentProfile.appInfo.points.ToString("0");
        CurrentRank = MenuManager.Instance.profiles.currentProfile.appInfo.rank;

        // With no active level the dialog keeps its default title and empty message and skips
        // completion, unlocking, tickets and texture loading.
        if (MenuManager.Instance.ActiveLevel == null)
        {
            return;
        }

        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Completed, MenuManager.Instance.LevelId);

        // The level is marked complete before the pack's completed count is read below.
        MenuManager.Instance.ActiveLevel.Completed = true;
        titleDisplay = "Good job! Play the next level!";
        additionalDisplay = "Argh!\nI'll get you next time!";
        if (MenuManager.Instance.ActivePack != null)
        {
            // Example: a 5-level pack with 4 levels completed, counting this one, leaves 1
            // remaining, so the next level is unlocked. With all 5 completed, 0 remain and the
            // pack is marked complete.
            int remainingLevelCount = MenuManager.Instance.ActivePack.Levels.Count - MenuManager.Instance.ActivePack.getLevelCompletedCount();
            int nextLevelIndex = MenuManager.Instance.ActivePack.Levels.IndexOf(MenuManager.Instance.ActiveLevel) + 1;

            if (remainingLevelCount <= 0)
            {
                MenuManager.Instance.ActivePack.completed = true;
                // The pack-completed title only appears when this level is last, e.g. index 4 in a
                // 5-level pack gives 5 == Count; otherwise the generic title stays.
                if (nextLevelIndex == MenuManager.Instance.ActivePack.Levels.Count)
                {
                    titleDisplay = "Good job! You've completed the pack!";
                    additionalDisplay = "Gaaahhhh!\nI can't believe you've defeated me!";
                }
            }
            else if (nextLevelIndex < MenuManager.Instance.ActivePack.Levels.Count && nextLevelIndex >= 0)
            {
                DefaultGameLevel nextLevel = MenuManager.Instance.ActivePack.Levels[nextLevelIndex];
                nextLevel.locked = false;
            }
        }
        // A level's own winner message overrides the taunt text, including the pack-completed one.
        if (!string.IsNullOrEmpty(MenuManager.Instance.ActiveLevel.WinnerMessage))
        {
            additionalDisplay = MenuManager.Instance.ActiveLevel.WinnerMessage;
        }

        scoringType = MenuManager.Instance.AppSettings.scoringType;
        maxTickets = 0;
        // Example: per-object scoring, a level flag that is off, 3 of 8 objects flagged and
        // AppSettings.maxTickets 10 give 30. With the level flag on, all 8 count and the result is
        // 80.
        if (scoringType == ScoringType.GAME_OBJECT)
        {
            int numEntities = 0;
            if(MenuManager.Instance.ActiveLevel.allocateTickets)
                numEntities = MenuManager.Instance.ActiveLevel.GameObjects.Count;
            else
            {
                foreach(DefaultGameLevelObject g in MenuManager.Instance.ActiveLevel.GameObjects)
                {
                    if(g.allocateTickets)
                        numEntities++;
                }
            }

            maxTickets = numEntities * MenuManager.Instance.AppSettings.maxTickets;
        }
        else
        {
            // For other scoring types the level flag alone decides between the single app-wide
            // maximum and 0.
            if(MenuManager.Instance.ActiveLevel.allocateTickets)
                maxTickets = MenuManager.Instance.AppSettings.maxTickets;
        }

        TextureManager.Instance.LoadLevelWinner(MenuManager.Instance.ActiveLevel);
    }

    /// <summary>
    /// Runs on every activation and only rebuilds the parent chain; sizes and offsets come from the
    /// rects' own settings.
    /// </summary>
    private void InitRects()
    {
        dialogRect.parent = overlayRect;
        titleRect.parent = dialogRect;
        containerRect.parent = dialogRect;
        subtitleRect.parent = dialogRect;
        heroRect.parent = dialogRect;
        enemyRect.parent = dialogRect;
        scoreLabelRect.parent = dialogRect;
        scoreValueRect.parent = dialogRect;
        ticketLabelRect.parent = dialogRect;
        ticketValueRect.parent = dialogRect;

        buttonRect.parent = overlayRect;
        buttonLabelRect.parent = overlayRect;
    }

    /// <summary>
    /// Each style is copied with new GUIStyle, so changes such as the title alignment and the
    /// large-text color apply only here and leave the shared dialog skin untouched.
    /// </summary>
    private void InitStyles()
    {
        imageStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("Image"));

        overlayStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("Overlay"));

        dialogStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("WinnerDialog"));

        dialogTitleStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("SecondaryTextMedium"));
        dialogTitleStyle.alignment = TextAnchor.UpperCenter;

        winnerMessageStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("CharacterTalk"));

        buttonStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("WinnerDialogButton"));
        buttonRedStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("RedButton"));

        textLargeStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("SecondaryTextLarge"));
        textLargeStyle.normal.textColor = new Color(0.4117f, 0.6667f, 0.7255f);

        textMediumStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("SecondaryTextMedium"));
        textButtonLabelStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("SecondaryTextSmall"));

        buttonRoundStyle = new GUIStyle(DialogManager.Instance.dialogSkin.FindStyle("RoundButton"));
    }

    /// <summary>
    /// Values are re-read on every call, so changes made after the dialog opened still appear.
    /// </summary>
    public void Draw()
    {
        PointsEarned = PlayerPrefs.GetInt("CurrentScore");
        TicketsEarned = PlayerPrefs.GetInt("TicketsEarned", 0);

        OverallScore = MenuManager.Instance.profiles.currentProfile.appInfo.points.ToString("0");
        CurrentRank = MenuManager.Instance.profiles.currentProfile.appInfo.rank;

        // Among GUI behaviours, a lower GUI.depth is drawn on top, so the -5 from showDialog
        // places this above depth-0 GUI.
        GUI.depth = this.getDepth();

        // The window spans the whole overlay with an empty title; its contents come from
        // DrawWindow.
        GUI.Window(getDialogId(),
            overlayRect.GetRectAR(),
            new GUI.WindowFunction(DrawWindow),
            string.Empty, overlayStyle);
    }

    /// <summary>
    /// The local dialogRect shadows the field. Inside the group, coordinates are relative to the
    /// dialog's corner; buttons drawn after EndGroup use the window's coordinates.
    /// </summary>
    private void DrawWindow(int id)
    {
        Rect dialogRect = this.dialogRect.GetRectAR();
        GUI.BeginGroup(dialogRect);
        {
            Rect content = titleRect.GetRectAR();
            GUI.Label(content, titleDisplay, dialogTitleStyle);

            content = containerRect.GetRectAR();
            GUI.Box(content, string.Empty, dialogStyle);

            content = heroRect.GetRectAR();
            GUI.Label(content, TextureManager.Instance.hero, imageStyle);

            content = subtitleRect.GetRectAR();
            GUI.Label(content, additionalDisplay, winnerMessageStyle);

            content = enemyRect.GetRectAR();
            GUI.Label(content, TextureManager.Instance.enemy, imageStyle);

            // Drawn inside the group because the score and ticket rects are parented to
            // dialogRect.
            DisplayStats();
        }
        GUI.EndGroup();

        // Buttons are drawn one after another. A handler that closes the dialog does not stop the
        // buttons after it from being drawn in the same pass.
        DisplayFBShare();
        DisplayNextLevel();
        DisplayPlayAgain();
        DisplayMainMenu();
        DisplayCommentRate();
        DisplayFavorite();
        DisplayRewards();
        DisplayInstantReplay();
    }

    private void DisplayFBShare()
    {
        if (GUI.Button(buttonRect.GetRectAR(fB_ButtonPos), fBButtonTexture, buttonStyle))
        {
            FBShare();
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(fB_ButtonLabelPos), "share", textButtonLabelStyle);
        }
    }

    /// <summary>
    /// Shares the active level, using authorOverride instead of Author when it is non-empty and
    /// putting the container's prefix before the description. With no active level nothing is
    /// shared.
    /// </summary>
    private void FBShare()
    {
        DefaultGameLevel level = MenuManager.Instance.ActiveLevel;
        if (level == null)
        {
            return;
        }
        string thumbURL = level.image.thumbnailURL;
        int levelId = level.GameLevelId;
        string title = level.LevelName;
        string author = level.Author;
        if (!string.IsNullOrEmpty(level.authorOverride))
        {
            author = level.authorOverride;
        }
        string description = FacebookContainer.Instance.prependDescription + level.LevelDescription;

        FacebookContainer.Instance.performShareLevelToWall(levelId, thumbURL, title, author, description);
    }

    private void DisplayStats()
    {
        string tempText = string.Empty;

        tempText = string.Format("Total Score:");
        GUI.Label(scoreLabelRect.GetRectAR(), tempText, textMediumStyle);
        tempText = PointsEarned.ToString();
        GUI.Label(scoreValueRect.GetRectAR(), tempText, textLargeStyle);
        // The ticket label comes from the app's currency name, lowercased, with a colon; e.g.
        // "Tickets" becomes "tickets:".
        tempText = (string.Format("{0}:", MenuManager.Instance.AppSettings.TicketCurrencyString.ToLower()));
        GUI.Label(ticketLabelRect.GetRectAR(), tempText, textMediumStyle);
        tempText = TicketsEarned.ToString();
        GUI.Label(ticketValueRect.GetRectAR(), tempText, textLargeStyle);
    }

    /// <summary>
    /// A pack with a level after this one, or ForceShowNextLevel, gives a next-level button. On the
    /// last level otherwise, the pack's position in the profile picks a story scene instead.
    /// </summary>
    private void DisplayNextLevel()
    {
        if (MenuManager.Instance.ActivePack == null)
        {
            return;
        }

        int nextLevelIndex = MenuManager.Instance.ActivePack.Levels.IndexOf(MenuManager.Instance.ActiveLevel) + 1;
        int maxLevels = MenuManager.Instance.ActivePack.Levels.Count;

        if (nextLevelIndex < maxLevels || ForceShowNextLevel)
        {
            if (GUI.Button(buttonRect.GetRectAR(nextButtonPos), nextButtonTexture, buttonRedStyle))
            {
                int nextIndex = MenuManager.Instance.ActivePack.Levels.IndexOf(MenuManager.Instance.ActiveLevel) + 1;
                // On the last level with ForceShowNextLevel set, the index is out of range,
                // LevelId stays unchanged, and the game scene loads the same level again.
                if (nextIndex < maxLevels)
                {
                    MenuManager.Instance.LevelId = MenuManager.Instance.ActivePack.Levels[nextIndex].GameLevelId;
                }

                if (onNextLevelPressed != null)
                {
                    onNextLevelPressed();
                }
                // The event is cleared after one invocation so a later click cannot run the same
                // callback twice.
                onNextLevelPressed = null;

                Application.LoadLevel(MenuManager.Instance.AppSettings.GameScene);
                setActive(false);
            }
            if (showButtonLabels)
            {
                GUI.Label(buttonLabelRect.GetRectAR(nextButtonLabelPos), "next level", textButtonLabelStyle);
            }
        }
        else if (nextLevelIndex >= MenuManager.Instance.ActivePack.Levels.Count)
        {
            // Pack position chooses the story: 1–3 use CompletedPackStory, 4 FinalPackStory and 5
            // CompletedGameStory. Position 0, a pack not in the profile (-1), or anything above 5
            // shows no button.
            int currentPackIndex = MenuManager.Instance.profiles.currentProfile.packs.IndexOf(MenuManager.Instance.ActivePack);
            string storyScene = string.Empty;
            if (currentPackIndex >= 1 && currentPackIndex <= 5)
            {
                if (currentPackIndex <= 3)
                {
                    storyScene = "CompletedPackStory";
                }
                else if (currentPackIndex == 4)
                {
                    storyScene = "FinalPackStory";
                }
                else if (currentPackIndex == 5)
                {
                    storyScene = "CompletedGameStory";
                }
                //next pack
                if (GUI.Button(buttonRect.GetRectAR(nextButtonPos), nextButtonTexture, buttonRedStyle))
                {
                    // The story name is stored in MenuManager under StoryToActivate before the
                    // story scene loads.
                    MenuManager.Instance.onBack();
                    MenuManager.Instance["StoryToActivate"] = storyScene;
                    Application.LoadLevel(MenuManager.Instance.AppSettings.StoryScene);
                    setActive(false);
                }
                if (showButtonLabels)
                {
                    GUI.Label(buttonLabelRect.GetRectAR(nextButtonLabelPos), "next level", textButtonLabelStyle);
                }
            }
        }
    }

    /// <summary>
    /// Play again loads no scene here. The callback and a LevelPlayed message carrying the current
    /// level id, sent to this GameObject's components, must handle the restart; DontRequireReceiver
    /// lets the message go unanswered.
    /// </summary>
    private void DisplayPlayAgain()
    {
        if (GUI.Button(buttonRect.GetRectAR(playAgainButtonPos), playAgainButtonTexture, buttonRoundStyle))
        {
            if (onPlayAgainPressed != null)
            {
                onPlayAgainPressed();
            }
            onPlayAgainPressed = null;
            gameObject.SendMessage("LevelPlayed", MenuManager.Instance.LevelId, SendMessageOptions.DontRequireReceiver);
            setActive(false);
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(playAgainButtonLabelPos), "play again", textButtonLabelStyle);
        }
    }

    /// <summary>
    /// The scene name is read after onBack and before the back stack is cleared, then the menu to
    /// open is stored under MenuToActivate before the main-menu scene loads.
    /// </summary>
    private void DisplayMainMenu()
    {
        if (GUI.Button(buttonRect.GetRectAR(mainMenuButtonPos), mainMenuButtonTexture, buttonRoundStyle))
        {
            if (onMainMenuPressed != null)
            {
                onMainMenuPressed();
            }
            onMainMenuPressed = null;
            MenuManager.Instance.onBack();
            string levelScene = MenuManager.Instance.AppSettings.MainMenuScene;
            MenuManager.Instance.clearBackStack();
            MenuManager.Instance["MenuToActivate"] = MenuManager.Instance.SelectGameMenu;
            Application.LoadLevel(levelScene);
            setActive(false);
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(mainMenuButtonLabelPos), "menu", textButtonLabelStyle);
        }
    }

    /// <summary>
    /// Opens the rating dialog on top and leaves this dialog active.
    /// </summary>
    private void DisplayCommentRate()
    {
        if (GUI.Button(buttonRect.GetRectAR(commentRateButtonPos), commentRateButtonTexture, buttonRoundStyle))
        {
            if (onCommentRatePressed != null)
            {
                onCommentRatePressed();
            }
            onCommentRatePressed = null;
            DialogManager.Instance.ShowDialog<RateDialog>(-10);
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(commentRateButtonLabelPos), "comment", textButtonLabelStyle);
        }
    }

    private void DisplayFavorite()
    {
        // Every click sends a like request, even when the level is already favorited. The texture
        // switches at once, without waiting for a reply.
        if (GUI.Button(buttonRect.GetRectAR(favoriteButtonPos), Favorited ? favoriteButtonTexture : notfavoriteButtonTexture, buttonRoundStyle))
        {
            Favorited = true;
            FavoriteLevel();
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(favoriteButtonLabelPos), "favorite", textButtonLabelStyle);
        }
    }

    /// <summary>
    /// The button shows only for a mission that has rewards and is either completed or has invite
    /// status COMPLETED; clicking it only shows an alert.
    /// </summary>
    private void DisplayRewards()
    {
        DefaultMission mission = MenuManager.Instance.ActiveMission;
        if (mission != null && mission.rewards.Count > 0)
        {
            if (mission.completed || mission.InviteStatus == MissionInviteStatus.COMPLETED)
            {
                if (GUI.Button(buttonRect.GetRectAR(rewardsButtonPos), rewardsButtonTexture, buttonStyle))
                {
                    DialogManager.Instance.ShowAlert("Congratulations!",
                                                     "Open the Valtelor app, login with your credentials, go to your profile, and select \"Rewards\" to view your reward!");
                }
                if (showButtonLabels)
                {
                    GUI.Label(buttonLabelRect.GetRectAR(rewardsButtonLabelPos), "view rewards", textButtonLabelStyle);
                }
            }
        }
    }

    /// <summary>
    /// Hidden unless showDialog received showInstantReplay as true; a click fires the callback and
    /// closes the dialog.
    /// </summary>
    private void DisplayInstantReplay()
    {
        if (!ShowInstantReplay)
        {
            return;
        }
        if (GUI.Button(buttonRect.GetRectAR(instantReplayButtonPos), instantReplayButtonTexture, buttonRoundStyle))
        {
            if (onInstantReplayPressed != null)
            {
                onInstantReplayPressed();
            }
            onInstantReplayPressed = null;
            setActive(false);
        }
        if (showButtonLabels)
        {
            GUI.Label(buttonLabelRect.GetRectAR(instantReplayButtonLabelPos), "instant replay", textButtonLabelStyle);
        }
    }

    /// <summary>
    /// The like and the analytic both use MenuManager's LevelId; hasLiked is set locally straight
    /// away so a reopened dialog starts favorited.
    /// </summary>
    private void FavoriteLevel()
    {
        LikePostRequest request = new LikePostRequest();
        request.LikableType = FlagObjectType.GAME_LEVEL;
        request.LikableId = MenuManager.Instance.LevelId;
        request.Like = true;
        APIHandler.Instance.MakeAPIRequest(request);
        if (MenuManager.Instance.ActiveLevel != null)
        {
            MenuManager.Instance.ActiveLevel.hasLiked = true;
        }
        AnalyticDefinedTags tag = AnalyticDefinedTags.Level_Liked;
        ValtelorAPI.SendAnalytic(tag, MenuManager.Instance.LevelId);
    }

    /// <summary>
    /// TryGetValue writes null when a key is missing, so the starting value of each local is always
    /// replaced.
    /// </summary>
    public void showDialog(Dictionary<string, object> data)
    {
        object showInstantReplay = false;
        data.TryGetValue("showInstantReplay", out showInstantReplay);

        object onMain = null;
        data.TryGetValue("onMainMenu", out onMain);

        object onPlayAgain = null;
        data.TryGetValue("onPlayAgain", out onPlayAgain);

        object onNext = null;
        data.TryGetValue("onNextLevel", out onNext);

        object onCommentRate = null;
        data.TryGetValue("onCommentRate", out onCommentRate);

        object onInstantReplay = null;
        data.TryGetValue("onInstantReplay", out onInstantReplay);

        // A missing key or a value that is not a bool leaves instant replay hidden.
        this.ShowInstantReplay = showInstantReplay is bool && (bool) showInstantReplay;

        // `as Action` gives null for any other delegate type, and adding null to an event does
        // nothing, so such values are ignored.
        if (onMain != null)
        {
            onMainMenuPressed += onMain as Action;
        }

        if (onPlayAgain != null)
        {
            onPlayAgainPressed += onPlayAgain as Action;
        }

        if (onNext != null)
        {
            onNextLevelPressed += onNext as Action;
        }

        if (onCommentRate != null)
        {
             onCommentRatePressed += onCommentRate as Action;
        }

        // The instant-replay callback is attached only when the button will actually be shown.
        if(this.ShowInstantReplay && onInstantReplay != null)
        {
            onInstantReplayPressed += onInstantReplay as Action;
        }

        // Depth and callbacks are set before setActive(true), so the first Draw already has them.
        this.setDepth(-5);
        this.setActive(true);
    }
}
