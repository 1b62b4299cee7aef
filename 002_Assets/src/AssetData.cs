/*
 * Serializable record of an asset's id, caption, media type and three image URLs, filled from an
 * AssetShortResponse.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable()]
[XmlRoot("AssetData")]
public class AssetData
{
    [XmlElement ("assetId", Type = typeof(int))]
    public int assetId;
    [XmlElement ("caption", Type = typeof(string))]
    public string caption;
    [XmlElement ("mediaType", Type = typeof(string))]
    public string mediaType;
    [XmlElement ("thumbnailURL", Type = typeof(string))]
    public string thumbnailURL;
    [XmlElement ("coverURL", Type = typeof(string))]
    public string coverURL;
    [XmlElement ("fullURL", Type = typeof(string))]
    public string fullURL;

    public AssetData()
    {
    }

    /// <summary>
    /// A null response leaves every field at its default, so assetId is 0 and the strings are null.
    /// </summary>
    public AssetData(AssetShortResponse response)
    {
        if (response != null)
        {
            this.assetId = response.assetId;
            this.caption = response.caption;
            this.mediaType = response.mediaType;
            this.thumbnailURL = response.thumbnailURL;
            this.coverURL = response.coverURL;
            this.fullURL = response.fullURL;
        }
    }

    /// <summary>
    /// Because it goes through the constructor, casting a null response gives an empty AssetData,
    /// never null.
    /// </summary>
    public static explicit operator AssetData(AssetShortResponse response)
    {
        AssetData asset = new AssetData(response);
        return asset;
    }
}
