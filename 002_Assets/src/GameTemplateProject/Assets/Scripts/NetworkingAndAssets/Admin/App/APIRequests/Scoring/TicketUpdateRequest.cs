/*
 * Records a ticket transaction: tickets bought with real money, or tickets
 * redeemed for an object (a pack, a shop item, an application item).
 *
 * Required Parameters
 * - actionType (string): PURCHASED, REDEEMED, ...
 * - objectType (string): the kind of object (PACK, TICKETS, APPLICATION, ...)
 * - objectId (int): id of the object
 * - purchaseType (string): store the purchase went through (VALTELOR for ticket redemptions)
 *
 * Optional Parameters
 * - returnProfileResponse (boolean): answer with the profile instead of the app response. Default is true.
 *
 * Return Value:
 * - profileInfo, appInfo (profile response) or the app response
*/
namespace Valtelor
{
    public class TicketUpdateRequest : APIRequest
    {
        public TicketUpdateRequest() : base(RequestType.None) { }

        public override void Initialize()
        {
            base.Initialize();
            API = string.Format("/api/{0}/ticket/update", API_VERSION);
            RequiresValidIdentifier = true;
            IsPost = true;
        }

        [Required]
        [FieldData("actionType")]
        public TicketActionType ActionType { get; set; }

        [Required]
        [FieldData("objectType")]
        public TicketObjectType ObjectType { get; set; }

        [Required]
        [FieldData("objectId")]
        public int ObjectId { get; set; }

        [Required]
        [DefaultValue(PurchaseType.VALTELOR)]
        [FieldData("purchaseType")]
        public PurchaseType PurchaseType { get; set; }

        /// <summary>
        /// if true, return the profile response, otherwise the app response
        /// </summary>
        [Optional, DefaultValue(true)]
        [FieldData("returnProfileResponse")]
        public bool ReturnProfileResponse { get; set; }
    }
}
