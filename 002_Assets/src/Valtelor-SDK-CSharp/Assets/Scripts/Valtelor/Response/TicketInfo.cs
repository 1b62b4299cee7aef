/*
 * Holds ticket counts as XML-mapped integers: total, earned, purchased, used and available. It
 * saves or loads a single instance through XmlSerializer on a file.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

[XmlRoot("TicketInfo")]
public class TicketInfo{

	[XmlElement("count", typeof(int))]
	public int count;

	[XmlElement("ticketsEarned", typeof(int))]
	public int ticketsEarned;

	[XmlElement("ticketsPurchased", typeof(int))]
	public int ticketsPurchased;

	[XmlElement("ticketsUsed", typeof(int))]
	public int ticketsUsed;

	[XmlElement("ticketsAvailable", typeof(int))]
	public int ticketsAvailable;


	public TicketInfo(){}
	
 	
	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(TicketInfo));
		// FileMode.Create overwrites any file already at path.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
 
	public static TicketInfo Load(string path)
	{
		var serializer = new XmlSerializer(typeof(TicketInfo));
		// FileMode.Open throws if the file does not exist; the result is returned before the
		// stream is disposed.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as TicketInfo;
		}
	}

	//=================================HELPER FUNCTIONS==============
	private string returnEmptyStringIfNull(string toCheck){
		if(toCheck == null){
			return string.Empty;
		}
		
		return toCheck;
	}
}
