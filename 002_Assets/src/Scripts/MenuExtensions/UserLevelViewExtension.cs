/*
 * Keeps fetching and showing apart. OnEnable asks the server for the saved levels and lets
 * AppDataHelper parse them, while Update rebuilds the visible list every frame from the current
 * profile's savedPack, so whatever savedPack holds at that moment is what gets listed. The scroll
 * viewer drives drawing through the two callbacks Start installs: RenderLevelsBegin once per pass,
 * then RenderLevels. Those calls share the row rects and the filtered levels list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Valtelor;

/// <summary>
/// My levels ("SelectUserLevelMenu"): the levels of the user's saved pack, fetched again on enable, in the ScrollViewWindowLayout
/// beside it and filtered by its LocalSearchBarLayout. A row opens the level preview; the banner's button calls NewLevel.
/// </summary>
[RequireComponent(typeof(ScrollViewWindowLayout))]
public class UserLevelViewExtension : MonoBehaviour
{
    private ScrollViewWindowLayout scrollViewWindow;
    private LocalSearchBarLayout search;

    /// <summary>
    /// Start parents these: the row to the scroll view's rect, and the name and description to the
    /// row.
    /// </summary>
    public ARRect rect_Row;
    public ARRect rect_Row_Name;
    public ARRect rect_Row_Description;
    /// <summary>
    /// Working copies, reset from the ARRects at the start of each pass and moved down one row per
    /// level.
    /// </summary>
    private Rect rowRect;
    private Rect nameRect;
    private Rect descriptionRect;

    private GUIStyle nameStyle;
    private GUIStyle rowStyle;

    private List<DefaultGameLevel> levels = new List<DefaultGameLevel>();

    private void Start()
    {
        scrollViewWindow = GetComponent<ScrollViewWindowLayout>();
        search = GetComponent<LocalSearchBarLayout>();

        scrollViewWindow.scrollViewer.OnRenderListBegin = RenderLevelsBegin;
        scrollViewWindow.scrollViewer.OnRenderList = RenderLevels;

        rect_Row.parent = scrollViewWindow.scrollViewer.layoutRect;
        rect_Row_Name.parent = rect_Row;
        rect_Row_Description.parent = rect_Row;

        // Copied with new GUIStyle so that setting the alignment does not change the skin's shared
        // style.
        nameStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("SecondaryTextSmall"));
        nameStyle.alignment = TextAnchor.UpperLeft;
        rowStyle = new GUIStyle(MenuManager.Instance.menuSkin.FindStyle("ScrollViewItem"));

        search.searchBar.MaxCharacters = 20;
    }

    private void OnEnable()
    {
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.MyLevels_Viewed);
        GetLevels();
    }

    private void OnDisable()
    {
        // Hides the loading dialog in case the menu is left while GetLevels is still running.
        DialogManager.Instance.HideDialog<LoadingDialog>();
    }

    private void Update()
    {
        // A level matches when the search string occurs anywhere in its name, ignoring case. For
        // example, "cas" matches "Castle" and "OLD CASE", and an empty search matches every level
        // because IndexOf returns 0 for it.
        levels.Clear();
        foreach (DefaultGameLevel level in MenuManager.Instance.profiles.currentProfile.savedPack.Levels)
        {
            if (level.LevelName.IndexOf(search.SearchString, StringComparison.OrdinalIgnoreCase) >= 0)
                levels.Add(level);
        }
    }

    private void GetLevels()
    {
        AppDataRequest request = new AppDataRequest();
        request.AddResponseGroups(ResponseGroup.MISSION_DEFAULT_LEVELS_SAVED);
        request.ExternalData = new APILoadingData(true, true, true, "finding my levels...");
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += delegate(APIRequest obj)
        {
            AppResponse response = obj.GetResponse<AppResponse>();
            // A missing or invalid response gets the same connection alert, and the list keeps
            // showing the levels already in savedPack.
            if (response != null && response.valid)
            {
                AppDataHelper dataHelper = new AppDataHelper();
                dataHelper.ParseAppResponse(response);
            }
            else
                DialogManager.Instance.ShowAlert("Couldn't connect to server. Please try again later");
        };
        APIHandler.Instance.MakeAPIRequest(request);
    }

    public void RenderLevelsBegin()
    {
        rowRect = rect_Row.GetRectAR();
        nameRect = rect_Row_Name.GetRectAR();
        descriptionRect = rect_Row_Description.GetRectAR();

        // The content is as tall as all the filtered rows: 5 levels with a row height of 80 give
        // 400.
        scrollViewWindow.scrollViewer.viewer.scrollViewARRect = new Rect(0, 0, rowRect.width, levels.Count * rowRect.height);
    }

    public void RenderLevels()
    {
        foreach (DefaultGameLevel level in levels)
        {
            // A click opens the preview only when the viewer also reports selected.
            if (GUI.Button(rowRect, string.Empty, rowStyle) && scrollViewWindow.scrollViewer.viewer.selected)
                LevelPreview(level);

            GUI.Label(nameRect, level.LevelName, nameStyle);
            GUI.Label(descriptionRect, level.LevelDescription, nameStyle);

            rowRect.y += rowRect.height;
            // The name and description move by the row height, not their own, so they keep their
            // place inside each row.
            nameRect.y += rowRect.height;
            descriptionRect.y += rowRect.height;
        }
    }

    private void LevelPreview(DefaultGameLevel level)
    {
        MenuManager.Instance.SetToDefaultMission();
        // Pack -1 is the user's savedPack, which UserProfile.getGamePackById returns for that id.
        MenuManager.Instance.PackId = -1;
        MenuManager.Instance.LevelId = level.GameLevelId;
        MenuManager.Instance.levelToPreview = level;
        MenuManager.Instance.ActivateMenu("LevelPreviewMenu");
    }

    // a new, empty level in the editor
    private void NewLevel()
    {
        MenuManager.Instance.SetToDefaultMission();
        MenuManager.Instance.PackId = -1;
        MenuManager.Instance.LevelId = 0;
        MenuManager.Instance.levelToPreview = new DefaultGameLevel();
        // empty: PublishDialog uploads the screenshot into it
        MenuManager.Instance.levelToPreview.image = new AssetData();
        MenuManager.Instance.ActivateMenu("UserLevelObjectsMenu", false);
    }
}
