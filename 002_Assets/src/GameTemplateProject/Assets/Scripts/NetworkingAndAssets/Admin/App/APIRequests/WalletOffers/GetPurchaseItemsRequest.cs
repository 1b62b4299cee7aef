/*
 * Builds a POST to the purchase list endpoint, filtered by purchase type. Initialize queues the
 * types in PurchaseTypeList, and Validate folds that list into PurchaseTypes.
 */
using System.Collections.Generic;

namespace Valtelor
{
	public class GetPurchaseItemsRequest : APIRequest 
	{
		List<string> PurchaseTypeList = new List<string>();

		public override void Initialize ()
		{
			base.Initialize();
			API = string.Format("/api/{0}/purchase/list",API_VERSION);

			RequiresValidIdentifier = true;
			IsPost = true;

            AddPurchaseTypeByOS();
		}

        /// <summary>
        /// limit results to purchase types
        /// </summary>
        [DefaultValue("")]
        [Optional]
        [FieldData("purchaseType")]
        public string PurchaseTypes { get; set; }

		public override bool Validate ()
		{
			// Runs before base.Validate so the list-derived value is in place when the fields are
			// checked.
			PurchaseTypes = ListToString(PurchaseTypes,ref PurchaseTypeList);
			return base.Validate ();
        }

        public void AddPurchaseTypeByOS()
        {
            // Adds the same five types on every build; no platform setting is read here.
            AddPurchaseTypes(
                PurchaseType.IOS,
                PurchaseType.AMAZON,
                PurchaseType.GOOGLE,
                PurchaseType.MAC,
                PurchaseType.VALTELOR);
        }

		public void AddPurchaseTypes(params PurchaseType[] types)
		{
			AddParamsToList<PurchaseType>(ref PurchaseTypeList,types);
        }
    }
}
