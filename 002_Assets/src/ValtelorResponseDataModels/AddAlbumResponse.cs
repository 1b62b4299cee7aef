/*
 * Holds the album returned after an album is added: text fields, start and end dates as doubles,
 * visibility, a cover asset and several counts, on top of DefaultResponse. The string getters swap
 * null for empty through the inherited returnEmptyStringIfNull. Save and Load pass this concrete
 * type to the base's generic helpers, so the XML uses this class's root and fields.
 */
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("AddAlbumResponse")]
public class AddAlbumResponse : Valtelor.DefaultResponse {
	[XmlElement("description", typeof(string))]
	public string description;
	
	[XmlElement("tags", typeof(string))]
	public string tags;

	[XmlElement("title", typeof(string))]
	public string title;

	[XmlElement("startDate", typeof(double))] 
	public double startDate;

	[XmlElement("endDate", typeof(double))] 
	public double endDate;
	
	[XmlElement ("visibility", typeof(string))] 
	public string visibility;
	
	[XmlElement ("coverAsset", typeof(CoverAsset))] 
	public CoverAsset coverAsset;

	[XmlElement ("albumId", typeof(int))] 
	public int albumId;

	[XmlElement ("likesCount", typeof(int))] 
	public int likesCount;

	[XmlElement ("ownerId", typeof(int))] 
	public int ownerId;

	[XmlElement ("assetCount", typeof(int))] 
	public int assetCount;

	[XmlElement ("commentsCount", typeof(int))] 
	public int commentsCount;

	[XmlElement ("userCount", typeof(int))] 
	public int userCount;

	public AddAlbumResponse() {

	}

	//Getters===================================
	public string getDescription() {
		return this.returnEmptyStringIfNull(description);
	}

	public string getTags() {
		return this.returnEmptyStringIfNull(tags);
	}

	public string getTitle() {
		return this.returnEmptyStringIfNull(title);
	}

	public string getVisibility() {
		return this.returnEmptyStringIfNull(visibility);
	}

	/// <summary>
	/// Overriding lets a call through a DefaultResponse reference still save with this type's
	/// layout.
	/// </summary>
	public override void Save(string path){
		this.Save<AddAlbumResponse> (path);
	}

	/// <summary>
	/// static new hides the base Load so the result is typed AddAlbumResponse.
	/// </summary>
	public static new AddAlbumResponse Load(string path){
		return Valtelor.DefaultResponse.Load<AddAlbumResponse>(path);
	}
}
