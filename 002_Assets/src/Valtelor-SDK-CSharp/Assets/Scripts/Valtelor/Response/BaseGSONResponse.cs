/*
 * Base of the server responses. It holds the valid flag and message that every subclass inherits,
 * and can save or load any response as an XML file with XmlSerializer.
 */
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Valtelor
{
	[XmlRoot("BaseGSONResponse")]
	public class BaseGSONResponse
	{
		[XmlElement("valid", typeof(bool))]
		public bool valid;

		[XmlElement("message", typeof(string))]
		public string message;

		public BaseGSONResponse()
		{
		}

		// -------------------------------------------------SERIALIZE AND DESERIALIZATION CODE-------------

		public virtual void Save(string path)
		{
			// GetType() makes the serializer cover the subclass's own fields as well as these two.
			Serialize(path, GetType());
		}

		public void Save<T>(string path)
		{
			Serialize(path, typeof(T));
		}

		public static T Load<T>(string path)
		{
			var serializer = new XmlSerializer(typeof(T));
			using(var stream = new FileStream(path, FileMode.Open))
			using(var reader = new XmlTextReader(stream))
			{
				// With no resolver set, the reader does not fetch any external DTDs or entities
				// that the file names.
				reader.XmlResolver = null;
				return (T)serializer.Deserialize(reader);
			}
		}

		public static BaseGSONResponse Load(string path)
		{
			return Load<BaseGSONResponse>(path);
		}

		private void Serialize(string path, System.Type type)
		{
			var serializer = new XmlSerializer(type);
			// FileMode.Create overwrites any file already at the path.
			using(var stream = new FileStream(path, FileMode.Create))
			{
				serializer.Serialize(stream, this);
			}
		}

		//----------------------------------HELPER FUNCTIONS------------------------
		protected string returnEmptyStringIfNull(string toCheck)
		{
			if(toCheck == null)
			{
				return string.Empty;
			}

			return toCheck;
		}
	}
}
