/*
 * User settings response: no fields beyond the base status.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("UserSettingsResponse")]
public class UserSettingsResponse : DefaultGSONResponse
{
	public UserSettingsResponse() : base()
	{
	}
}
