/*
 * Describes a media asset by id, caption, media type and three URLs. It is filled by XML
 * deserialization, or from a stored AssetData through the constructor or the explicit cast.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRoot("AssetShortResponse")]
public class AssetShortResponse : DefaultGSONResponse
{
    [XmlElement("assetId", Type = typeof(System.Int32))]
    public int assetId;
    
    [XmlElement("caption", Type = typeof(System.String))]
    public string caption;
    
    [XmlElement("mediaType", Type = typeof(System.String))]
    public string mediaType;
    
    [XmlElement("thumbnailURL", Type = typeof(System.String))]
    public string thumbnailURL;
    
    [XmlElement("coverURL", Type = typeof(System.String))]
    public string coverURL;
    
    [XmlElement("fullURL", Type = typeof(System.String))]
    public string fullURL;
    
    public AssetShortResponse() : base()
    {
        
    }
    
    public AssetShortResponse(AssetData data)
    {
        // A null AssetData leaves every field at its default: assetId is 0 and each string is
        // null.
        if (data != null)
        {
            assetId = data.assetId;
            caption = data.caption;
            mediaType = data.mediaType;
            thumbnailURL = data.thumbnailURL;
            coverURL = data.coverURL;
            fullURL = data.fullURL;
        }
    }
    
    /// <summary>
    /// Passes fullURL through the inherited returnEmptyStringIfNull helper instead of returning the
    /// field directly.
    /// </summary>
    public string getFullURL()
    {
        return returnEmptyStringIfNull(fullURL);
    }

    /// <summary>
    /// The cast only forwards to the constructor, so a null AssetData gives an empty response, not
    /// null.
    /// </summary>
    public static explicit operator AssetShortResponse(AssetData data)
    {
        AssetShortResponse resp = new AssetShortResponse(data);
        return resp;
    }
}
