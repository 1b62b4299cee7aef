/*
 * Holds one named statistic with its description, count and rank. It is written to and read from a
 * file with XmlSerializer. The name and description getters substitute an empty string for null,
 * so display code needs no null checks.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("StatItem")]
public class StatItem{

	[XmlElement("name", typeof(string))] 
	public string name;

	[XmlElement("description", typeof(string))] 
	public string description;

	[XmlElement("count", typeof(int))]
	public int count;

	[XmlElement("rank", typeof(int))]
	public int rank;

	public StatItem(){}

	//GETTERS
	public string getName(){
		return this.returnEmptyStringIfNull (name);
	}
	
	public string getDescription(){
		return this.returnEmptyStringIfNull (description);
	}

	//=================================SERIALIZE AND DESERIALIZE A STATITEM OBJECT============
	public void Save(string path){
		var serializer = new XmlSerializer(typeof(StatItem));
		// FileMode.Create truncates or creates the file before serializing.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
	
	public static StatItem Load(string path){
		var serializer = new XmlSerializer(typeof(StatItem));
		// FileMode.Open throws if the file is missing rather than returning an empty StatItem.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as StatItem;
		}
	}

	//=============================HELPER FUNCTIONS==================
	private string returnEmptyStringIfNull(string toCheck){
		if(toCheck == null){
			return string.Empty;
		}
		
		return toCheck; 	
	}
}
