using System.Xml.Serialization;

// The account part of a Connection: what GroupDetailMenu lists for the members of a group.
[System.Serializable]
[XmlRootAttribute("ConnectionJacked")]
public class ConnectionJacked {
	[XmlElement("connectionAccountId", typeof(string))] public string connectionAccountId;
	[XmlElement("display", typeof(string))] public string display;//could be null from the response
	[XmlElement("profileImage", typeof(string))] public string profileImage;//could be null from the response
	
	public ConnectionJacked()
	{
	}
	
	public string getConnectionAccountId ()
	{
		return returnEmptyStringIfNull(connectionAccountId);
	}
	
	public string getDisplay ()
	{
		return returnEmptyStringIfNull(display);
	}
	
	public string getProfileImage ()
	{
		return returnEmptyStringIfNull(profileImage);
	}
	
	private string returnEmptyStringIfNull (string toCheck)
	{
		if (toCheck == null) { return string.Empty; }
		return toCheck;
	}
}
