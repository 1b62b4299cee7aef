/*
 * Holds a token, a name and a numeric version read from XML; getToken and getName return the text
 * fields with nulls masked, and Save and Load go through DefaultResponse typed to this class.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using Valtelor;

[XmlRootAttribute("GetFBTokenResponse")]
public class GetFBTokenResponse : DefaultResponse {
	[XmlElement("token")] public string token;
	[XmlElement("name")] public string name;
	[XmlElement("version")] public double version;
	
	public GetFBTokenResponse()
	{
	}
	
	public string getToken ()
	{
		return returnEmptyStringIfNull(token);
	}
	
	public string getName ()
	{
		return returnEmptyStringIfNull(name);
	}

	public override void Save(string path)
	{
		base.Save<GetFBTokenResponse>(path);
	}

	public static new GetFBTokenResponse Load(string path)
	{
		return DefaultResponse.Load<GetFBTokenResponse>(path);
	}
}
