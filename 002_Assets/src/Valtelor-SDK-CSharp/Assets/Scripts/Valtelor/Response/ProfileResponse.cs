/*
 * An account's profile as the server returns it: its profile, app and friend info, plus flags such
 * as isFriend, isBlocked and isFollowing.
 */
using System.Xml.Serialization;
using Valtelor;

[XmlRoot("ProfileResponse")]
public class ProfileResponse : DefaultGSONResponse
{
	/// <summary>
	/// UserProfile's constructor that takes a ProfileResponse copies these three parts. A part left
	/// null leaves that part of the new profile unset.
	/// </summary>
	[XmlElement("profileInfo", typeof(ProfileInfo))]
	public ProfileInfo profileInfo;

	[XmlElement("appInfo", typeof(AppInfo))]
	public AppInfo appInfo;

	[XmlElement("friendInfo", typeof(FriendInfo))]
	public FriendInfo friendInfo;

	[XmlElement("isBlocked", typeof(bool))]
	public bool isBlocked;

	[XmlElement("isFlagged", typeof(bool))]
	public bool isFlagged;

	[XmlElement("isFollowing", typeof(bool))]
	public bool isFollowing;

	[XmlElement("isFriend", typeof(bool))]
	public bool isFriend;

	[XmlElement("isFriendRequestPending", typeof(bool))]
	public bool isFriendRequestPending;

	[XmlElement("isFriendRequested", typeof(bool))]
	public bool isFriendRequested;

	[XmlElement("isTrusted", typeof(bool))]
	public bool isTrusted;

	public ProfileResponse() : base()
	{
	}
}
