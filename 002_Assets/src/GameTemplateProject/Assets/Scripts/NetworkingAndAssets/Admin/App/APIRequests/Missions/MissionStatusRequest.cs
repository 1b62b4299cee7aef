/*
 * Used to submit the completion status for a Challenge.
 * 
 * Required Parameters
 *- status (String): The completion status for the challenge.
 *- missionId (int): The id of the mission whose status is being submitted.

 * Optional Parameters
 *- returnAppResponse(boolean): Whether or not to return this object's app response. Default is true.
 *
 * Return Value:
 * - appResponse - custom JSON returned from app or an error message from the server
*/

namespace Valtelor
{
	/// <summary>
	/// Posts a status for one mission id to the challenge/invite endpoint.
	/// </summary>
	public class MissionStatusRequest : APIRequest 
	{
		public MissionStatusRequest () { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = string.Format("/api/{0}/challenge/invite",API_VERSION);
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        /// <summary>
        /// FieldRequiresValidation lists 0, which is what an unset MissionId holds.
        /// </summary>
        [Required, FieldRequiresValidation(0)]
        [FieldData("missionId")]
        public int MissionId { get; set; }

        /// <summary>
        /// Status defaults to ACTIVE when not set.
        /// </summary>
        [Required]
        [FieldData("status")]
        [DefaultValue(MissionInviteStatus.ACTIVE)]
        public MissionInviteStatus Status { get; set; }

        /// <summary>
        /// if true, return this object's app response
        /// </summary>
        [ Optional, DefaultValue(true)]
        [FieldData("returnAppResponse")]
        public bool ReturnAppResponse { get; set; }
        
	}
}
