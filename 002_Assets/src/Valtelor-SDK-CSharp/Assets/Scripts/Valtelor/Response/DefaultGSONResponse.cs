/*
 * Adds nothing to the base except its own XML root name.
 */
using System.Xml.Serialization;

namespace Valtelor
{
	[XmlRoot("DefaultGSONResponse")]
	public class DefaultGSONResponse : BaseGSONResponse
	{
		public DefaultGSONResponse() : base()
		{
		}
	}
}
