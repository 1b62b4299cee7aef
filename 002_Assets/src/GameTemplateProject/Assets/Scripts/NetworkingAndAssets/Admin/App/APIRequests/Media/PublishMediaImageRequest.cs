/* Uploads an image.
 *
 * Required Parameters
 * - media(image data): media image to send
 *
 * Optional Parameters
 *
 * Return Value:
 * - assetId (string): path to image asset
*/

namespace Valtelor
{
	public class PublishMediaImageRequest : APIRequest 
	{
		public PublishMediaImageRequest ()
		{
		}

		public override void Initialize ()
		{
			base.Initialize ();
			API = string.Format("/api/{0}/consumer/media/add",API_VERSION);
			RequiresValidIdentifier = true;
			IsPost = true;
        }

        /// <summary>
        /// Every upload is sent as "screenshot.png" labelled image/png, so Image should hold
        /// PNG-encoded bytes.
        /// </summary>
        [Required, FieldRequiresValidation(null)]        
        [BinaryData("media", "screenshot.png", "image/png")]
        public byte[] Image { get; set; }
	}
}
