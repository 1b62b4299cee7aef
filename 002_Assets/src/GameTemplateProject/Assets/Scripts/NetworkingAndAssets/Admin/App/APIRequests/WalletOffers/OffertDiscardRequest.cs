/*
 * Required Params
 *- transactionId (long): The ThingPay transaction id
 *
 * Return Value
 *- scans (JSON Array): Array of Scans
*/
namespace Valtelor
{
	public class OffertDiscardRequest : APIRequest 
	{
		public OffertDiscardRequest () { }

		public override void Initialize ()
		{
			base.Initialize ();
			API = "/api/1-1-0/consumer/wallet/remove";

			RequiresValidIdentifier = true;
			IsPost = true;
		}

        /// <summary>
        /// The only field this request adds; the header names it a transaction id.
        /// </summary>
        [Required, FieldData("transactionId")]
        public long TransactionId { get; set; }
    }
}
