/*
 * Login response: the base status plus the logged-in account.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("LogInResponse")]
public class LogInResponse : DefaultGSONResponse
{
	[XmlElement("account", typeof(Account))]
	public Account account;

	public LogInResponse() : base()
	{
	}
}
