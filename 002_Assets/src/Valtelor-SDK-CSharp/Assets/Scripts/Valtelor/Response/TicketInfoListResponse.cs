/*
 * Represents a list of TicketInfo items with count and hasMoreResults, together with the standard
 * response fields version, message, valid and returning, as one XML document. getMessage and
 * getReturning return an empty string in place of null. Save and Load round-trip the whole object,
 * items included, through a file.
 */
using UnityEngine;
 using System.Xml;
 using System.Xml.Serialization;
 using System.IO;


[XmlRoot("TicketInfoListResponse")]
public class TicketInfoListResponse{
	//DefaultGSonObject stuff===============
	[XmlElement("count", typeof(int))]
	public int count;

	[XmlElement("items", typeof(TicketInfo[]))]
	public TicketInfo[] items;

	[XmlElement("hasMoreResults", typeof(bool))] 
	public bool hasMoreResults;

	//DefaultResponse stuff============
	[XmlElement("version", typeof(double))]
	public double version;

	[XmlElement("message", typeof(string))] 
	public string message;

	[XmlElement("valid", typeof(bool))]
	public bool valid;

	[XmlElement("returning", typeof(string))] 
	public string returning;
	
	public TicketInfoListResponse() {

	}
	
	//=============GETTERS==========
	public string getMessage() {
		return this.returnEmptyStringIfNull(message);
	}

	public string getReturning() {
		return this.returnEmptyStringIfNull(returning);
	}
	
	public void Save(string path){
		var serializer = new XmlSerializer(typeof(TicketInfoListResponse));
		// FileMode.Create replaces an existing file, so each Save writes the full list afresh.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
 
	public static TicketInfoListResponse Load(string path){
		var serializer = new XmlSerializer(typeof(TicketInfoListResponse));
		// FileMode.Open throws when the file is missing.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as TicketInfoListResponse;
		}
	}

	//HELPER FUNCTIONS
	private string returnEmptyStringIfNull(string toCheck){
		if(toCheck == null){
			return string.Empty;
		}
		
		return toCheck;
	}
}
