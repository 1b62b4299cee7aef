/*
 * Get all Missions specified by the app.
* 
 * Required Parameters
 * - none
 *
 * Optional Parameters
 * - appVersion: App version
 * 
 * Return Value:
 * - launchAudioGameDialog: true if we should launch the dialog to select the audiogame
 * - audiogames: json array of audiogames.
*/
namespace Valtelor
{
    public class MissionUpdateRequest : APIRequest
    {
        public MissionUpdateRequest() { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/challenge/get", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
            AppVersion = MenuManager.Instance.AppSettings.BuildVersion;
            // LastMissionUpdate is read before StoreMissionUpdateTimestamp runs, so the request
            // asks for missions added since the previous update; swapping the lines would send
            // whatever the store call leaves.
            MissionsAddedSince = MenuManager.Instance.LastMissionUpdate;

            // Stored when the request is initialized, before any response arrives.
            MenuManager.Instance.StoreMissionUpdateTimestamp();
        }
        
        [IgnoreOnValues(null,"")]
        [DefaultValue(null)]
        [Optional]
        [FieldData("appVersion")]
        public string AppVersion { get; set; }
        
        [DefaultValue(false)]
        [Optional]
        [IgnoreOnValues(false)]
        [FieldData("useAudience")]
        public bool UseAudience { get; set; }

        [DefaultValue(0L)]
        [Optional]
        [IgnoreOnValues(0L)]
        [FieldData("addedSince")]
        public long MissionsAddedSince { get; set; }
    }
}
