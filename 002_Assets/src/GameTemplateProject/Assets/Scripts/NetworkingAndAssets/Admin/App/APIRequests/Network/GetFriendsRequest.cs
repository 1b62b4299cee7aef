/*
 * Asks for an account's friends. The constructor stores the given account id in the inherited
 * AccountID, and Initialize then sets the POST endpoint.
 */
namespace Valtelor
{
    public class GetFriendsRequest : APIRequest
	{
        /// <summary>
        /// The parameterless form passes 0 as the account id.
        /// </summary>
        public GetFriendsRequest() : this(0) { }
        public GetFriendsRequest(long accountId) : base(RequestType.None) 
        {
            this.AccountID = accountId;
        }

        public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1-1-0/consumer/connection/getFriends";
			RequiresValidIdentifier = true;
			IsPost = true;
		}
	}
}
