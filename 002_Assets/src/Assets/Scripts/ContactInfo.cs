/*
 * Holds contact channels (address, time zone, email, phones, fax, web and a code501c3 value) as an
 * object that can be saved to and loaded from an XML file. Every value except the address is kept
 * as text. The string getters return an empty string in place of null, so display code can use
 * them directly.
 */
using System.IO;
using System.Xml.Serialization;

[XmlRootAttribute("ContactInfo")]
public class ContactInfo{

    /// <summary>
    /// This is the only field without a null-safe getter, so it is null when the XML has no address
    /// element.
    /// </summary>
    [XmlElement("address", typeof(Address))]
    public Address address;

    [XmlElement("timeZone", typeof(string))]
    public string timeZone;

    [XmlElement("emailAddress", typeof(string))]
    public string emailAddress;

    [XmlElement("businessPhone", typeof(string))]
    public string businessPhone;

    /// <summary>
    /// It is stored as text, not a number, so its format is whatever the XML supplies; nothing here
    /// parses or checks it.
    /// </summary>
    [XmlElement("utcOffset", typeof(string))]
    public string utcOffset;

    [XmlElement("code501c3", typeof(string))]
    public string code501c3;

    [XmlElement("homePhone", typeof(string))]
    public string homePhone;

    [XmlElement("cellPhone", typeof(string))]
    public string cellPhone;

    [XmlElement("faxNumber", typeof(string))]
    public string faxNumber;

    [XmlElement("web", typeof(string))]
    public string web;


    public string getTimeZone()  {   return returnEmptyStringIfNull(timeZone);  }

    public string getEmailAddress()    {   return returnEmptyStringIfNull(emailAddress);   }

    public string getBusinessPhone()   {   return returnEmptyStringIfNull(businessPhone);  }

    public string getUtcOffset()       {   return returnEmptyStringIfNull(utcOffset);  }

    public string getCode501c3()       {   return returnEmptyStringIfNull(code501c3);  }

    public string getHomePhone()   {   return returnEmptyStringIfNull(homePhone);  }

    public string getCellPhone()  {   return returnEmptyStringIfNull(cellPhone);  }

    public string getFaxNumber()  {   return returnEmptyStringIfNull(faxNumber);  }

    public string getWeb()  {   return returnEmptyStringIfNull(web);  }


    // Save data to XML file
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(ContactInfo));
        // Create mode overwrites any existing file at path.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    // Load data from an XML file create an instance of ContactInfo class from data
    public static ContactInfo Load(string path)
    {
        var serializer = new XmlSerializer(typeof(ContactInfo));
        using (var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as ContactInfo;
        }
    }

    private string returnEmptyStringIfNull(string toCheck)
    {
        if(toCheck == null)
            return string.Empty;
        else
            return toCheck;
    }
}
