/*
 * Same shape as the base response, with its own XML root element.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("PostalCodeResponse")]
public class PostalCodeResponse : DefaultGSONResponse
{
	public PostalCodeResponse() : base()
	{
	}
}
