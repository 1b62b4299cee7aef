/*
 * One reward of an offer: the id of the offer it belongs to, its title, subtitle, estimated value,
 * details and artwork asset. artwork stays null when the XML has no artwork element, so it needs a
 * check before its URLs are read.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("RewardResponse")]
public class RewardResponse : DefaultGSONResponse
{
    [XmlElement("offerId", Type = typeof(System.Int64))]
    public long offerId;
    
    [XmlElement("title", Type = typeof(System.String))]
    public string title;
    
    [XmlElement("subTitle", Type = typeof(System.String))]
    public string subTitle;
    
    [XmlElement("estimatedValue", Type = typeof(System.Double))]
    public double estimatedValue;
    
    [XmlElement("details", Type = typeof(System.String))]
    public string details;
    
    [XmlElement("artwork", Type = typeof(AssetShortResponse))]
    public AssetShortResponse artwork = null;
    
    public RewardResponse() : base()
    {
        
    }
}
