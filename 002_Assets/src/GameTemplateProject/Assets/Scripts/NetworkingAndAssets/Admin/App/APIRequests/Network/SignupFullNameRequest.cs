/*
 * This method is used to create a user account.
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

        [FieldData("email")]
        [Required]
        [FieldRequiresValidation(null,"")]
        public string Email { get; set; }

        [Required]
        [FieldData("password")]
        [FieldRequiresValidation(null,"")]
        public string Password { get; set; }

        [Required]
        [FieldData("name")]
        [FieldRequiresValidation(null,"")]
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
    }
}
