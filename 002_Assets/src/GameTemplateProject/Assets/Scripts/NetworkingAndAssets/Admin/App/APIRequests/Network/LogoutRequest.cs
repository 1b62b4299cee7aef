/**
 * This method is used to logout a user.
 * This call allows the server to update the user's session as "logged out",
 * allowing the system to open the session up to other devices.  The device
 * must be registered for push notifications in order to receive at least one push
 * notification in order for this to function properly.  However, logging out will
 * free up a session without the need to wait on the session to time out.  
 * 
 * Required Parameters
 *
 * Optional Parameters
 *
 * Return Value:
 * - messages
**/
namespace Valtelor
{
	/// <summary>
	/// Declares no fields. Per the header, it frees the session on the server without waiting for
	/// it to time out.
	/// </summary>
	public class LogoutRequest : APIRequest 
	{
		public LogoutRequest () { }
		
		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/consumer/logout",API_VERSION);
			RequiresValidIdentifier = true;
            IsPost = true;
		}
	}
}
