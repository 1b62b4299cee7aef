/*
 * Holds one album's details, counts and an optional cover, mapped to XML elements under an Album
 * root, and reads or writes it as a single file with XmlSerializer. The nested coverAsset element
 * is deserialized into a CoverAsset object along with the album. String getters replace null with
 * an empty string. Numeric and boolean fields keep their defaults of zero or false when their
 * element is absent.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

[XmlRootAttribute("Album")]
public class Album {
	
	
	[XmlElement("description")]
	public string description;
	
	[XmlElement("tags")]
	public string tags;
	
	[XmlElement("startDate")]
	public double startDate;
	
	[XmlElement("endDate")]
	public double endDate;
	
	[XmlElement("title")]
	public string title;
	
	[XmlElement("visibility")]
	public string visibility;
	
	[XmlElement("returning")]
	public string returning;
	
	[XmlElement("albumId")]
	public int albumId;
	
	[XmlElement("ownerId")]
	public int ownerId;
	
	[XmlElement("message")]
	public string message;
	
	[XmlElement("valid")]
	public bool valid;
	
	/// <summary>
	/// Stays null when the XML has no coverAsset element, and no getter guards it, so callers must
	/// check it before use.
	/// </summary>
	[XmlElement("coverAsset", Type = typeof(CoverAsset))]
	public CoverAsset coverAsset;
	
	[XmlElement("likesCount")]
	public int likesCount;
	
	[XmlElement("assetCount")]
	public int assetCount;
	
	[XmlElement("commentsCount")]
	public int commentsCount;
	
	[XmlElement("userCount")]
	public int userCount;
	
	public Album()
	{
	}

    public string getDescription()
    {
        return returnEmptyStringIfNull(description);
    }

    public string getTags()
    {
        return returnEmptyStringIfNull(tags);
    }

    public string getTitle()
    {
        return returnEmptyStringIfNull(title);
    }

    public string getVisibility()
    {
        return returnEmptyStringIfNull(visibility);
    }

    public string getReturning()
    {
        return returnEmptyStringIfNull(returning);
    }

    public string getMessage()
    {
        return returnEmptyStringIfNull(message);
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(Album));
        // FileMode.Create overwrites any file already at the path.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static Album Load(string path)
    {
        var serializer = new XmlSerializer(typeof(Album));
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = new XmlTextReader(stream))
        {
            // Clearing the resolver stops the reader from fetching external DTDs or entities the
            // file refers to.
            reader.XmlResolver = null;
            return serializer.Deserialize(reader) as Album;
        }
    }

    /// <summary>
    /// Only null is swapped for an empty string; empty or whitespace values pass through as they
    /// are.
    /// </summary>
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
