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
	public class LoginRequestEncoded : APIRequest 
	{
        /// <summary>
        /// Holds the raw username as last assigned. The public property never returns this value
        /// directly, only its encoded form.
        /// </summary>
        string _username = string.Empty;
        string _pass = string.Empty;

		public LoginRequestEncoded () : base(RequestType.None) { }
		
		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/consumer/login/validate",API_VERSION);
			RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("username")]
        [Required]
        [FieldRequiresValidation(null, "")]
        public string Username 
        {
            get
            {
                // Each read rebuilds the value from scratch: the raw username with AppPrivateKey
                // appended, converted to UTF-8 bytes, then to Base64. Base64 turns every 3 bytes
                // into 4 characters, so 6 bytes become 8 characters.
                var b64Username = _username + APIHandler.Instance.AppPrivateKey;
                var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(b64Username);
                return System.Convert.ToBase64String(plainTextBytes);
            }
            set
            {
                // Stores the value unchanged, so reading the property back gives the encoded
                // string rather than what was set. The required-field check therefore sees the
                // encoded text.
                _username = value;
            }
        }

        [Required]
        [FieldData("password")]
        [FieldRequiresValidation(null, "")]
        public string Password
        {
            get
            {
                // Uses the same steps as Username, with the key appended after the raw password.
                // The key is read on every access, so a change to it shows up on the next read.
                var b64Pass = _pass + APIHandler.Instance.AppPrivateKey;
                var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(b64Pass);
                string encpass = System.Convert.ToBase64String(plainTextBytes);
                return encpass;
            }
            set
            {
                _pass = value;
            }
        }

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
        [Required,DefaultValue(0)]
        public float Longitude { get; set; }

        [FieldData("app")]
        [Required]
        [FieldRequiresValidation(null, "")]
		public string AppName { get; set; }
    }
}
