/*
 * Converts an offer response into a serializable offer record. Coordinates, distance and estimated
 * value are read through the response's getter methods, and the first reward is kept as a
 * RewardData. A null response leaves an empty instance whose name is string.Empty.
 */
using System;
using Valtelor;
using System.Xml.Serialization;

namespace Valtelor{
	[Serializable]
	[XmlRootAttribute("OfferData")]
	public class OfferData{
		
		public long id;
		public string name = string.Empty;
		public string title;
		public string image;
		public string image1;
		public string image2;
		public string image3;
		public string image4;
		public string image5;
		public double estimatedValue;
		public double latitude;
		public double longitude;
		public double distance;
		public string voucherDiscountPrice;
		public string couponType;
		public long transactionId;
		public bool favorite;
		public long favoriteId;
		public int offerTransactionStatus;
		public RewardData reward;

		public OfferData(){
		}
		
		public OfferData(OfferResponse offer){
			if(offer != null)
			{
				this.name = offer.name;
				this.couponType = offer.couponType;
				this.distance = offer.GetDistance();
				this.estimatedValue = offer.GetEstimatedValue();
				this.favorite = offer.favorite;
				this.favoriteId = offer.favoriteId;
				this.id = offer.id;
				this.image = offer.image;
				this.image1 = offer.image1;
				this.image2 = offer.image2;
				this.image3 = offer.image3;
				this.image4 = offer.image4;
				this.image5 = offer.image5;
				this.latitude = offer.GetLatitude();
				this.longitude = offer.GetLongitude();
				this.offerTransactionStatus = offer.offerTransactionStatus;
				this.title = offer.title;
				this.transactionId = offer.transactionId;
				this.voucherDiscountPrice = offer.voucherDiscountPrice;
				// Only the first element of GetRewards() is kept, so the reward list is expected
				// to hold at least one element.
				this.reward = offer.GetRewards()[0];
			}
		}
		
		/// <summary>
		/// Null is stored as string.Empty. The getter also repairs a null field, which a direct
		/// write to the public name field can produce.
		/// </summary>
		public string Name{
			get{
				if(this.name == null)
					Name = string.Empty;
				return this.name;
			}
			
			set{
				if(value == null)
					value = string.Empty;
				this.name = value;
			}
		}
		public long Id{
			get{
				return this.id;
			}
			
			set{
			}
		}
		
		public static explicit operator OfferData(OfferResponse data)
		{
			OfferData offerData = new OfferData(data);
			return offerData;
		}
	}
}
