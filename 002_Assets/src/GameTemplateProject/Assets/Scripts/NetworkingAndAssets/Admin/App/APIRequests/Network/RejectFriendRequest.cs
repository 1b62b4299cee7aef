namespace Valtelor
{
    /// <summary>
    /// Reject friend request request.
    /// </summary>
    public class RejectFriendRequest : APIRequest
    {
        public RejectFriendRequest() : this(0) { }

        public RejectFriendRequest(long accountId) : base(RequestType.None)
        {
            FriendAccountId = accountId;
        }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/friend/reject", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("friendAccountId")]
        [Required]
        public long FriendAccountId { get; set; }

        /// <summary>
        /// Optional parameter to send a push notification to the rejected user.
        /// Defaults to FALSE.
        /// </summary>
        [Optional]
        [FieldData("notifyFriend")]
        public bool NotifyFriend { get; set; }
    }
}
