/**
 * used to publish a game level to one or more clients
 * 
 * Required Parameters
 * - gameLevelId (long): id of the game level
 * - read (boolean): message recipients can read the game
 * - write (boolean): message recipients can write to the game
 * - delete (boolean): message recipients can delete the game
 * - add (boolean): message recipients can add a game object to the game; allows multiplayer mode
 * - connections (list of strings): list of connection (friend) names to publish to, semi-colon delimited strings
 * - connectionGroups (list of strings): list of connection groups to publish to, semi-colon delimited strings
 * 
 * Return Value:
 * - success/fail/exception message
  */
namespace Valtelor
{
	/// <summary>
	/// Grants the listed connections and connection groups access to one game level, with the four
	/// permission flags below.
	/// </summary>
	public class PublishAudienceRequest : APIRequest 
	{
		public PublishAudienceRequest () 
		{
		}
		
		public override void Initialize ()
		{
			base.Initialize();
			// Hard-coded version path; changing API_VERSION does not move this endpoint.
			API = "/api/1-1-0/consumer/game/level/user/add";
			RequiresValidIdentifier = true;
			IsPost = true;
        }

        [Required, FieldData("gameLevelId")]
        public long GameLevelId { get; set; }

        /// <summary>
        /// Read is the one permission whose DefaultValue and IgnoreOnValues both name true; the
        /// other three name false.
        /// </summary>
        [FieldData("read"), Optional, IgnoreOnValues(true), DefaultValue(true)]
        public bool PermissionRead { get; set; }

        [FieldData("write"), Optional, IgnoreOnValues(false), DefaultValue(false)]
        public bool PermissionWrite { get; set; }

        [FieldData("delete"), Optional, IgnoreOnValues(false), DefaultValue(false)]
        public bool PermissionDelete { get; set; }

        [FieldData("add"), Optional, IgnoreOnValues(false), DefaultValue(false)]
        public bool PermissionAdd { get; set; }

        /// <summary>
        /// Semicolon-delimited names, e.g. "a;b" for two connections; ConnectionGroups takes the
        /// same form.
        /// </summary>
        [FieldData("connections"), Optional("")]
        [DefaultValue("")]
        [IgnoreOnValues("")]
        public string Connections { get; set; }

        [FieldData("connectionGroups"), Optional("")]
        [DefaultValue("")]
        [IgnoreOnValues("")]
        public string ConnectionGroups { get; set; }
    }
}
