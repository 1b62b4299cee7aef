/*
 * Adds a group for the account.
 * 
 * Required Parameters
 *- name: The name that will be given to the group.
 * 
 * Optional Parameters
 *- connections: A semicolon delimited list of connections to add to the group.
 *- description: A description that can be given to the group.
 *- assetId: The id of the asset to be used with the group. (DEPRECATED)
 *- canViewProfileInfo: When true, all members of this group can view each others profiles.
 *- canViewGameInfo: When true, all members of this group can view each others games.
 *- canViewFriendInfo: When true, all members of this group can view each others friends.
 * 
 * Return Value
 *- groupId: The id of the group being added.
*/
namespace Valtelor
{
	/// <summary>
	/// Creates a group; the three visibility flags default true, so members share profile, game and
	/// friend info unless turned off.
	/// </summary>
	public class GroupAddRequest : APIRequest 
	{
        [Optional, DefaultValue(0L)]
        [FieldData("assetId")]
        public long AssetId { get; set; }

        /// <summary>
        /// Name carries neither Required nor Optional, unlike every other field here.
        /// </summary>
        [FieldData("name")]
        public string Name { get; set; }

        [Optional, DefaultValue("")]
        [FieldData("description")]
        public string Description { get; set; }

        [Optional, DefaultValue(true)]
        [FieldData("canViewProfileInfo")]
        public bool CanViewProfileInfo { get; set; }

        [Optional, DefaultValue(true)]
        [FieldData("canViewGameInfo")]
        public bool CanViewGameInfo { get; set; }

        [Optional, DefaultValue(true)]
        [FieldData("canViewFriendInfo")]
        public bool CanViewFriendInfo { get; set; }
        
        /// <summary>
        /// Semicolon-delimited connection names per the header, e.g. "a;b".
        /// </summary>
        [Optional]
        [FieldData("connections")]
        public string Connections { get; set; }

		public GroupAddRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			// Hard-coded 1-1-0 path, not tied to API_VERSION.
			API = "/api/1-1-0/consumer/connection/group/add";
			RequiresValidIdentifier = true;
			IsPost = true;
		}
	}
}
