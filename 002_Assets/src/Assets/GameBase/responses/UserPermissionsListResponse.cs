/*
 * Permissions of one action: its visibility, its public permissions and its per-user entries,
 * which default to an empty array.
 */
using System;
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("UserPermissionsListResponse")]
public class UserPermissionsListResponse : DefaultGSONResponse
{
    [XmlElement("action", Type = typeof(System.String))]
    public string action;
    
    [XmlElement("visibility", Type = typeof(System.String))]
    public string visibility;
    
    [XmlElement("publicPermissions", Type = typeof(Permissions))]
    public Permissions publicPermissions = null;
    
    [XmlElement("userPermissions", Type = typeof(UserPermissionsResponse[]))]
    public UserPermissionsResponse[] userPermissions = new UserPermissionsResponse[0];
    
    public UserPermissionsListResponse() : base()
    {
        
    }
    
    /// <summary>
    /// An absent or empty visibility falls back to the name of PermissionsVisibility.PUBLIC, so
    /// callers always get a value. Any other string passes through unchanged, even one that is not
    /// a known visibility.
    /// </summary>
    public string getVisibility()
    {
        if (string.IsNullOrEmpty(visibility))
            return PermissionsVisibility.PUBLIC.ToString();
        return visibility;
    }
}
