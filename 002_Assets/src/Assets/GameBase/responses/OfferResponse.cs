/*
 * An offer as the server describes it: id, names, six image strings, value, location and distance,
 * voucher and transaction details, favorite state, and its rewards. The getters expose the numeric
 * fields, and GetRewards converts the reward responses into RewardData for code that works with
 * the stored model.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("OfferResponse")]
public class OfferResponse : DefaultGSONResponse
{
    [XmlElement("id", Type = typeof(System.Int64))]
    public long id;
    
    [XmlElement("name", Type = typeof(System.String))]
    public string name;
    
    [XmlElement("title", Type = typeof(System.String))]
    public string title;
    
    [XmlElement("image", Type = typeof(System.String))]
    public string image;
    
    [XmlElement("image1", Type = typeof(System.String))]
    public string image1;
    
    [XmlElement("image2", Type = typeof(System.String))]
    public string image2;
    
    [XmlElement("image3", Type = typeof(System.String))]
    public string image3;
    
    [XmlElement("image4", Type = typeof(System.String))]
    public string image4;
    
    [XmlElement("image5", Type = typeof(System.String))]
    public string image5;
    
    [XmlElement("estimatedValue", Type = typeof(System.Double))]
    public double estimatedValue;
    
    [XmlElement("latitude", Type = typeof(System.Double))]
    public double latitude;
    
    [XmlElement("longitude", Type = typeof(System.Double))]
    public double longitude;
    
    [XmlElement("distance", Type = typeof(System.Double))]
    public double distance;
    
    [XmlElement("voucherDiscountPrice", Type = typeof(System.String))]
    public string voucherDiscountPrice;
    
    [XmlElement("couponType", Type = typeof(System.String))]
    public string couponType;
    
    [XmlElement("transactionId", Type = typeof(System.Int64))]
    public long transactionId;
    
    [XmlElement("favorite", Type = typeof(System.Boolean))]
    public bool favorite;
    
    [XmlElement("favoriteId", Type = typeof(System.Int64))]
    public long favoriteId;
    
    [XmlElement("offerTransactionStatus", Type = typeof(System.Int32))]
    public int offerTransactionStatus;
    
    [XmlArray("rewards")]
    public RewardResponse[] rewards = null;
    
    public OfferResponse() : base()
    {
        
    }
    
    /// <summary>
    /// Each getter returns the raw field with no conversion; distance and the coordinates are 0
    /// when the XML omitted them.
    /// </summary>
    public double GetDistance()
    {
        return distance;
    }
    public double GetEstimatedValue()
    {
        return estimatedValue;
    }
    public double GetLatitude()
    {
        return latitude;
    }
    public double GetLongitude()
    {
        return longitude;
    }
    
    /// <summary>
    /// Builds a new RewardData array of the same length, converting each element with the
    /// RewardData explicit cast. A null rewards array gives an empty array, so this method never
    /// returns null.
    /// </summary>
    public RewardData[] GetRewards()
    {
        if (rewards == null)
            return new RewardData[0];
        
        RewardData[] data = new RewardData[rewards.Length];
        // Order is kept, since rewards[i] maps to data[i]; three rewards, for example, give a
        // three-element array in the same order.
        for (int i = 0; i < rewards.Length; i++)
        {
            data[i] = (RewardData)rewards[i];
        }
        return data;
    }
}
