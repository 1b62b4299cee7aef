/*
 * Sign-up response: only the base valid flag and message.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("SignUpResponse")]
public class SignUpResponse : DefaultGSONResponse
{
	public SignUpResponse() : base()
	{
	}
}
