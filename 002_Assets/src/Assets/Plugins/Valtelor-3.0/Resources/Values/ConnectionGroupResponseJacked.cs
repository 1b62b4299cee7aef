using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[System.Serializable]
[XmlRootAttribute("ConnectionGroupResponseJacked")]
public class ConnectionGroupResponseJacked : DefaultGSONResponse{
	[XmlElement("name", typeof(string))] public string name;//could be null from the resonse
	[XmlArray("connections")] public ConnectionJacked[] connections;//can be null from the response
	[XmlElement("connectionGroupId", typeof(int))] public int connectionGroupId;
	
	public ConnectionGroupResponseJacked()
	{
	}
	
	public string getName ()
	{
		return returnEmptyStringIfNull(name);
	}	
	
	public int getConnectionsCount ()
	{
		if (connections == null) { return 0; }
		return connections.Length;
	}
}
