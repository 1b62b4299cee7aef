/*
 * Holds four access flags (read, write, delete and add) that can be loaded from XML or converted
 * from a PermissionsData object.
 */
using System.Xml.Serialization;
using UnityEngine;
using Valtelor;

[XmlRootAttribute("Permissions")]
public class Permissions : DefaultGSONResponse
{
	
	[XmlElement("read")]
	public bool read;
	
	[XmlElement("write")]
	public bool write;
	
	[XmlElement("delete")]
	public bool delete;
	
	[XmlElement("add")]
	public bool add;

    public Permissions() { }

    public Permissions(PermissionsData data)
    {
        // A null data argument leaves all four flags false instead of throwing.
        if (data != null)
        {
            read = data.read;
            write = data.write;
            delete = data.delete;
            add = data.add;
        }
    }
	
	public override void Save(string path)
	{
        Save<Permissions>(path);
	}
	
	/// <summary>
	/// The new modifier hides the inherited static Load, so callers get a Permissions without a
	/// cast.
	/// </summary>
	public static new Permissions Load (string path)
	{
        return BaseGSONResponse.Load<Permissions>(path);
	}

    public static explicit operator Permissions(PermissionsData data)
    {
        var response = new Permissions(data);

        return response;
    }
}
