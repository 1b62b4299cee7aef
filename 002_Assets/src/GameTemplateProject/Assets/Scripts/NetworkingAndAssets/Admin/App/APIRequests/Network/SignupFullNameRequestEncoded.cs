/*
 * This method is used to create a user account.
 * The email and password are sent as base64 of the value followed by the app's private key.
 *
 * Required Parameters
 * - email (string): email of the user, used as the username
 * - password (string)
 * - name (string): full name of the user
 *
 * Optional Parameters
 * - appVersion
 * - latitude
 * - longitude
*/
namespace Valtelor
{
	public class SignupFullNameRequestEncoded : APIRequest 
	{
        string _email = string.Empty;
        string _pass = string.Empty;

		public SignupFullNameRequestEncoded () : base(RequestType.None) { }
		
		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/consumer/signup/validate",API_VERSION);
			RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("email")]
        [Required]
        [FieldRequiresValidation(null, "")]
        public string Email
        {
            get
            {
                return Encode(_email);
            }
            set
            {
                _email = value;
            }
        }

        [Required]
        [FieldData("password")]
        [FieldRequiresValidation(null, "")]
        public string Password
        {
            get
            {
                return Encode(_pass);
            }
            set
            {
                _pass = value;
            }
        }

        [Required]
        [FieldData("name")]
        [FieldRequiresValidation(null, "")]
        public string Name { get; set; }

        [Optional]
        [DefaultValue("")]
        [IgnoreOnValues(null, "")]
        [FieldData("appVersion")]
        public string AppVersion { get; set; }

        /// <summary>
        /// client's latitude
        /// </summary>
        [FieldData("latitude")]
        [Required, DefaultValue(0f)]
        public float Latitude { get; set; }

        /// <summary>
        /// client's longitutde
        /// </summary>
        [FieldData("longitude")]
        [Required, DefaultValue(0f)]
        public float Longitude { get; set; }

        // an empty value stays empty, so that validation still finds it missing
        private string Encode(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }
            var b64Value = value + APIHandler.Instance.AppPrivateKey;
            var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(b64Value);
            return System.Convert.ToBase64String(plainTextBytes);
        }
    }
}
