/*
 * Describes a media asset added to an album: display text, location, uploader, like and comment
 * counts, coordinates, asset id, caption, media type and three image URLs. It derives from
 * DefaultGSONResponse, unlike the album responses built on DefaultResponse. The string getters
 * replace null with empty, and Save and Load go through BaseGSONResponse's generic helpers typed
 * to this class.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot ("AddMediaToAlbumResponse")]
public class AddMediaToAlbumResponse: Valtelor.DefaultGSONResponse {

	[XmlElement("display", typeof(string))]
	public string display;

	[XmlElement("locationDescription", typeof(string))] 
	public string locationDescription;

	/// <summary>
	/// Uploader is nested as its own element, with fields mapped by the Uploader class, and stays
	/// null if the element is absent.
	/// </summary>
	[XmlElement("uploader", typeof(Uploader))]
	public Uploader uploader;	
	
	[XmlElement("likesCount", typeof(int))]
	public int likesCount;
	
	[XmlElement("commentsCount", typeof(int))]
	public int commentsCount;
	
	/// <summary>
	/// latitude and longitude default to 0 when their elements are missing, which cannot be told
	/// apart from a real zero coordinate.
	/// </summary>
	[XmlElement("latitude", typeof(double))]
	public double latitude;
	
	[XmlElement("longitude", typeof(double))]
	public double longitude;
	
	[XmlElement("assetId", typeof(int))]
	public int assetId;

	[XmlElement("caption", typeof(string))] 
	public string caption;

	[XmlElement ("mediaType", typeof(string))] 
	public string mediaType;	
	
	[XmlElement("thumbnailURL", typeof(string))]
	public string thumbnailURL;

	[XmlElement("coverURL", typeof(string))]
	public string coverURL;

	[XmlElement("fullURL", typeof(string))]
	public string fullURL;
	
	public AddMediaToAlbumResponse() {
		
	}


	//GETTERS============================
	public string getDisplay() {
		return this.returnEmptyStringIfNull (display);
	}

	public string getLocationDescription() {
		return this.returnEmptyStringIfNull (locationDescription);
	}
	
	public string getCaption() {
		return this.returnEmptyStringIfNull (caption);
	}
	
	public string getMediaType() {
		return this.returnEmptyStringIfNull (mediaType);
	}
	
	
	public string getThumbnailURL() {
		return this.returnEmptyStringIfNull (thumbnailURL);
	}

	public string getCoverURL() {
		return this.returnEmptyStringIfNull (coverURL);
	}	

	public string getFullURL() {
		return this.returnEmptyStringIfNull (fullURL);
	}

	//+++++++++++++SERIALIZATION STUFF+++++++++++++++++++++++
	public override void Save(string path){
		this.Save<AddMediaToAlbumResponse> (path);
	}

	/// <summary>
	/// static new hides the inherited Load so the result is typed AddMediaToAlbumResponse.
	/// </summary>
	public static new AddMediaToAlbumResponse Load(string path){
		return Valtelor.BaseGSONResponse.Load<AddMediaToAlbumResponse>(path);
	}
}
