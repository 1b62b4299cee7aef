/*
 * Describes the account that uploaded an item: display strings, account id, username, account type
 * and gender, mapped to XML elements. Gender is stored as the raw string in gender, and the Gender
 * property converts it to and from Valtelor.AudienceGender on each access. The string getters
 * return empty for null, and Save and Load use XmlSerializer on a file.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
 
[XmlRoot("Uploader")]
public class Uploader
{
	[XmlElement("display")]
	public string display;

	[XmlElement("locationDisplay")]
	public string locationDisplay;

	[XmlElement("profileImage")]
	public string profileImage;

	[XmlElement("accountId")]
	public int accountId;

	[XmlElement("username")]
	public string username;

	[XmlElement("accountType")]
	public string accountType;

	[XmlElement("gender")]
	public string gender;

	/// <summary>
	/// XmlIgnore stops the serializer from writing Gender next to the raw gender element.
	/// </summary>
	[XmlIgnore]
	public Valtelor.AudienceGender Gender
	{
		get
		{
			// Null or empty maps to AudienceGender.ANY. Other text goes to Enum.Parse with
			// ignoreCase true, so letter case does not matter, and text matching no member throws.
			if(string.IsNullOrEmpty(gender)){
				return Valtelor.AudienceGender.ANY;
			}
			else{ return (Valtelor.AudienceGender)System.Enum.Parse(typeof(Valtelor.AudienceGender), gender,true);}
			
		}
		// Stores the member name, so setting ANY writes its name, which later reads back through
		// Enum.Parse rather than the empty check.
		set{ gender = value.ToString();}
	}

	public Uploader() { }

	public string getDisplay() {
		return this.returnEmptyStringIfNull(display);
	}

	public string getLocationDisplay() {
		return this.returnEmptyStringIfNull(locationDisplay);
	}
	
	public string getProfileImage() {
		return this.returnEmptyStringIfNull(profileImage);
	}

	public string getUsername(){
		return returnEmptyStringIfNull(username);
	}

	public string getAccountType(){
		return returnEmptyStringIfNull(accountType);
	}


	// -------------------------------------------------SERIALIZE AND DESERIALIZATION CODE-------------

	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(Uploader));
		// FileMode.Create overwrites any existing file.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
	
	public static Uploader Load(string path)
	{
		var serializer = new XmlSerializer(typeof(Uploader));
		// FileMode.Open throws if path is missing.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as Uploader;
		}
	}


	//----------------------------------HELPER FUNCTIONS------------------------
	private string returnEmptyStringIfNull(string toCheck){
		if(toCheck == null){
			return string.Empty;
		}
		
		return toCheck;
	}
}
