/*
 * This method is used to login a user with facebook.
 * 
 * Required Parameters
 * - app (string): If passed, Game, or AudioGame records that match the supplied codes
 *           will be added to the user's game collection.
 * - token (string): Facebook token
 * 
 * Optional Parameters
 * - location
 * - latitude
 * - longitude
 * 
 * Return Value:
 * - accountId
 * - profileObj
 * - subscriptionObj
 * - messageObj
 * - facebookInfoObj
*/
namespace Valtelor
{
	/// <summary>
	/// Logs in with a Facebook token; location and app name go alongside as in LoginRequest.
	/// </summary>
	public class LoginWFacebookRequest : APIRequest 
	{
		public LoginWFacebookRequest () : base(RequestType.None) { }

		public override void Initialize ()
		{
			base.Initialize ();
			// Hard-coded 1-1-0 path, unlike LoginRequest's API_VERSION path.
			API = "/api/1-1-0/facebook/login";
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        /// <summary>
        /// facebook token
        /// </summary>
        [FieldData("token")]
        [Required]
        [FieldRequiresValidation(null, "")]
        public string Token { get; set; }
        
        /// <summary>
        /// client's latitude
        /// </summary>
        [FieldData("latitude")]
        [Required, DefaultValue(0)]
        public float Latitude { get; set; }

        /// <summary>
        /// client's longitutde
        /// </summary>
        [FieldData("longitude")]
        [Required, DefaultValue(0)]
        public float Longitude { get; set; }

        /// <summary>
        /// Token and app name both list null and "" under FieldRequiresValidation.
        /// </summary>
        [FieldData("app")]
        [Required]
        [FieldRequiresValidation(null, "")]
		public string AppName { get; set; }
    }
}
