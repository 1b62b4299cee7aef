/*
 * Models a person's name parts and contact details as an object that can be written to an XML file
 * and read back. Each string getter returns the field's value, or an empty string when the field
 * is null, so callers need no null checks. The public fields themselves can still be null after
 * loading XML that leaves out an element.
 */
using System.IO;
using System.Xml.Serialization;

[XmlRootAttribute("Contact")]
public class Contact{

    [XmlElement("prefix", typeof(string))]
    public string prefix;

    [XmlElement("suffix", typeof(string))]
    public string suffix;

    [XmlElement("contactInfo", typeof(ContactInfo))]
    public ContactInfo contactInfo;

    [XmlElement("firstName", typeof(string))]
    public string firstName;

    [XmlElement("lastName", typeof(string))]
    public string lastName;

    [XmlElement("display", typeof(string))]
    public string display;

    [XmlElement("title", typeof(string))]
    public string title;

    [XmlElement("middleName", typeof(string))]
    public string middleName;


    public string getPrefix()  {   return returnEmptyStringIfNull(prefix);  }

    public string getSuffix()  {   return returnEmptyStringIfNull(suffix);  }

    public string getFirstName()   {   return returnEmptyStringIfNull(firstName);  }

    public string getLastName()    {   return returnEmptyStringIfNull(lastName);   }

    public string getDisplay()     {   return returnEmptyStringIfNull(display);    }

    public string getTitle()       {   return returnEmptyStringIfNull(title);  }

    public string getMiddleName()  {   return returnEmptyStringIfNull(middleName);  }


    // Save data to XML file
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(Contact));
        // FileMode.Create makes a new file or truncates an existing one, so a save fully replaces
        // the earlier contents.
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    // Load data from an XML file create an instance of Contact class from data
    public static Contact Load(string path)
    {
        var serializer = new XmlSerializer(typeof(Contact));
        // FileMode.Open throws if the file does not exist, and Deserialize throws on malformed
        // XML.
        using (var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as Contact;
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
