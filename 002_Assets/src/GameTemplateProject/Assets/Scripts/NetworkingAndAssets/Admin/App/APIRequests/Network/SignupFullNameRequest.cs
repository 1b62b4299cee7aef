/*
 * This method is used to create a user account (the app signs up with SignupFullNameRequestEncoded).
*/
namespace Valtelor
{
	public class SignupFullNameRequest : APIRequest 
	{
		public SignupFullNameRequest () : base(RequestType.None) { }
		
		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/consumer/signup",API_VERSION);
			RequiresValidIdentifier = true;
			IsPost = true;
		}
    }
}
