/*
 * Describes the POST request that ends a friendship with the account in FriendAccountId, with an
 * optional app name.
 */
namespace Valtelor
{
    /// <summary>
    /// Remove friend request: ends a friendship.
    /// </summary>
    public class RemoveFriendRequest : APIRequest
    {
        /// <summary>
        /// Chains with account id 0, so FriendAccountId has to be set before the request is sent.
        /// </summary>
        public RemoveFriendRequest() : this(0) { }

        public RemoveFriendRequest(long accountId) : base(RequestType.None)
        {
            FriendAccountId = accountId;
        }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/friend/remove", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("friendAccountId")]
        [Required]
        public long FriendAccountId { get; set; }

        /// <summary>
        /// Its attributes list null and empty as values to ignore.
        /// </summary>
        [Optional]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("app")]
        public string AppName { get; set; }
    }
}
