using System.Xml.Serialization;

// A group as the group calls answer it: a ConnectionGroupResponse under the name the menus use.
[System.Serializable]
[XmlRootAttribute("ConnectionGroupResponseJacked")]
public class ConnectionGroupResponseJacked : ConnectionGroupResponse{
	
	public ConnectionGroupResponseJacked()
	{
	}
}
