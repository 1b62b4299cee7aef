/*
 * Required Params
 *- appId (int): app identifier to use, which chooses which app's keys to use for signing the messages
 *
 * Optional Params
 *- missionId (long)
 *- latitude
 *- longitude
 *
 * Return Value
 *- success/fail/error/exception string
*/
namespace Valtelor
{
	/// <summary>
	/// Same shape as InviteGameRequest, but posts a mission id to the mission invite endpoint.
	/// </summary>
	public class InviteMissionRequest : APIRequest 
	{
		public InviteMissionRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1.5/consumer/mission/invite";
			// The int cast keeps only AppID values within int range intact; any AppId set before
			// Initialize is replaced.
			AppId = (int)MenuManager.Instance.AppSettings.AppID;
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        [Required,FieldData("appId")]
        public long AppId{ get; set; }

        [Optional,FieldData("missionId")]
        public long MissionId{ get; set; }

        [Optional,FieldData("latitude")]
        public double Latitude{ get; set; }

        [Optional,FieldData("longitude")]
        public double Longitude{ get; set; }
	}
}
