/*
 * Carries one user found by a friend search: display strings, an account id and four relationship
 * flags, each mapped to an XML element by name. The string getters and locationDisplay pass
 * through returnEmptyStringIfNull, so callers get an empty string instead of null. Save and Load
 * round-trip one result through a file with XmlSerializer.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;


[XmlRoot("SearchFriendResult")]
public class SearchFriendResult 
{
	[XmlElement("display", typeof(string))] 
	public string display;

	[XmlElement("profileImage", typeof(string))] 
	public string profileImage;

	[XmlElement("accountId", typeof(int))]
	public int accountId;

	[XmlElement ("isFriend", typeof(bool))] 
	public bool isFriend;
	
	[XmlElement ("isBlocked", typeof(bool))] 
	public bool isBlocked;

	[XmlElement ("isTrusted", typeof(bool))] 
	public bool isTrusted;

	[XmlElement ("isFollowing", typeof(bool))] 
	public bool isFollowing;

	[XmlElement ("username", typeof(string))] 
	public string username;

	/// <summary>
	/// Starts empty and has no XmlElement attribute; being private, the serializer skips the field.
	/// The public read/write locationDisplay property is still written under its own name.
	/// </summary>
	string _locationDisplay = string.Empty;
	
	public SearchFriendResult() {

	}

	public string getDisplay() {
		return this.returnEmptyStringIfNull(display);
	}
	
	public string getProfileImage() {
		return this.returnEmptyStringIfNull(profileImage);
	}

	public string getUsername() {
		return this.returnEmptyStringIfNull(username);
	}

	public string locationDisplay {
		get { return this.returnEmptyStringIfNull(_locationDisplay);}
		set { _locationDisplay = value; }
	}

	//----------------SERIALIZE AND DESERIALIZE XML OBJECTS---------
	public void Save(string path){
		var serializer = new XmlSerializer(typeof(SearchFriendResult));
		// FileMode.Create overwrites an existing file at path.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
	
	public static SearchFriendResult Load(string path){
		var serializer = new XmlSerializer(typeof(SearchFriendResult));
		// FileMode.Open throws when the file is absent.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as SearchFriendResult;
		}
	}

	//=======================HELPER FUNCTIONS=================
	private string returnEmptyStringIfNull(string toCheck){
		if(toCheck == null){
			return string.Empty;
		}
		
		return toCheck;
	}


}
