/*
 * Holds one album as read from XML: its connections, connection groups, assets, likes, comments,
 * dates, cover and counters. Getters shield callers from null text fields and a null connection
 * list, while indexed access goes straight to the list. Save and Load hand this type to the
 * generic DefaultResponse helpers.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetAlbumResponse")]
public class GetAlbumResponse : DefaultResponse {
	[XmlArrayItem("connection", typeof(Connection)), XmlArray("connections")] public List<Connection> connections;
	[XmlArrayItem("group", typeof(ConnectionGroupResponse)), XmlArray("connectionGroups")] public List<ConnectionGroupResponse> connectionGroups;
	/// <summary>
	/// XmlElement on a list, not XmlArray, so each like is a repeated likes element directly under
	/// the root with no wrapper element; comments below is serialized the same way.
	/// </summary>
	[XmlElement("likes")] public List<string> likes;
	[XmlArray("assets"), XmlArrayItem("asset", typeof(Asset))] public List<Asset> assets;
	[XmlElement("comments")] public List<string> comments;
	[XmlElement("description")] public string description;
	[XmlElement("tags")] public string tags;
	/// <summary>
	/// Dates are kept as double in whatever numeric form the XML carries; nothing here converts
	/// them.
	/// </summary>
	[XmlElement("startDate")] public double startDate;
	[XmlElement("endDate")] public double endDate;
	[XmlElement("title")] public string title;
	[XmlElement("visibility")] public string visibility;
	[XmlElement("coverAsset", typeof(CoverAsset))] public CoverAsset coverAsset;
	[XmlElement("albumId")] public int albumId;
	[XmlElement("likesCount")] public int likesCount;
	[XmlElement("ownerId")] public int ownerId;
	[XmlElement("assetCount")] public int assetCount;
	[XmlElement("commentsCount")] public int commentsCount;
	[XmlElement("userCount")] public int userCount;
	[XmlElement("hasLiked")] public bool hasLiked;
	
	public GetAlbumResponse()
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
	/// Needs connections to be non-null and the index within 0 to getConnectionsCount() - 1, or the
	/// list access throws.
	/// </summary>
	public Connection getConnection (int ConnectionIndex)
	{
		return connections [ConnectionIndex];
	}
	
	public string getDescription ()
	{
		return returnEmptyStringIfNull(description);
	}
	
	public string getTags ()
	{
		return returnEmptyStringIfNull(tags);
	}
	
	public string getTitle ()
	{
		return returnEmptyStringIfNull(title);
	}
	
	public string getVisibility ()
	{
		return returnEmptyStringIfNull(visibility);
	}
	
	public override void Save(string path)
	{
		base.Save<GetAlbumResponse>(path);
	}

	public static new GetAlbumResponse Load(string path)
	{
		return DefaultResponse.Load<GetAlbumResponse>(path);
	}
	
	private List<Connection> returnEmptyConnectionArrayIfNull(List<Connection> toCheck)
	{
		if (toCheck == null) { return new List<Connection>(); } return toCheck;
	}
}
