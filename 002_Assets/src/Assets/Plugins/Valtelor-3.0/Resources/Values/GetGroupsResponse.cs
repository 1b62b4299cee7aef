/*
 * A page of groups: each group element under listResponse becomes a ConnectionGroupResponseJacked,
 * and itemCount is read as sent.
 */
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetGroupsResponse")]
public class GetGroupsResponse : DefaultGSONResponse{
	[XmlArrayItem("group", typeof(ConnectionGroupResponseJacked)), XmlArray("listResponse")] public List<ConnectionGroupResponseJacked> listResponse;
	[XmlElement("itemCount", typeof(int))] public int itemCount;
	
	public GetGroupsResponse()
	{
	}
}
