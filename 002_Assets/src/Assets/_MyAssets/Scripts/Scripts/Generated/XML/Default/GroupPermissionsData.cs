/*
 * Copies the three view flags of a GroupPermissions response into an XML-serializable record.
 */
using System;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

[Serializable]
[XmlRoot("GroupPermissionsData")]
public class GroupPermissionsData {
    public GroupPermissionsData () {}

    public GroupPermissionsData(GroupPermissions response) {
        this.canViewProfileInfo = response.canViewProfileInfo;
        this.canViewGameInfo = response.canViewGameInfo;
        this.canViewFriendInfo = response.canViewFriendInfo;
    }

    [XmlElement("canViewProfileInfo", Type = typeof (bool))]
    public bool canViewProfileInfo;
    /// <summary>
    /// This element is CanViewGameInfo with a capital C, unlike its neighbours; stored XML must use
    /// that spelling.
    /// </summary>
    [XmlElement("CanViewGameInfo", Type = typeof(bool))]
    public bool canViewGameInfo;
    [XmlElement("canViewFriendInfo", Type = typeof(bool))]
    public bool canViewFriendInfo;

    /// <summary>
    /// Lets callers convert with a cast; it runs the copying constructor.
    /// </summary>
    public static explicit operator GroupPermissionsData(GroupPermissions response) {
        GroupPermissionsData group = new GroupPermissionsData(response);
        return group;
    }

}
