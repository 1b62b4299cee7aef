/*
 * Sets up a POST with no request fields to the Facebook token endpoint, which needs a valid
 * identifier.
 */
namespace Valtelor
{
	public class GetFBTokenRequest : APIRequest 
	{
		public GetFBTokenRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1.0/consumer/getfbtoken";
			RequiresValidIdentifier = true;
			IsPost = true;
		}
	}
}
