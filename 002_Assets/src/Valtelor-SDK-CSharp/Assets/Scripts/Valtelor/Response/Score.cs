/*
 * Models a score with points, game mode and attempt count. Its creation time is stored as a
 * DateTime, and the XML element dateCreated carries it as Unix epoch milliseconds. Save and Load
 * write and read one Score per file with XmlSerializer.
 */
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
 
[XmlRoot("Score")]
public class Score
{
	[XmlElement("points")]
	public int points;
	
	[XmlElement("gameMode")] 
	public string gameMode;

	[XmlElement("attempts")] 
	public int attempts;

	[XmlElement("dateCreated")]
	public long dateCreated{
		get{
			// Converts to UTC and subtracts the epoch, so 1970-01-01 00:00:01 UTC becomes 1000 and
			// the fraction of a millisecond is dropped by the long cast.
			return (long)(createdDate.ToUniversalTime() - new System.DateTime(1970,1,1,0,0,0,0)).TotalMilliseconds;
		}
		set{
			createdDate = TStoDT(value);
		}
	}

	private System.DateTime TStoDT(long timeStamp)
	{
		System.DateTime theDate = new System.DateTime(1970,1,1,0,0,0,0);
		// ToLocalTime treats the epoch-based value as UTC, so createdDate holds local time and the
		// getter converts it back.
		theDate = theDate.AddMilliseconds(timeStamp).ToLocalTime();
		return theDate;
	}

	public System.DateTime createdDate{ get; set;}

	public Score() { }
 
	public void Save(string path)
	{
		var serializer = new XmlSerializer(typeof(Score));
		// FileMode.Create replaces any existing file at path.
		using(var stream = new FileStream(path, FileMode.Create))
		{
			serializer.Serialize(stream,this);
		}
	}
 
	public static Score Load(string path)
	{
		var serializer = new XmlSerializer(typeof(Score));
		// FileMode.Open throws if the file does not exist.
		using(var stream = new FileStream(path, FileMode.Open))
		{
			return serializer.Deserialize(stream) as Score;
		}
	}
}
