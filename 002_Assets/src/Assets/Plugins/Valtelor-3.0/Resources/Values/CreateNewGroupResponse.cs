/*
 * Holds the result of creating a group: its name, id, description, owner, image URL, permissions
 * and a list of connections, each serialized as a connection item inside connections. Getters turn
 * null strings and a null list into empty values, and Save and Load pass this type to the generic
 * helpers on DefaultResponse.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("CreateNewGroupResponse")]
public class CreateNewGroupResponse : DefaultResponse{
	[XmlElement("name", typeof(string))] public string name;
	[XmlElement("connectionGroupId", typeof(int))] public int connectionGroupId;
	[XmlArrayItem("connection", typeof(Connection)), XmlArray("connections")] public List<Connection> connections;
	[XmlElement("description", typeof(string))] public string description;
	[XmlElement("ownerAccountId", typeof(int))] public int ownerAccountId;
	[XmlElement("imageURL", typeof(string))] public string imageURL;
	[XmlElement("groupPermissions", typeof(GroupPermissions))] public GroupPermissions groupPermissions;
	
	public CreateNewGroupResponse ()
	{
	}
	
	public string getName ()
	{
		return returnEmptyStringIfNull(name);
	}
	
	/// <summary>
	/// The returned list is the stored one when present, so changes to it affect this object; when
	/// connections is null a new empty list is returned on each call and is not kept.
	/// </summary>
	public List<Connection> getConnections ()
	{
		return returnEmptyConnectionArrayIfNull(connections);
	}
	
	public int getConnectionsCount ()
	{
		if (connections == null) { return 0; }
		return connections.Count;
	}
	
	public Connection getConnection (int ConnectionIndex)
	{
		return connections [ConnectionIndex];
	}
	
	public string getDescription ()
	{
		return returnEmptyStringIfNull(description);
	}
	
	public string getImageURL ()
	{
		return returnEmptyStringIfNull(imageURL);
	}
	
	public override void Save(string path)
	{
		base.Save<CreateNewGroupResponse>(path);
	}

	public static new CreateNewGroupResponse Load(string path)
	{
		return DefaultResponse.Load<CreateNewGroupResponse>(path);
	}

	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck)
	{
		if (toCheck == null) { return new List<Connection>(); } return toCheck;
	}
}
