/*
 * Holds one account's profile as public fields mapped to XML elements under an Account root, and
 * writes or reads that record as a whole file with XmlSerializer. The string getters return empty
 * strings in place of null, so callers need no null checks. The Gender property converts the
 * stored gender text to and from the AudienceGender enum. Save and Load share no state: Save
 * replaces the file at the path, and Load builds a new instance from it.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

[XmlRootAttribute("Account")]
public class Account {
	
	
	[XmlElement("username")]
	public string username;
	
	[XmlElement("display")]
	public string display;
	
	[XmlElement("profileImage")]
	public string profileImage;
	
	[XmlElement("locationDisplay")]
	public string locationDisplay;
	
	[XmlElement("accountId")]
	public int accountId;
	
	[XmlElement("accountType", Type = typeof(string))]
	public string accountType;
	
	[XmlElement("gender", Type = typeof(string))]
	public string gender;
	
	public Account()
	{
	}

    public string getUsername()
    {
        return returnEmptyStringIfNull(username);
    }

    public string getDisplay()
    {
        return returnEmptyStringIfNull(display);
    }

    public string getProfileImage()
    {
        return returnEmptyStringIfNull(profileImage);
    }

    public string getLocationDisplay()
    {
        return returnEmptyStringIfNull(locationDisplay);
    }

    public string getAccountType()
    {
        return returnEmptyStringIfNull(accountType);
    }

    public string getGender()
    {
        return returnEmptyStringIfNull(gender);
    }

    /// <summary>
    /// Left out of serialization so gender is written only once, through its string field.
    /// </summary>
    [XmlIgnore()]
    public Valtelor.AudienceGender Gender
    {
        get
        {
            // A missing or empty gender maps to ANY instead of reaching the parse.
            if (string.IsNullOrEmpty(gender))
            {
                return Valtelor.AudienceGender.ANY;
            }
            else
            {
                // Matching ignores case, so "any" and "ANY" both give ANY; text naming no member
                // makes Enum.Parse throw ArgumentException.
                return (Valtelor.AudienceGender)System.Enum.Parse(typeof(Valtelor.AudienceGender), this.gender, true);
            }
        }
        set
        {
            // Stores the enum member's name, e.g. ANY becomes "ANY", which the getter parses back.
            this.gender = value.ToString();
        }
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(Account));
        // FileMode.Create truncates or creates the file, so a save replaces earlier contents.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static Account Load(string path)
    {
        var serializer = new XmlSerializer(typeof(Account));
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = new XmlTextReader(stream))
        {
            // With no resolver, the reader does not fetch external DTDs or entities named in the
            // file.
            reader.XmlResolver = null;
            return serializer.Deserialize(reader) as Account;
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
