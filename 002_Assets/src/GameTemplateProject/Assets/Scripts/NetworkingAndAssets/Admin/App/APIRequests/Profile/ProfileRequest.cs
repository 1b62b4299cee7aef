using System.Collections.Generic;

/*
 * Required Params
 *- none
 * Optional Params
 *- ConnectionAccountId (int): connection's account ID to get profile info for
 *- responseFilters (string): collection of response filters requested.  Response
 *          filters are fields that we want in the profile that are sensitive
 *          and aren't forced into the profile by default.  Valid values for each:
 *           -AFTER_HOURS_PHONE
 *           -AFTER_HOURS_ADDRESS
 *           -DATE_OF_BIRTH
 *           -SSN
 *           -OTHER_EMAILS
 *           -PAST_FIRST_NAMES
 *           -PAST_LAST_NAMES
 *           -TITLE
 *           -UNIT_NUMBER
 *           -ZIPCODE
 * 
 * Return Value
 * - accountId (int): account ID of profile owner
 * - accountName (string): named assigned to device
 * - assetId (string): alpha-numeric code of player's profile image
 * - name (string): first name + last name of player
 * - age
 * - gender
 * - connectionType (ConnectionType): UNKNOWN, REJECTED, PENDING_ACCEPT, PENDING_SEND, ACCEPTED, BLOCKED
 * - latitude
 * - longitude
 * - credibility score
 * - lastLocationUpdate
 * - numberOfConnections
 *
*/

namespace Valtelor
{
	public class ProfileRequest : APIRequest 
	{
		List<string> FilterList = new List<string>();

		public ProfileRequest () : this(0) { }
		/// <summary>
		/// AccountID comes from the constructor; the parameterless form uses 0.
		/// </summary>
		public ProfileRequest (long accountId) : base(RequestType.None)
		{
			AccountID = accountId;
		}

		public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1.1/consumer/profile/get";
			RequiresValidIdentifier = true;
			IsPost = true;
		}

        /// <summary>
        /// A string id with DefaultValue "0", unlike the long ids in other requests.
        /// </summary>
        [Optional, DefaultValue("0")]
        [FieldData("connectionAccountId")]
        public string ConnectionAccountId { get; set; }

        [DefaultValue("")]
        [Optional, IgnoreOnValues(null, "")]
        [FieldData("responseFilters")]
		public string ResponseFilters { get; set; }

        /// <summary>
        /// Same joining as ProfileEditRequest: a non-empty FilterList overwrites ResponseFilters
        /// with comma-separated names before base.PrepareRequest.
        /// </summary>
        public override void PrepareRequest()
        {
            if (FilterList.Count > 0)
            {
                ResponseFilters = string.Join(",", FilterList.ToArray());
            }

            base.PrepareRequest();
        }

		public void AddFilter(ProfileFilters filter)
		{
			FilterList.Add(filter.ToString());
		}
	}
}
