/*
 * Carries an asset reference with its URL, status message, coordinates and validity flag, and can
 * be serialized to and from an XML file.
 */
using System.IO;
using System.Xml.Serialization;

[XmlRootAttribute("CoverAsset")]
public class CoverAsset
{
	[XmlElement("returning")]
	public string returning;

	[XmlElement("url")]
	public string url;

	/// <summary>
	/// This field, the coordinates and valid are value types, so they default to 0 or false when
	/// their element is absent and cannot signal a missing value.
	/// </summary>
	[XmlElement("assetId")]
	public int assetId;

	[XmlElement("message")]
	public string message;

	[XmlElement("latitude")]
	public double latitude;

	[XmlElement("longitude")]
	public double longitude;

	[XmlElement("valid")]
	public bool valid;

	/// <summary>
	/// Only the three string fields get null-safe getters.
	/// </summary>
	public string getReturning ()
	{
		return returnEmptyStringIfNull (returning);
	}

	public string getUrl ()
	{
		return returnEmptyStringIfNull (url);
	}

	public string getMessage ()
	{
		return returnEmptyStringIfNull (message);
	}

	// Save data to XML file
	public void Save (string path)
	{
		var serializer = new XmlSerializer (typeof(CoverAsset));
		using (var stream = new FileStream (path, FileMode.Create)) {
			serializer.Serialize (stream, this);
		}
	}

	// Load data from an XML file create an instance of CoverAsset class from data
	public static CoverAsset Load (string path)
	{
		var serializer = new XmlSerializer (typeof(CoverAsset));
		// Throws when the file is missing.
		using (var stream = new FileStream (path, FileMode.Open)) {
			return serializer.Deserialize (stream) as CoverAsset;
		}
	}

	private string returnEmptyStringIfNull (string toCheck)
	{
		if (toCheck == null)
			return string.Empty;
		else
			return toCheck;
	}
}
