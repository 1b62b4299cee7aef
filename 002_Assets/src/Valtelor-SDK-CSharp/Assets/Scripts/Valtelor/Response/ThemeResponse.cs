/*
 * Theme response: a name and description, plus three name/value arrays for images, colours and
 * strings.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("ThemeResponse")]
public class ThemeResponse : DefaultGSONResponse
{
	[XmlElement("themeName", typeof(string))]
	public string themeName;

	[XmlElement("description", typeof(string))]
	public string description;

	[XmlArray("images")]
	public NameValueResponse[] images;

	[XmlArray("colorValues")]
	public NameValueResponse[] colorValues;

	[XmlArray("strings")]
	public NameValueResponse[] strings;

	public ThemeResponse() : base()
	{
	}
}
