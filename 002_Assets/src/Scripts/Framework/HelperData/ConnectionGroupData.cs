/*
 * XML-serializable copy of a ConnectionGroupResponse, built implicitly from it: scalar fields are
 * copied, each Connection becomes a ConnectionData, and the permissions become
 * GroupPermissionsData. A null response leaves every field at its default with an empty
 * connections list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("ConnectionGroupData")]
public class ConnectionGroupData
{
	[XmlElement("connectionGroupId", typeof(int))]
	public int connectionGroupId;
	[XmlElement("ownerId", typeof(int))]
	public int ownerId;
	[XmlElement("name", typeof(string))]
	public string name;
	[XmlElement("description", typeof(string))]
	public string description;
	[XmlElement("groupType", typeof(string))]
	public string groupType;
	[XmlElement("thumbnailURL", typeof(string))]
	public string thumbnailURL;
	[XmlArray("connections")]
	public List<ConnectionData> connections = new List<ConnectionData>();
	[XmlElement("groupPermissions", typeof(GroupPermissionsData))]
	public GroupPermissionsData groupPermissions;

	public ConnectionGroupData ()
	{
	}

	public ConnectionGroupData (ConnectionGroupResponse response)
	{
		if(response != null)
		{
			this.connectionGroupId = response.connectionGroupId;
			this.ownerId = response.ownerId;
			this.name = response.name;
			this.description = response.description;
			this.groupType = response.groupType;
			this.thumbnailURL = response.thumbnailURL;
			// Null connections or permissions are skipped, leaving the list empty and
			// groupPermissions null.
			if(response.connections != null)
			{
				foreach(Connection connection in response.connections)
				{
					// Goes through ConnectionData's implicit conversion from Connection.
					this.connections.Add((ConnectionData)connection);
				}
			}
			if(response.groupPermissions != null)
			{
				this.groupPermissions = (GroupPermissionsData)response.groupPermissions;
			}
		}
	}

	public static implicit operator ConnectionGroupData(ConnectionGroupResponse response)
	{
		ConnectionGroupData groupData = new ConnectionGroupData(response);
		return groupData;
	}
}
