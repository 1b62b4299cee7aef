/*
 * Adds no fields; it is the base status under its own XML root.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("RegisterApnsTokenResponse")]
public class RegisterApnsTokenResponse : DefaultGSONResponse
{
	public RegisterApnsTokenResponse() : base()
	{
	}
}
