/*
 * XML-serializable copy of a Connection's id and display name; a Connection converts to it
 * implicitly and back explicitly.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("ConnectionData")]
public class ConnectionData
{
	[XmlElement("connectionId", typeof(int))]
	public int connectionId;
	[XmlElement("display", typeof(string))]
	public string display;

	public ConnectionData ()
	{
	}

	public ConnectionData (Connection response)
	{
		// A null Connection leaves connectionId 0 and display null.
		if(response != null)
		{
			this.connectionId = response.connectionId;
			this.display = response.display;
		}
	}

	public static implicit operator ConnectionData(Connection response)
	{
		ConnectionData connectionData = new ConnectionData(response);
		return connectionData;
	}

	public static explicit operator Connection(ConnectionData data)
	{
		return new Connection(data);
	}
}
