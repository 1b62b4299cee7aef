/*
 * Holds a friends list read from connections with connection items, along with item, friend and
 * following counts, and round-trips through the DefaultResponse helpers typed to this class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetFriendsResponse")]
public class GetFriendsResponse : DefaultResponse{
	[XmlArrayItem("connection", typeof(Connection)), XmlArray("connections")] public List<Connection> connections;
	[XmlElement("itemCount", typeof(int))] public int itemCount;
	[XmlElement("friendCount", typeof(int))] public int friendCount;
	[XmlElement("followingCount", typeof(int))] public int followingCount;
	
	public GetFriendsResponse()
	{
	}
	
	/// <summary>
	/// Returns the stored list itself when set, so edits reach this object; a null list yields a
	/// fresh empty list on each call that is not stored.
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

	public override void Save(string path)
	{
		base.Save<GetFriendsResponse>(path);
	}

	public static new GetFriendsResponse Load(string path)
	{
		return DefaultResponse.Load<GetFriendsResponse>(path);
	}

	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck)
	{
		if (toCheck == null) { return new List<Connection>(); }
		return toCheck;
	}
}
