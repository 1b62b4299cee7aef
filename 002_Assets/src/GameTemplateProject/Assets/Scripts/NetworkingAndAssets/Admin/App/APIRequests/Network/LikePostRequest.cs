/*
 * removes a like ("liked = false") or adds a like ("liked = true")
 *
 * Required Parameters
 * - likableType (string): type of post being liked.  Valid values are: GAME_LEVEL, MISSION_RESULT
 * - likableId (long): id of the post being liked
 * - like (boolean): if true, adds the like, otherwise removes it.
 *
 * Optional Parameters
 * - none
 * 
 * Return Value:
 * - success/error/fail/exception message
*/
namespace Valtelor
{
	public class LikePostRequest : APIRequest 
	{
        /// <summary>
        /// Chains to the base parameterless constructor, while the two-argument form passes
        /// RequestType.None.
        /// </summary>
        public LikePostRequest() { }

        public LikePostRequest(FlagObjectType objectType, long objectId)
            : base(RequestType.None)
        {
            LikableType = objectType;
            LikableId = objectId;
        }

		public override void Initialize ()
		{
            base.Initialize();
            API = string.Format("/api/{0}/like", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
		}

        [Required, FieldRequiresValidation(FlagObjectType.NOT_USED)]
        [FieldData("likableType")]
        public FlagObjectType LikableType { get; set; }

        [Required, FieldRequiresValidation(0)]
        [FieldData("likableId")]
        public long LikableId { get; set; }
        
        /// <summary>
        /// Defaults true, adding a like; set false to remove one.
        /// </summary>
        [Required, DefaultValue(true)]
        [FieldData("like")]
        public bool Like { get; set; } 
    }
}
