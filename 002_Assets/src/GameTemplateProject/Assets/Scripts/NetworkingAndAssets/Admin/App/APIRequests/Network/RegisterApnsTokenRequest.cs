/*
 * Registers (or disables) the device's push notification token for an app.
 *
 * Required Parameters
 * - app (string): name of the app receiving the notifications
 * - token (string): the device token; empty when disabling
 *
 * Optional Parameters
 * - isActive (boolean): false disables push notifications. Default is true.
*/
namespace Valtelor
{
    public class RegisterApnsTokenRequest : APIRequest
    {
        public RegisterApnsTokenRequest() : base(RequestType.None) { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/consumer/apns/register", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [FieldData("app")]
        [Required]
        [FieldRequiresValidation(null, "")]
        public string App { get; set; }

        [FieldData("token")]
        [Required, DefaultValue("")]
        public string Token { get; set; }

        [Optional, DefaultValue(true)]
        [FieldData("isActive")]
        public bool IsActive { get; set; }
    }
}
