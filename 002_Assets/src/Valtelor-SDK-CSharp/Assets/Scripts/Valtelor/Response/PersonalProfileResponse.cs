/*
 * Adds no fields: the base valid flag and message under its own root.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("PersonalProfileResponse")]
public class PersonalProfileResponse : DefaultGSONResponse
{
	public PersonalProfileResponse() : base()
	{
	}
}
