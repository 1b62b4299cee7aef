/*
 * Holds a postal address as string fields mapped to XML elements under an Address root, and saves
 * or loads it as one file through XmlSerializer. Each getter passes its field through
 * returnEmptyStringIfNull. An element absent from the loaded XML leaves its field null, and that
 * getter then reads it as an empty string. Save and Load share no state; Load returns a new
 * instance and leaves any existing one untouched.
 */
using UnityEngine;
using System.Xml.Schema;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System;

[XmlRootAttribute("Address")]
public class Address{
	
	
	[XmlElement("state", Type = typeof(string))]
	public string state;
	
	[XmlElement("country", Type = typeof(string))]
	public string country;
	
	[XmlElement("display", Type = typeof(string))]
	public string display;
	
	[XmlElement("city", Type = typeof(string))]
	public string city;
	
	[XmlElement("postalCode", Type = typeof(string))]
	public string postalCode;
	
	[XmlElement("streetAddress", Type = typeof(string))]
	public string streetAddress;
	
	[XmlElement("stateCode", Type = typeof(string))]
	public string stateCode;
	
	[XmlElement("streetAddress2", Type = typeof(string))]
	public string streetAddress2;
	
	[XmlElement("countryCode", Type = typeof(string))]
	public string countryCode;
	
	public Address()
	{
	}

    public string getState()
    {
        return returnEmptyStringIfNull(state);
    }
    
    public string getCountry()
    {
        return returnEmptyStringIfNull(country);
    }

    public string getDisplay()
    {
        return returnEmptyStringIfNull(display);
    }

    public string getCity()
    {
        return returnEmptyStringIfNull(city);
    }

    public string getPostalCode()
    {
        return returnEmptyStringIfNull(postalCode);
    }

    public string getStreetAddress()
    {
        return returnEmptyStringIfNull(streetAddress);
    }

    public string getStateCode()
    {
        return returnEmptyStringIfNull(stateCode);
    }

    public string getStreetAddress2()
    {
        return returnEmptyStringIfNull(streetAddress2);
    }
    
    public string getCountryCode()
    {
        return returnEmptyStringIfNull(countryCode);
    }

    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(Address));
        // FileMode.Create truncates an existing file or creates a new one, so saving replaces the
        // previous contents rather than appending.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    public static Address Load(string path)
    {
        var serializer = new XmlSerializer(typeof(Address));
        // FileMode.Open throws if no file exists at the path; Load then returns nothing.
        using (var stream = new FileStream(path, FileMode.Open))
        using (var reader = new XmlTextReader(stream))
        {
            // A null resolver keeps the reader from loading external DTDs or entities referenced
            // by the document.
            reader.XmlResolver = null;
            // The as cast yields null rather than an exception if the deserialized object is not
            // an Address.
            return serializer.Deserialize(reader) as Address;
        }
    }

    /// <summary>
    /// Only null is replaced; empty or whitespace strings come back unchanged.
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
