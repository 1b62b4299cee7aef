/*
 * Builds a theme from a ThemeResponse, copying images, color values and strings into two places.
 * Public lists hold the name/value items for serialization, and private dictionaries keyed by name
 * serve lookups. The Get methods read only the dictionaries, so a ThemeData made by the
 * parameterless constructor or by deserialization answers null for every name even when its lists
 * are filled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("ThemeData")]
[System.Serializable]
public class ThemeData{
	public string themeName;
	public string description;
	public bool predefined;
	public List<NameValueData> imagesList = new List<NameValueData>();
	public List<NameValueData> colorValuesList = new List<NameValueData>();
	public List<NameValueData> stringsList = new List<NameValueData>();

	Dictionary<string, string> images = new Dictionary<string, string>();
	Dictionary<string, string> colorValues = new Dictionary<string, string>();
	Dictionary<string, string> strings = new Dictionary<string, string>();

	public ThemeData(){
	}

	public ThemeData(ThemeResponse obj){
		this.themeName = obj.themeName;
		// predefined is not copied and keeps its default of false.
		this.description = obj.description;

		if(obj.images != null){ 
			foreach (var img in obj.images) {
				// Each item goes into the list before the dictionary Add, so on a duplicate or
				// null name Add throws with the item already listed.
				imagesList.Add((NameValueData) img);
				images.Add (img.getName(), img.getValueString());
			}
		}
		
		if(obj.colorValues != null){ 
			foreach (var img in obj.colorValues) {
				colorValuesList.Add((NameValueData) img);
				colorValues.Add (img.getName(), img.getValueString());
			}
		}
		
		if(obj.strings != null){ 
			foreach (var img in obj.strings) {
				stringsList.Add((NameValueData) img);
				strings.Add (img.getName(), img.getValueString());
			}
		}
	}

	/// <summary>
	/// Returns null, not an empty string, for an unknown name; ContainsKey throws if imageName is
	/// null.
	/// </summary>
	public string GetImage(string imageName){
		string toReturn = null;
		if(images.ContainsKey(imageName)){
			toReturn = images[imageName];
		}
		return toReturn;
	}

	public string GetColorValue(string cvName){
		string toReturn = null;
		if(colorValues.ContainsKey(cvName)){
			toReturn = colorValues[cvName];
		}
		return toReturn;
	}

	public string GetString(string stringName){
		string toReturn = null;
		if(strings.ContainsKey(stringName)){
			toReturn = strings[stringName];
		}
		return toReturn;
	}
}
