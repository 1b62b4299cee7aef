/*
 * Adds no fields; only the XML root element differs from the base.
 */
using System.Xml.Serialization;

namespace Valtelor
{
	[XmlRoot("DefaultResponse")]
	public class DefaultResponse : BaseGSONResponse
	{
		public DefaultResponse() : base()
		{
		}
	}
}
