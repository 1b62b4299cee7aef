/*
 * Holds a followers list plus friend, following and item counts; the list is read from connections
 * with connection items, and its getters give a count of 0 and an empty list when the list is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetFollowersResponse")]
public class GetFollowersResponse : DefaultResponse{
	[XmlArray("connections"), XmlArrayItem("connection", typeof(Connection))] public List<Connection> connections;
	[XmlElement("friendCount")] public int friendCount;
	[XmlElement("followingCount")] public int followingCount;
	[XmlElement("itemCount")] public int itemCount;
	
	public GetFollowersResponse()
	{
	}
	
	public List<Connection> getConnections ()
	{
		return returnEmptyConnectionArrayIfNull(connections);
	}
	
	public int getConnectionsCount ()
	{
		if (connections == null) { return 0; }
		return connections.Count;
	}
	
	/// <summary>
	/// Index must lie in 0 to getConnectionsCount() - 1 on a non-null list; otherwise the access
	/// throws.
	/// </summary>
	public Connection getConnection (int ConnectionIndex)
	{
		return connections [ConnectionIndex];
	}

	public override void Save(string path)
	{
		base.Save<GetFollowersResponse>(path);
	}

	public static new GetFollowersResponse Load(string path)
	{
		return DefaultResponse.Load<GetFollowersResponse>(path);
	}

	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck)
	{
		if (toCheck == null) { return new List<Connection>(); }
		return toCheck;
	}
}
