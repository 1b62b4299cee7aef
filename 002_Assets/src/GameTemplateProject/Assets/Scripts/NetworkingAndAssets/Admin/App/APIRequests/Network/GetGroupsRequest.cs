/*
 * Asks for an account's connection groups. The constructor stores the given account id in the
 * inherited AccountID, and Initialize sets the POST endpoint.
 */
namespace Valtelor
{
    public class GetGroupsRequest : APIRequest
	{
		/// <summary>
		/// The parameterless form passes 0 as the account id.
		/// </summary>
		public GetGroupsRequest () : this(0) {}
        public GetGroupsRequest (long accountId) : base(RequestType.None)
        { 
            this.AccountID = accountId;
        }

        public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1-1-0/consumer/connection/group/get";
			RequiresValidIdentifier = true;
			IsPost = true;
		}
	}
}
