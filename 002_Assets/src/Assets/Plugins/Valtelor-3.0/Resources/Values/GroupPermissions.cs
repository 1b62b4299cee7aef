/*
 * Three view flags for a group (profile, game and friend info), read from XML or copied from
 * GroupPermissionsData by the constructor or the explicit cast.
 */
using System.Xml.Serialization;

[System.Serializable]
[XmlRootAttribute("GroupPermissions")]
public class GroupPermissions {
	[XmlElement("canViewProfileInfo", typeof(bool))] public bool canViewProfileInfo;
	[XmlElement("canViewGameInfo", typeof(bool))] public bool canViewGameInfo;
	[XmlElement("canViewFriendInfo", typeof(bool))] public bool canViewFriendInfo;
	
	public GroupPermissions()
	{
	}
	
	public GroupPermissions(GroupPermissionsData data)
	{
		// A null GroupPermissionsData leaves all three flags false instead of throwing.
		if (data != null) {
			canViewProfileInfo = data.canViewProfileInfo;
			canViewGameInfo = data.canViewGameInfo;
			canViewFriendInfo = data.canViewFriendInfo;
		}
	}
	
	public static explicit operator GroupPermissions(GroupPermissionsData data)
	{
		GroupPermissions permissions = new GroupPermissions(data);
		return permissions;
	}
}
