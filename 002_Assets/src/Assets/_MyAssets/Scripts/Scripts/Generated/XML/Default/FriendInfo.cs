using System;
using Valtelor;

// friendInfo of a ProfileResponse, as the server sends it. FriendInfoData is what the profile keeps.
[Serializable]
public class FriendInfo
{

    public FriendInfo () {
		
	}

    public FriendInfo (FriendInfoData obj) {
		followingCount = obj.followingCount;
        friendCount = obj.friendCount;
        groupCount = obj.groupCount;
        if (obj.groups != null)
        {
            groups = obj.groups.ToArray();
        }
        itemCount = obj.itemCount;
        privateGroupCount = obj.privateGroupCount;
	}

    public ConnectionGroupResponse[] groups = new ConnectionGroupResponse[0];

    public int privateGroupCount;

    public int itemCount;

    public int friendCount;

    public int followingCount;

    public int groupCount;
}
