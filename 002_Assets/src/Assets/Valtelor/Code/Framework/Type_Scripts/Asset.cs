/*
 * Holds one asset's location, counts, image URLs and uploader, mapped to XML under an Asset root,
 * and saves or loads it as one file with XmlSerializer. The uploader element is read into a nested
 * Uploader object. String getters turn null into an empty string, while the numbers and the valid
 * flag default to zero or false when absent.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

[XmlRootAttribute("Asset")]
public class Asset {
	
	
	/// <summary>
	/// Null when the XML lacks an uploader element; unlike the strings, no getter guards it.
	/// </summary>
	[XmlElement("uploader", Type = typeof(Uploader))]
	public Uploader uploader;
	
	[XmlElement("latitude")]
	public double latitude;
	
	[XmlElement("longitude")]
	public double longitude;
	
	[XmlElement("returning")]
	public string returning;
	
	[XmlElement("likesCount")]
	public int likesCount;
	
	[XmlElement("commentsCount")]
	public int commentsCount;
	
	[XmlElement("assetId")]
	public int assetId;
	
	[XmlElement("thumbnailURL")]
	public string thumbnailURL;
	
	[XmlElement("fullURL")]
	public string fullURL;
	
	[XmlElement("message")]
	public string message;
	
	[XmlElement("valid")]
	public bool valid;
	
	public Asset()
	{
	}

    public string getReturning()
    {
        return returnEmptyStringIfNull(returning);
    }

    public string getThumbnailURL()
    {
        return returnEmptyStringIfNull(thumbnailURL);
    }

    public string getFullURL()
    {
        return returnEmptyStringIfNull(fullURL);
    }

    public string getMessage()
    {
        return returnEmptyStringIfNull(message);
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(Asset));
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static Asset Load(string path)
    {
        var serializer = new XmlSerializer(typeof(Asset));
        // FileMode.Open throws if the file is missing; there is no fallback instance.
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = new XmlTextReader(stream))
        {
            // Without a resolver, external DTDs or entities named in the file are not fetched.
            reader.XmlResolver = null;
            return serializer.Deserialize(reader) as Asset;
        }
    }

    private string returnEmptyStringIfNull(string toCheck)
    {
        if (toCheck == null)
        {
            return string.Empty;
        }
        else
        {
            return toCheck;
        }
    }
}
