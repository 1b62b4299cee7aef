/*
 * Serializable permission entry holding converted permissions, connection and connection group
 * plus exclude, blocked and friendGroup flags. It is built from a UserPermissionsResponse by
 * passing each nested object through its explicit cast operator.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[Serializable]
[XmlRootAttribute("UserPermissionsData")]
public class UserPermissionsData
{
	[XmlElement("permissions", typeof(PermissionsData))]
	public PermissionsData permissions;
	[XmlElement("connection", typeof(ConnectionData))]
	public ConnectionData connection;
	[XmlElement("connectionGroup", typeof(ConnectionGroupData))]
	public ConnectionGroupData connectionGroup;
	[XmlElement("exclude", typeof(bool))]
	public bool exclude;
	[XmlElement("blocked", typeof(bool))]
	public bool blocked;
	[XmlElement("friendGroup", typeof(bool))]
	public bool friendGroup;
	
	public UserPermissionsData ()
	{
	}
	
	/// <summary>
	/// response must not be null. A null nested permissions becomes an all-false PermissionsData,
	/// because that cast always returns an instance.
	/// </summary>
	public UserPermissionsData (UserPermissionsResponse response)
	{
		this.permissions = (PermissionsData)response.permissions;
		this.connection = (ConnectionData)response.connection;
		this.connectionGroup = (ConnectionGroupData)response.connectionGroup;
		this.exclude = response.exclude;
		this.blocked = response.blocked;
		this.friendGroup = response.friendGroup;
	}
	
	public static explicit operator UserPermissionsData(UserPermissionsResponse level)
	{
		UserPermissionsData data = new UserPermissionsData(level);
		return data;
	}
}
