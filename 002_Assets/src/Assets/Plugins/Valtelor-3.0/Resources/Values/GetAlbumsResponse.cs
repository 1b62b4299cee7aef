/*
 * Holds a page of albums, each serialized as an album item inside listResponse, together with
 * itemCount, and saves or loads itself through the generic DefaultResponse helpers typed to this
 * class.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetAlbumsResponse")]
public class GetAlbumsResponse : DefaultResponse {
	[XmlElement("itemCount")] public int itemCount;
	[XmlArrayItem("album", typeof(Album)), XmlArray("listResponse")] public List<Album> listResponse;
	
	public GetAlbumsResponse()
	{
	}

	public override void Save(string path)
	{
		base.Save<GetAlbumsResponse>(path);
	}

	public static new GetAlbumsResponse Load(string path)
	{
		return DefaultResponse.Load<GetAlbumsResponse>(path);
	}
}
