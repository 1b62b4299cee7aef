/*
 * Holds a user's friend, following and group counts and the group list as an XML-serializable
 * record, converting from FriendInfo and back.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Valtelor;
using UnityEngine;

[Serializable]
[XmlRoot("FriendInfo")]
public class FriendInfoData
{

    public FriendInfoData () {
		
	}

    /// <summary>
    /// Copies groups into a new list, so later changes to the source list do not reach this object.
    /// </summary>
    public FriendInfoData (FriendInfo obj) {
		followingCount = obj.followingCount;
        friendCount = obj.friendCount;
        groupCount = obj.groupCount;
        groups = new List<ConnectionGroupResponse>(obj.groups);
        itemCount = obj.itemCount;
        privateGroupCount = obj.privateGroupCount;
	}

    /// <summary>
    /// Counts the groups list itself, not the groupCount field. A null list, as left by the
    /// parameterless constructor, gives 0.
    /// </summary>
    public int getGroupCount()
    {
        if (groups == null)
        {
            return 0;
        }
        return groups.Count;
    }

    /// <summary>
    /// Expects an index from 0 to getGroupCount() minus 1.
    /// </summary>
    public ConnectionGroupResponse getGroup(int GroupIndex)
    {
        return groups[GroupIndex];
    }
	
    [XmlArray("groups")]
    public List<ConnectionGroupResponse> groups;

    [XmlElement("privateGroupCount", Type = typeof (int))]
    public int privateGroupCount;

    [XmlElement("itemCount", Type = typeof (int))]
    public int itemCount;

    [XmlElement("friendCount", Type = typeof (int))]
    public int friendCount;

    [XmlElement("followingCount", Type = typeof (int))]
    public int followingCount;

    [XmlElement("groupCount", Type = typeof (int))]
    public int groupCount;

    public static explicit operator FriendInfo(FriendInfoData obj)
    {
        return new FriendInfo(obj);
    }
}
