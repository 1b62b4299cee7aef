/*
 * A list response: the base valid flag and message, plus the result count and whether more results
 * remain.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("DefaultListGSONResponse")]
public class DefaultListGSONResponse : DefaultGSONResponse
{
	[XmlElement("count", typeof(int))]
	public int count;

	[XmlElement("hasMoreResults", typeof(bool))]
	public bool hasMoreResults;

	public DefaultListGSONResponse() : base()
	{
	}
}
