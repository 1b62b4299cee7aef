/*
 * Holds a list of albums from friends, each an album item within listResponse, with an itemCount,
 * and saves or loads itself through the generic DefaultResponse helpers typed to this class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetFriendsAlbumsResponse")]
public class GetFriendsAlbumsResponse : DefaultResponse{
	[XmlArray("listResponse"), XmlArrayItem("album", typeof(Album))] public List<Album> listResponse;
	[XmlElement("itemCount")] public int itemCount;
	
	public GetFriendsAlbumsResponse()
	{
	}

	public override void Save(string path)
	{
		base.Save<GetFriendsAlbumsResponse>(path);
	}

	public static new GetFriendsAlbumsResponse Load(string path)
	{
		return DefaultResponse.Load<GetFriendsAlbumsResponse>(path);
	}
}
