using UnityEngine;
using Valtelor;

/// <summary>
/// The level preview ("LevelPreviewMenu"): shows MenuManager.levelToPreview and its owner in the OwnerPreviewLayout beside it;
/// the action bar's buttons call Play, Comments and Flag.
/// </summary>
[RequireComponent(typeof(OwnerPreviewLayout))]
public class LevelPreviewExtension : MonoBehaviour
{
    private void OnEnable()
    {
        DefaultGameLevel level = MenuManager.Instance.levelToPreview;
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Level_Previewed, level.GameLevelId);

        // a level saved only on this device has no owner yet
        OwnerResponse owner = level.owner ?? new OwnerResponse();
        OwnerPreviewLayout ownerPreview = GetComponent<OwnerPreviewLayout>();
        ownerPreview.Owner = owner;
        ownerPreview.ownerWindow.layoutTitle = owner.display;
        ownerPreview.ownerPic.layoutImage = MenuManager.Instance.caches.GetAsset("ProfileImages", owner.profileImage).GetImage();
        ownerPreview.title.layoutTitle = level.LevelName;
        ownerPreview.description.layoutTitle = level.LevelDescription;
    }

    private void Play()
    {
        DefaultGameLevel level = MenuManager.Instance.levelToPreview;
        MenuManager.Instance.LevelId = level.GameLevelId;
        // a level saved only on this device has no id: LevelId 0 made it a new level, so it is handed over again
        MenuManager.Instance.levelToPreview = level;
        MenuManager.Instance["editorMode"] = false;
        MenuManager.Instance["Editable"] = MenuManager.Instance.profiles.currentProfile.savedPack.Levels.Contains(level);
        DialogManager.Instance.ShowLoadLevel(level.LevelName);
    }

    private void Comments()
    {
        MenuManager.Instance.ActivateMenu("CommentsMenu");
    }

    private void Flag()
    {
        DialogManager.Instance.ShowFlagDialog(FlagObjectType.GAME_LEVEL, MenuManager.Instance.levelToPreview.GameLevelId);
    }
}
