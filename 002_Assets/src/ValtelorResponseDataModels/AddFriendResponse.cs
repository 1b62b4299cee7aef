/*
 * Reports the connection produced by a friend request: connection id, relationship flags, display
 * names, the connection's account and pending ids, and a profile image. Each string getter returns
 * empty for null through the inherited returnEmptyStringIfNull. Save and Load delegate to
 * DefaultResponse typed to this class.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("AddFriendResponse")]
public class AddFriendResponse : Valtelor.DefaultResponse {

	[XmlElement ("connectionId", typeof(int))] 
	public int connectionId;

	[XmlElement ("isBlocked", typeof(bool))] 
	public bool isBlocked;
	
	[XmlElement ("isFriend", typeof(bool))] 
	public bool isFriend;

	[XmlElement ("isTrusted", typeof(bool))] 
	public bool isTrusted;

	[XmlElement ("isFollowing", typeof(bool))] 
	public bool isFollowing;
	
	[XmlElement("display", typeof(string))] 
	public string display;
	
	[XmlElement("connectionDisplay", typeof(string))] 
	public string connectionDisplay;
	
	/// <summary>
	/// connectionAccountId and connectionPendingId are strings, unlike the int connectionId, so
	/// numeric use needs parsing.
	/// </summary>
	[XmlElement("connectionAccountId", typeof(string))] 
	public string connectionAccountId;
	
	[XmlElement("connectionPendingId", typeof(string))] 
	public string connectionPendingId;

	[XmlElement("profileImage", typeof(string))] 
	public string profileImage;

	public AddFriendResponse() {
		
	}

	public string getDisplay() {
		return this.returnEmptyStringIfNull(display);
	}
	
	public string getConnectionDisplay() {
		return this.returnEmptyStringIfNull(connectionDisplay);
	}
	
	public string getConnectionAccountId() {
		return this.returnEmptyStringIfNull(connectionAccountId);
	}
	
	public string getConnectionPendingId() {
		return this.returnEmptyStringIfNull(connectionPendingId);
	}

	public string getProfileImage() {
		return this.returnEmptyStringIfNull(profileImage);
	}

	public override void Save(string path){
		this.Save<AddFriendResponse> (path);
	}

	/// <summary>
	/// static new hides the base Load so callers receive an AddFriendResponse.
	/// </summary>
	public static new AddFriendResponse Load(string path){
		return Valtelor.DefaultResponse.Load<AddFriendResponse>(path);
	}
}
