/*
 * Describes the POST request that asks the account in FriendAccountId to become a friend;
 * Initialize sets the endpoint and requires a valid identifier.
 */
namespace Valtelor
{
    /// <summary>
    /// Friend request request: asks another user to become a friend.
    /// </summary>
    public class RequestFriendRequest : APIRequest
    {
        /// <summary>
        /// Chains with account id 0, so set FriendAccountId before sending.
        /// </summary>
        public RequestFriendRequest() : this(0) { }

        public RequestFriendRequest(long accountId) : base(RequestType.None)
        {
            FriendAccountId = accountId;
        }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/friend/request", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("friendAccountId")]
        [Required]
        public long FriendAccountId { get; set; }
    }
}
