/*
 * Serializable reward record copied from a RewardResponse. Each value lives in a public underscore
 * field with a matching property. The string properties turn null into string.Empty, so strings
 * set through the constructor or properties are never null.
 */
using System;
using Valtelor;
using System.Xml.Serialization;

namespace Valtelor{
	[Serializable]
	[XmlRootAttribute("RewardData")]
	public class RewardData{
		/// <summary>
		/// Writing these fields directly skips the property rules, so a string field can still be
		/// null. The default constructor leaves all of them unset.
		/// </summary>
		public long _offerId;
		public string _title;
		public string _subTitle;
		public double _estimatedValue;
		public string _details;
		public AssetData _artwork;
		
		public RewardData(){
		}
		
		public RewardData(RewardResponse reward){
			if(reward != null)
			{
				// Values are assigned through the properties so the null-to-empty rule applies.
				// The artwork goes through AssetData's explicit cast.
				this.artwork = (AssetData)reward.artwork;
				this.details = reward.details;
				this.estimatedValue = reward.estimatedValue;
				this.offerId = reward.offerId;
				this.subTitle = reward.subTitle;
				this.title = reward.title;
			}
		}
		
		[XmlElement("title", typeof(string))]
		public string title{
			get{
				return _title;
			}
			
			set{
				if(value == null)
					value = string.Empty;
				_title = value;
			}
		}
		
		[XmlElement("offerId", typeof(long))]
		public long offerId{
			get{
				return _offerId;
			}
			
			set{
				_offerId = value;
			}
		}
		
		[XmlElement("subTitle", typeof(string))]
		public string subTitle{
			get{
				return _subTitle;
			}
			
			set{
				if(value == null)
					value = string.Empty;
				_subTitle = value;
			}
		}
		
		[XmlElement("estimatedValue", typeof(double))]
		public double estimatedValue{
			get{
				return _estimatedValue;
			}
			
			set{
				_estimatedValue = value;
			}
		}
		
		[XmlElement("details", typeof(string))]
		public string details{
			get{
				return _details;
			}
			
			set{
				if(value == null)
					value = string.Empty;
				_details = value;
			}
		}
		
		[XmlElement("artwork", typeof(AssetData))]
		public AssetData artwork{
			get{
				return _artwork;
			}
			
			set{
				_artwork = value;
			}
		}
		
		public static explicit operator RewardData(RewardResponse data)
		{
			RewardData rewardData = new RewardData(data);
			return rewardData;
		}
	}
}
