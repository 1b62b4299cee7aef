/*
 * This method is used to login a user.
* 
 * Required Parameters
 * - username (string): username of the user (required)
 * - password: 
 * - app:  
 * 
 * Optional Parameters
 * - location: 
 * - latitude: 
 * - longitude:
  * 
 * Return Value:
 * - accountId -
 * - profileObj -
 * - subscriptionObj -
 * - messageObj - 
 * - sessionKey
*/
namespace Valtelor
{
	/// <summary>
	/// Posts username and password as set; LoginRequestEncoded sends them transformed to the
	/// login/validate endpoint. No location is read here; callers supply latitude and longitude.
	/// </summary>
	public class LoginRequest : APIRequest 
	{
		public LoginRequest () : base(RequestType.None) { }
		
		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/consumer/login",API_VERSION);
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        [FieldData("username")]
        [Required]
        [FieldRequiresValidation(null,"")]
        public string Username { get; set; }

        [Required]
        [FieldData("password")]
        [FieldRequiresValidation(null,"")]
        public string Password { get; set; }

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
        /// Like Username and Password, the app name lists null and "" under
        /// FieldRequiresValidation.
        /// </summary>
        [FieldData("app")]
        [Required]
        [FieldRequiresValidation(null,"")]
		public string AppName { get; set; }
    }
}
