/*
 * One user's entry in a permissions list: the permissions themselves, the connection or connection
 * group they apply to, and the exclude, blocked and friend-group flags. It comes from XML, or is
 * built from a UserPermissionsData through the constructor or the cast.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("UserPermissionsResponse")]
public class UserPermissionsResponse : DefaultGSONResponse
{
    [XmlElement("permissions", Type = typeof(Permissions))]
    public Permissions permissions = null;
    
    [XmlElement("connection", Type = typeof(Connection))]
    public Connection connection = null;
    
    [XmlElement("connectionGroup", Type = typeof(ConnectionGroupResponse))]
    public ConnectionGroupResponse connectionGroup = null;
    
    [XmlElement("exclude", Type = typeof(System.Boolean))]
    public bool exclude;
    
    [XmlElement("blocked", Type = typeof(System.Boolean))]
    public bool blocked;
    
    [XmlElement("friendGroup", Type = typeof(System.Boolean))]
    public bool friendGroup;
    
    public UserPermissionsResponse() : base()
    {
        
    }
    
    public UserPermissionsResponse(UserPermissionsData data)
    {
        permissions = (Permissions)data.permissions;
        // connection and connectionGroup are cast only when present and otherwise stay null.
        // permissions is cast unconditionally, so what happens on a null value rests on the
        // Permissions cast.
        if (data.connection != null)
            connection = (Connection)data.connection;
        if (data.connectionGroup != null)
            connectionGroup = (ConnectionGroupResponse)data.connectionGroup;
        exclude = data.exclude;
        blocked = data.blocked;
        friendGroup = data.friendGroup;
    }

    public static explicit operator UserPermissionsResponse(UserPermissionsData data)
    {
        UserPermissionsResponse resp = new UserPermissionsResponse(data);
        return resp;
    }
}
