/*
 * Holds a comment added to an asset, with its note id, text, tags and owner account. It saves and
 * loads itself through DefaultResponse's generic helpers, typed to this class.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

[XmlRoot("AddCommentToAssetResponse")]
public class AddCommentToAssetResponse : Valtelor.DefaultResponse {
	/// <summary>
	/// No type is given, so the serializer takes the element type from the field.
	/// </summary>
	[XmlElement("noteId")]
	public int noteId;

	[XmlElement("comment")]
	public string comment;
	
	[XmlElement("tags", typeof(string))] 
	public string tags;
	
	[XmlElement ("ownerAccountId", typeof(int))] 
	public int ownerAccountId;
	
	[XmlElement ("ownerAccountUsername", typeof(string))] 
	public string ownerAccountUsername;

	
	public AddCommentToAssetResponse() {
		
	}
	public override void Save(string path){
		this.Save<AddCommentToAssetResponse> (path);
	}
	
	public static new AddCommentToAssetResponse Load(string path){
		return Valtelor.DefaultResponse.Load<AddCommentToAssetResponse>(path);
	}
}
