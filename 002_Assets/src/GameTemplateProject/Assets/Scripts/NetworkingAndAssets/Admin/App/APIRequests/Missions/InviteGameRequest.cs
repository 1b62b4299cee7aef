/*
 * Builds a POST to the game-level invite endpoint. Initialize takes AppId from the app settings,
 * cast to int and then stored in the long property. The level id and coordinates are optional and
 * left for the caller to set.
 */
namespace Valtelor
{
	public class InviteGameRequest : APIRequest 
	{
		public InviteGameRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1.5/consumer/gamelevel/invite";
			AppId = (int)MenuManager.Instance.AppSettings.AppID;
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        [Required,FieldData("appId")]
        public long AppId{ get; set; }
        
        [Optional,FieldData("gameLevelId")]
        public long GameLevelId{ get; set; }

        [Optional,FieldData("latitude")]
        public double Latitude{ get; set; }

        [Optional,FieldData("longitude")]
        public double Longitude{ get; set; }
    }
}
