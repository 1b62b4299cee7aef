/*
 * Holds a name and a string value read from a NameValueResponse through its getters, serialized
 * under the NameValueData XML root.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("NameValueData")]
public class NameValueData
{
	[XmlElement("name", typeof(string))]
	public string name;

	[XmlElement("valueString", typeof(string))]
	public string valueString;

	public NameValueData ()
	{
	}

	/// <summary>
	/// obj must not be null, since both getters are called on it.
	/// </summary>
	public NameValueData (NameValueResponse obj)
	{
		this.name = obj.getName();
		this.valueString = obj.getValueString();
	}
}
