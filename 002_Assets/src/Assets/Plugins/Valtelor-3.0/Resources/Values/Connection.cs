using System.Xml.Serialization;

// A connection between the logged in account and another account (friend, follower, pending request).
// The account part (connectionAccountId, display, profileImage) is in ConnectionJacked.
[System.Serializable]
[XmlRootAttribute("Connection")]
public class Connection : ConnectionJacked{
	[XmlElement("connectionId", typeof(int))] public int connectionId;
	[XmlElement("connectionPendingId", typeof(string))] public string connectionPendingId;//could be null from the response
	[XmlElement("isFriend", typeof(bool))] public bool isFriend;
	[XmlElement("isFriendRequestPending", typeof(bool))] public bool isFriendRequestPending;
	
	public Connection()
	{
	}
	
	public Connection(ConnectionData data)
	{
		if (data != null) {
			connectionId = data.connectionId;
			display = data.display;
		}
	}
}
