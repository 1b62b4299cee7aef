/*
 * Fills the preview from MenuManager.ActiveMission each time the object is enabled. The rest goes
 * through the server: Play only sends a status request, and MissionActivated, its completion
 * callback, does the navigation once the response has been checked and parsed. The request's begin
 * and end events show and hide the loading dialog, so neither method touches it directly.
 */
using UnityEngine;
using Valtelor;

/// <summary>
/// The mission preview ("MissionPreviewMenu"): shows MenuManager.ActiveMission in the OwnerPreviewLayout beside it.
/// The action bar's Play makes it the active mission, then shows the levels of its pack; Share opens ShareMissionMenu.
/// </summary>
[RequireComponent(typeof(OwnerPreviewLayout))]
public class MissionPreviewExtension : MonoBehaviour
{
    private void OnEnable()
    {
        DefaultMission mission = MenuManager.Instance.ActiveMission;
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Previewed, mission.missionId);
        OwnerPreviewLayout ownerPreview = GetComponent<OwnerPreviewLayout>();
        ownerPreview.title.layoutTitle = mission.title;
        ownerPreview.description.layoutTitle = mission.description;
        // GetAsset keys the MissionImages cache by the icon URL. It creates the entry on first use
        // and calls Fetch on it, so repeated enables reuse one asset.
        ownerPreview.ownerPic.layoutImage = MenuManager.Instance.caches.GetAsset("MissionImages", mission.icon.fullURL).GetImage();
    }

    private void Play()
    {
        DefaultMission mission = MenuManager.Instance.ActiveMission;

        MissionStatusRequest request = new MissionStatusRequest();
        request.Status = MissionInviteStatus.ACTIVE;
        request.MissionId = mission.missionId;
        request.ExternalData = new APILoadingData(true, true, false, "starting " + mission.title);
        request.OnRequestBegin += DialogManager.Instance.ShowLoading;
        request.OnRequestEnd += DialogManager.Instance.HideLoading;
        request.OnRequestCompletion += MissionActivated;
        APIHandler.Instance.MakeAPIRequest(request);
    }

    // shares the mission with friends or groups
    private void Share()
    {
        MenuManager.Instance.ActivateMenu("ShareMissionMenu");
    }

    private void MissionActivated(APIRequest obj)
    {
        AppResponse response = obj.GetResponse<AppResponse>();
        // A null response, or one with valid false, shows an alert and returns, which leaves the
        // preview open and the local data unparsed.
        if (response == null)
        {
            DialogManager.Instance.ShowAlert("server error", "the server response was not formatted correctly");
            return;
        }
        if (!response.valid)
        {
            DialogManager.Instance.ShowAlert(response.message);
            return;
        }

        AppDataHelper dataHelper = new AppDataHelper();
        dataHelper.ParseAppResponse(response);

        // ActiveMission is read again after ParseAppResponse instead of being carried over from
        // Play. The first game and its first pack are taken, so an empty games or packs list
        // throws here.
        DefaultMission mission = MenuManager.Instance.ActiveMission;
        ValtelorAPI.SendAnalytic(AnalyticDefinedTags.Mission_Played, mission.missionId);
        DefaultGame game = mission.games[0];
        MenuManager.Instance.GameId = game.gameId;
        MenuManager.Instance.PackId = game.packs[0].packId;
        MenuManager.Instance.ActivateMenu<SelectLevelMenu>();
    }
}
