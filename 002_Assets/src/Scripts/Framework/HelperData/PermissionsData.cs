/*
 * Serializable read, write, delete and add flags copied from a Permissions response. The default
 * constructor and a null response both leave all four flags false, so the explicit cast never
 * returns null.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("PermissionsData")]
public class PermissionsData
{
	[XmlElement("read", typeof(bool))]
	public bool read;
	[XmlElement("write", typeof(bool))]
	public bool write;
	[XmlElement("delete", typeof(bool))]
	public bool delete;
	[XmlElement("add", typeof(bool))]
	public bool add;

	public PermissionsData ()
	{
		this.read = false;
		this.write = false;
		this.delete = false;
		this.add = false;
	}

	public PermissionsData (Permissions response)
	{
		if(response != null)
		{
			this.read = response.read;
			this.write = response.write;
			this.delete = response.delete;
			this.add = response.add;
		}
	}

	public static explicit operator PermissionsData(Permissions response)
	{
		PermissionsData permissionsData = new PermissionsData(response);
		return permissionsData;
	}
}
