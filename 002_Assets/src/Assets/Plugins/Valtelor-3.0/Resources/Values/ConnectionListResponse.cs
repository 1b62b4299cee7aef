/*
 * Stores a connection list result whose counts, flags and texts are XML attributes and whose
 * connections form an XML array, and writes or reads it as a whole file with XmlSerializer.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

[XmlRootAttribute("ConnectionListResponse")]
public class ConnectionListResponse {
	[XmlAttribute("itemCount", typeof(int))] public int itemCount;
	[XmlAttribute("friendCount", typeof(int))] public int friendCount;
	[XmlAttribute("followingCount", typeof(int))] public int followingCount;
	[XmlAttribute("valid", typeof(bool))] public bool valid;
	[XmlArray("connections")] public Connection[] connections;
	[XmlAttribute("message", typeof(string))] public string message;
	[XmlAttribute("returning", typeof(string))] public string returning;
	
	public ConnectionListResponse ()
	{
	}
	
	public string getMessage ()
	{
		return returnEmptyStringIfNull(message);
	}
	
	public string getReturning ()
	{
		return returnEmptyStringIfNull(returning);
	}
	
	public void Save(string path)
	{		
		XmlSerializer serializer = new XmlSerializer(typeof(ConnectionListResponse));
		// FileMode.Create replaces any existing file at path, so each save fully overwrites the
		// previous one.
		using(FileStream stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream, this);
		}
	}

	public static ConnectionListResponse Load(string path)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(ConnectionListResponse));
		// FileMode.Open throws if no file exists at path.
		using(FileStream stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as ConnectionListResponse;
		}
	}

	/// <summary>
	/// getMessage and getReturning use this so callers get string.Empty instead of null when the
	/// attribute was absent.
	/// </summary>
	private string returnEmptyStringIfNull(string toCheck)
	{
		if (toCheck == null) { return string.Empty; } return toCheck;
	}
}
