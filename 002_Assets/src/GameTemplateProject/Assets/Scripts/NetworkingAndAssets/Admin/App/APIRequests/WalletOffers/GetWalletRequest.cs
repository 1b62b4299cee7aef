/*
 * Required Params
 *- latitude (double): Client's latitude
 *- longitude (double): Client's longitude
 *
 * Return Value
 *- offers (JSON Array): Array of Offers
 *- claims (JSON Array): Array of Claims
 *- scans (JSON Array): Array of Scans
*/
namespace Valtelor
{
	public class GetWalletRequest : APIRequest 
	{
		public override void Initialize ()
		{
			base.Initialize();
			API = "/api/1-1-0/consumer/wallet/get";

			RequiresValidIdentifier = true;
			IsPost = true;
		}

        [Required]
        [FieldData("latitude")]
        public double Latitude { get; set; }

        [Required]
        [FieldData("longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// Overwrites both coordinates with LocationContainer's last values on every call, before
        /// base.PrepareRequest; coordinates set by callers never survive.
        /// </summary>
        public override void PrepareRequest ()
        {
            Latitude = LocationContainer.Instance.LastLatitude;
            Longitude = LocationContainer.Instance.LastLongitude;
            base.PrepareRequest();
        }
    }
}
