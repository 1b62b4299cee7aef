/*
 * flags an object of type itemBeingFlaggedType and id itemBeingFlaggedId.
 *
 * Required Parameters
 * - itemBeingFlaggedType (string): type of object being flagged.  Valid values are:  GAME_LEVEL_OBJECT, 
 *                     GAME_LEVEL, PROFILE, CONNECTION, MEDIA, 
 *                     CONNECTION_MEDIA, CONNECTION_GAME_LEVEL, CHALLENGE
 * - itemBeingFlaggedId (long): the id of the object being flagged
 * 
 * Optional Parameters
 * - flagDescription (string): description of the flag (optional)
 * 
 * Return Value:
 * - success/fail/error/exception message
 */
namespace Valtelor
{
	public class FlagObjectRequest : APIRequest 
	{
        /// <summary>
        /// Leaves type "NOT_USED" and id 0; set both before sending.
        /// </summary>
        public FlagObjectRequest() : this(FlagObjectType.NOT_USED, 0L)
        {
        }

        public FlagObjectRequest(FlagObjectType objectType, long objectId)
            : base(RequestType.None)
        {
            // ToString gives the enum member name, so renaming a FlagObjectType member changes the
            // string the server receives.
            this.ItemBeingFlaggedType = objectType.ToString();
            this.ItemBeingFlaggedId = objectId;
        }

		public override void Initialize ()
		{
            base.Initialize();
            API = string.Format("/api/{0}/flag", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
		}

        [Required, FieldRequiresValidation(null,"")]
        [FieldData("itemBeingFlaggedType")]
        public string ItemBeingFlaggedType { get; set; } 

        /// <summary>
        /// 0 is listed under FieldRequiresValidation and is the id the parameterless constructor
        /// leaves.
        /// </summary>
        [Required, FieldRequiresValidation(null,0)]
        [FieldData("itemBeingFlaggedId")]
        public long ItemBeingFlaggedId { get; set; }

        [DefaultValue("")]
        [Optional, IgnoreOnValues(null,"")]
        [FieldData("flagDescription")]
        public string FlagDescription { get; set; }
    }
}
