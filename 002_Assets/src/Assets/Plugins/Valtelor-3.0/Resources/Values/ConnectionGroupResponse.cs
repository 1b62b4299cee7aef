/*
 * Holds a connection group as read from or written to XML, or built from a ConnectionGroupData by
 * copying its fields and converting each connection and the permissions by explicit cast.
 * Accessors let callers read name, description and connection count without first checking for a
 * null array. Save and Load round-trip the object through the typed helpers of its base classes.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[System.Serializable]
[XmlRootAttribute("ConnectionGroupResponse")]
public class ConnectionGroupResponse : DefaultGSONResponse{
	[XmlElement("name", typeof(string))] public string name;//could be null from the resonse
	[XmlElement("description", typeof(string))] public string description;//could be null from the response
	[XmlArray("connections")] public Connection[] connections;//can be null from the response
	[XmlElement("thumbnailURL", typeof(string))] public string thumbnailURL;//could be null from the response
	[XmlElement("groupPermissions", typeof(GroupPermissions))] public GroupPermissions groupPermissions;//can be null from the response
	[XmlElement("ownerId", typeof(int))] public int ownerId;
	[XmlElement("connectionGroupId", typeof(int))] public int connectionGroupId;
	[XmlElement("groupType", typeof(string))] public string groupType;
	
	public ConnectionGroupResponse()
	{
	}
	
	public ConnectionGroupResponse(ConnectionGroupData data)
	{
		// A null data leaves every field at its default: strings and the array null, ids zero.
		if (data != null) {
			name = data.name;
			description = data.description;
			
			// When the source has no connections the array stays null, so getConnectionsCount
			// reports 0.
			if (data.connections != null) {
				List<Connection> tempConnections = new List<Connection>();
				foreach (ConnectionData item in data.connections) {
					Connection tempConnection = (Connection)item;
					tempConnections.Add(tempConnection);
				}
				connections = tempConnections.ToArray();
			}
			
			thumbnailURL = data.thumbnailURL;
			ownerId = data.ownerId;
			groupType = data.groupType;
			groupPermissions = (GroupPermissions)data.groupPermissions;
			connectionGroupId = data.connectionGroupId;
		}
	}
	
	public string getName ()
	{
		return returnEmptyStringIfNull(name);
	}	
	
	public string getDescription ()
	{
		return returnEmptyStringIfNull(description);
	}
	
	public int getConnectionsCount ()
	{
		if (connections == null) { return 0; }
		return connections.Length;
	}
	
	/// <summary>
	/// Needs a non-null array and an index from 0 to getConnectionsCount() - 1; otherwise the array
	/// access throws.
	/// </summary>
	public Connection getConnection (int ConnectionIndex)
	{
		return connections [ConnectionIndex];
	}
	
	public override void Save(string path)
	{
		base.Save<ConnectionGroupResponse>(path);
	}

	public static new ConnectionGroupResponse Load(string path)
	{
		return BaseGSONResponse.Load<ConnectionGroupResponse>(path);
	}
	
	/// <summary>
	/// Lets callers write (ConnectionGroupResponse)data; since it always constructs, a null data
	/// yields a response with default fields, not null.
	/// </summary>
	public static explicit operator ConnectionGroupResponse(ConnectionGroupData data)
    {
		ConnectionGroupResponse item = new ConnectionGroupResponse(data);
        return item;
    }
}
