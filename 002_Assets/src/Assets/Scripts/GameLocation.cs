/*
 * Stores a place as an address, a description and float coordinates, and can be serialized to an
 * XML file.
 */
using System.Globalization;
using System.IO;
using System.Xml.Serialization;

[XmlRootAttribute("GameLocation")]
public class GameLocation{

    [XmlElement("address", typeof(string))]
    public string address;

    [XmlElement("latitude", typeof(float))]
    public float _latitude;

    [XmlElement("longitude", typeof(float))]
    public float _longitude;

    [XmlElement("locationDescription", typeof(string))]
    public string locationDescription;


    /// <summary>
    /// These write-only string setters parse text into the float fields using the invariant
    /// culture, so "12.5" gives 12.5 even where the local culture uses a comma decimal. Null or
    /// non-numeric text throws. Because they have no getter, XmlSerializer skips them, and the
    /// latitude element binds to _latitude instead.
    /// </summary>
    public string latitude { set { _latitude = float.Parse (value, CultureInfo.InvariantCulture); } }

    public string longitude { set { _longitude = float.Parse (value, CultureInfo.InvariantCulture); } }


    // Save data to XML file
    public void Save(string path)
    {
        var serializer = new XmlSerializer(typeof(GameLocation));
        using (var stream = new FileStream(path, FileMode.Create))
        {
            serializer.Serialize(stream, this);
        }
    }

    // Load data from an XML file create an instance of GameLocation class from data
    public static GameLocation Load(string path)
    {
        var serializer = new XmlSerializer(typeof(GameLocation));
        using (var stream = new FileStream(path, FileMode.Open))
        {
            return serializer.Deserialize(stream) as GameLocation;
        }
    }
}
